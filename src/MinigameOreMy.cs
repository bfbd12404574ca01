using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A coin ore that grows from its spawn scale up to maxSize. With justGive (the sell floater) it
/// pays yieldAmount gold coins by itself once full grown; otherwise (an ore of MinigameOres) it
/// waits until the player taps its Button, then pays.
/// </summary>
public class MinigameOreMy : MonoBehaviour {

    public bool justGive;
    public int yieldAmount;
    public float maxSize = 1;

    void Start() {
        if (!justGive)
            GetComponent<Button>().onClick.AddListener(Collect);
    }

    void Update() {
        if (transform.localScale.x < maxSize) {
            float size = Mathf.Min(transform.localScale.x + Time.deltaTime * 2, maxSize);
            transform.localScale = new Vector3(size, size, size);
        } else if (justGive) {
            Collect();
        }
    }

    // Pays the coins once and removes the ore
    void Collect() {
        GameInformation.information.goldCoins += yieldAmount;
        yieldAmount = 0;
        Destroy(gameObject);
    }
}
