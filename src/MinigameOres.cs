using UnityEngine;

/// <summary>
/// The ore minigame after the raider is defeated: scatters oreCount ores (orePrefab, a Button
/// with MinigameOreMy) around this object, each paying oreYield gold coins when tapped.
/// </summary>
public class MinigameOres : MonoBehaviour {

    public GameObject orePrefab;
    public int oreCount = 5;
    public int oreYield = 10;
    public Vector2 spawnArea = new Vector2(300, 200); // Half width and half height of the scatter, in local units

    public void StartMinigame() {
        for (int i = 0; i < oreCount; i++) {
            GameObject ore = Instantiate(orePrefab, Vector3.zero, Quaternion.identity);
            ore.transform.SetParent(transform, false);
            ore.transform.localPosition = new Vector3(Random.Range(-spawnArea.x, spawnArea.x), Random.Range(-spawnArea.y, spawnArea.y), 0);
            ore.transform.localScale = Vector3.zero;
            MinigameOreMy oreMy = ore.GetComponent<MinigameOreMy>();
            oreMy.justGive = false;
            oreMy.yieldAmount = oreYield;
            oreMy.maxSize = 1;
        }
    }
}
