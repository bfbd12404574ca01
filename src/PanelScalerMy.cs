using UnityEngine;

/// <summary>
/// Grows a panel to full size or shrinks it to nothing over a few frames. NetworkManager treats a
/// panel with an x scale under 0.1 as closed.
/// </summary>
public class PanelScalerMy : MonoBehaviour
{
    // Scale change per second; 6 opens or closes in about a sixth of a second.
    const float speed = 6f;

    private float targetScale;

    void Awake()
    {
        targetScale = transform.localScale.x;
    }

    public void ScaleBigger()
    {
        targetScale = 1f;
    }

    public void ScaleSmaller()
    {
        targetScale = 0f;
    }

    void Update()
    {
        float scale = Mathf.MoveTowards(transform.localScale.x, targetScale, speed * Time.deltaTime);
        transform.localScale = new Vector3(scale, scale, 1f);
    }
}
