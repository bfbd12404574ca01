/*
 * Each frame eases the container's vertical scale toward 1 when isOpen and toward 0 when closed,
 * at a speed scaled by frame time; OpenContainer flips the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropDown : MonoBehaviour
{
    public RectTransform container;
    public bool isOpen;

    private void Update()
    {
        Vector3 scale = container.localScale;
        scale.y = Mathf.Lerp(scale.y, isOpen ? 1 : 0, Time.deltaTime * 12);
        container.localScale = scale;
    }

    public void OpenContainer()
    {
        if (isOpen == false)
            isOpen = true;
        else
            isOpen = false;
    }
}
