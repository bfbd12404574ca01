using UnityEngine;

/// <summary>
/// The ore minigame after the raider is defeated: scatters oreCount ores (orePrefab, a Button
/// with MinigameOreMy) up to 300 local units sideways and 200 up or down from this object, each
/// paying oreYield gold coins when tapped.
/// </summary>
public class MinigameOres : MonoBehaviour {

    public GameObject orePrefab;
    public int oreCount = 5;
    public int oreYield = 10;

    public void StartMinigame() {
        for (int i = 0; i < oreCount; i++) {
            GameObject ore = Instantiate(orePrefab, Vector3.zero, Quaternion.identity);
            ore.transform.SetParent(transform, false);
            ore.transform.localPosition = new Vector3(Random.Range(-300f, 300f), Random.Range(-200f, 200f), 0);
            ore.transform.localScale = Vector3.zero;
            MinigameOreMy oreMy = ore.GetComponent<MinigameOreMy>();
            oreMy.justGive = false;
            oreMy.yieldAmount = oreYield;
            oreMy.maxSize = 1;
        }
    }
}
