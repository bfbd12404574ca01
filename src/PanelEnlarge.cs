using UnityEngine;

/// <summary>
/// A pop-up panel: it grows from nothing when it opens, and ClosePanel shrinks it and then
/// deactivates it.
/// </summary>
public class PanelEnlarge : MonoBehaviour
{
    const float speed = 6f;

    private bool closing;

    void OnEnable()
    {
        closing = false;
        transform.localScale = Vector3.zero;
    }

    public void ClosePanel()
    {
        closing = true;
    }

    void Update()
    {
        float scale = Mathf.MoveTowards(transform.localScale.x, closing ? 0f : 1f, speed * Time.deltaTime);
        transform.localScale = new Vector3(scale, scale, 1f);
        if (closing && scale <= 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
