/*
 * Spawns a boss under a spawn point, with health raised by player level and experience set by a
 * random roll, then hands those values to the new Enemy.
 */
using UnityEngine;

public class BossSpawner : MonoBehaviour
{
    public bool playerBoss = false;
    public GameObject bossPrefab;
    public float health;
    public GameObject monsterSpawnSound;
    public float experience;
    public float sizex;

    public Transform spawnLocation;
    // Use this for initialization
    void Start () 
    {
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void SpawnBoss()
    {
        monsterSpawnSound.GetComponent<AudioSource>().Play();
        // Health is a field, so each call adds half the player level on top of any earlier spawn's
        // increase.
        health = health + AvatarInformation.information.playerLevel/2;
        // Integer arguments give a whole number from 1 to 19. The checks below stack: rand 1 adds
        // 2.5 times the prefab's experience to the field's current value, 2 to 3 adds 1.5 times, 4
        // to 7 adds 0.5 times, and above 7 replaces it with the base value. Example: base 10,
        // field 10, rand 3 gives 10 + 10 + 5 = 25.
        float rand = Random.Range(1, 20);
        Debug.Log("RandomNumForBoss: " + rand);

        if (rand <= 1)
        {
            experience = experience + bossPrefab.GetComponent<Enemy>().experience;
        }
        if (rand <= 3)
        {
            experience = experience + bossPrefab.GetComponent<Enemy>().experience;
        }
        if (rand <= 7)
        {
            experience = experience + (bossPrefab.GetComponent<Enemy>().experience * 0.5f);
        }
        if (rand > 7)
        {
            experience = bossPrefab.GetComponent<Enemy>().experience;
        }

        GameObject go;
        go = Instantiate(bossPrefab, spawnLocation.transform.position, spawnLocation.transform.rotation);
        Vector3 pos = new Vector3(go.transform.position.x, (go.transform.position.y), go.transform.position.z);
        go.transform.position = new Vector3(pos.x, pos.y, pos.z);
        go.transform.SetParent(spawnLocation.transform);

        go.transform.SetAsFirstSibling();
        go.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        go.GetComponent<Enemy>().sizex = sizex;
        go.GetComponent<Enemy>().health = health;
        go.GetComponent<Enemy>().experience = experience;
        go.GetComponent<Enemy>().myMinion = playerBoss;

        
    }
}
