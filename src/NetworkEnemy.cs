/*
 * Applies on each client the enemy effects that arrive as PunRPC calls, by writing straight into
 * the Enemy component on the same object and spawning effects through InfoPanel. In single player
 * it removes its PhotonView and itself in Awake, so only multiplayer uses it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Receives the RPCs that Enemy sends to its own PhotonView in multiplayer and applies on each
/// client what Enemy's single-player branch does, so the effect is not sent again.
/// </summary>
public class NetworkEnemy : MonoBehaviour
{
    private Enemy enemy;

    void Awake()
    {
        if (GameInformation.information.multiPlayer)
        {
            enemy = GetComponent<Enemy>();
        }
        else
        {
            Destroy(GetComponent<PhotonView>());
            Destroy(this);
        }
    }

    [PunRPC]
    void TakeDamage(float dam)
    {
        enemy.health -= dam;
    }

    [PunRPC]
    void SlowEffect(float slowAmount, int effectNum)
    {
        // Only effect numbers 1 and 2 slow the enemy; any other number is ignored, and the icon
        // shown is effectNum + 1.
        if (effectNum == 1 || effectNum == 2)
        {
            enemy.speed *= slowAmount;
            InfoPanel.info.CreateEnemProp(effectNum + 1, enemy.myImage, 0, true);
        }
    }

    [PunRPC]
    void SetOnFire(float damage)
    {
        enemy.onfireDamage = damage;
        enemy.fireTime = 2.0f;
        InfoPanel.info.CreateEnemProp(4, enemy.myImage, 0, true);
    }

    [PunRPC]
    void Explosion(float damage, float scale)
    {
        InfoPanel.info.CreateExplosion(transform.position, damage, scale);
    }

    [PunRPC]
    void StinkCloud(float damage)
    {
        InfoPanel.info.CreateStinkCloud(transform.position, damage);
    }

    [PunRPC]
    void JoinEnemyForces()
    {
        enemy.myMinion = !enemy.myMinion;
        System.Array.Reverse(enemy.destinations);
        // After the reverse, index i sits at Length - 1 - i; this sets Length - i, so 5
        // destinations and index 2 give 3, one step past the old target's new place.
        enemy.destinationNr = (enemy.destinationNr - enemy.destinations.Length) * -1;
        enemy.target = enemy.destinations[enemy.destinationNr];
    }

    [PunRPC]
    void InfectToRandom(int randomNum)
    {
        Transform prefab = SpawnManager.info.minionPrefabs[randomNum].transform;
        enemy.health = prefab.GetComponent<Enemy>().health;
        // Child 1 of the prefab supplies both the animator controller and the sprite for this
        // enemy's child 1 Image.
        enemy.animator.runtimeAnimatorController = prefab.GetChild(1).GetComponent<Animator>().runtimeAnimatorController;
        transform.GetChild(1).GetComponent<Image>().sprite = prefab.GetChild(1).GetComponent<Image>().sprite;
    }

    [PunRPC]
    void ShrapnelEffect()
    {
        InfoPanel.info.CreateShrapnel(transform.position);
    }
}
