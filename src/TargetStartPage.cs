/*
 * The public parameterless Destroy removes the GameObject this component sits on, so a UI event
 * can call it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetStartPage : MonoBehaviour {

    public void Destroy() {
        Destroy(this.gameObject);
    }
}
