using System.Collections.Generic;
using UnityEngine;


public class Enemies : MonoBehaviour
{
    public List<GameObject> enemies;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void AddToList(GameObject newEnemy)
    {
        // Duplicates are allowed; Remove drops only the first match and ignores an absent object.
        enemies.Add(newEnemy);

    }

    public void RemoveFromList(GameObject removeEnemy)
    {
        enemies.Remove(removeEnemy);
    }
}
