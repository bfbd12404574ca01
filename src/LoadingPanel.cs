using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a page behind the loading screen; loading stays true from the call until the new page
/// has replaced this one.
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public static LoadingPanel info;

    public bool loading;
    public GameObject loadingScreen;

    void Awake()
    {
        info = this;
    }

    public void LoadLevel(int level)
    {
        if (loading)
        {
            return;
        }
        loading = true;
        loadingScreen.SetActive(true);
        SceneManager.LoadScene(level);
    }
}
