/*
 * A simpler projectile that flies straight along its local up axis for three seconds and damages
 * the first enemy with myMinion false that it touches.
 */
using UnityEngine;

public class Bullet1 : MonoBehaviour
{
    public float speed;
    public int damage;

    public Transform target;

    bool start, isColliding;

    Transform destination;
    public float timeToReachTarget;
    float time;

    GameObject tempTarget;

    float destroTimer = 3f;
    // Use this for initialization
    void Start()
    {
    }

    void FixedUpdate()
    {
        if (target && target.tag == "Untagged")
        {
            target = null;
        }

        if (destroTimer > 0)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so travel is speed units
            // per second.
            transform.Translate(Vector2.up * Time.deltaTime * speed);
            destroTimer -= Time.deltaTime;
            if (destroTimer <= 0)
            {
                destroTimer = 0;
            }

            // The trigger only records the enemy; the hit lands in the next FixedUpdate, which
            // subtracts the integer damage from health, plays audio 2 and destroys the bullet.
            if (tempTarget != null)
            {
                if (tempTarget.GetComponent<Enemy>())
                {
                    target = tempTarget.transform;
                    TargetHit();
                }
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider col) { if (col.GetComponent<Enemy>() && !col.GetComponent<Enemy>().myMinion) tempTarget = col.gameObject; }

    void TargetHit()
    {

        target.GetComponent<Enemy>().health -= damage;
        target.GetComponent<Enemy>().PlayAudio(2);
        Destroy(gameObject);

    }
}
