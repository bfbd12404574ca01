/*
 * Opens the url set on the component in the system browser.
 */
using UnityEngine;

public class URLOpen : MonoBehaviour {
    public string url;

    public void GotToURL()
    {
        Application.OpenURL(url);
    }
}
