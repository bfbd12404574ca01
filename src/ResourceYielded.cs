using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A floating text that rises (or sinks, with a negative speed), fades and destroys itself after
/// lifeSpan seconds. A risingSpeed of 1 moves 50 units a second.
/// </summary>
public class ResourceYielded : MonoBehaviour
{
    public float risingSpeed = 1f;
    public float lifeSpan = 1.5f;

    private float age;
    private Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    void Update()
    {
        transform.position += new Vector3(0, risingSpeed * 50f * Time.deltaTime, 0);
        age += Time.deltaTime;
        // Read every frame, since callers set lifeSpan right after creating the floater.
        Color color = text.color;
        color.a = Mathf.Clamp01(1f - age / lifeSpan);
        text.color = color;
        if (age >= lifeSpan)
        {
            Destroy(gameObject);
        }
    }
}
