/*
 * Moves a projectile, applies its hit effects to enemies, and can split it into fragments. Update
 * flies it along its local up axis for three seconds, steering toward the living enemy farthest
 * from the castle when seeking is set. OnTriggerEnter damages an opposing Enemy, applies slow and
 * fire, may burst, then picks how the bullet ends. Burst clones this object, marking the clones
 * with isBursting so they skip the burst paths themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bullet : MonoBehaviour
{

    public bool playerBullet = true;

    public float speed;
    public float damage;
    public float slow;
    public float fire;
    public int turretType;

    public Transform target;

    public string type;
    public bool isMoving;

    bool lightningStart;
    float lightningTime = .5f;
    float lightRiseSpeed = 1f;

    float lightningleftright;

    public Transform enemyHolder;

    GameObject tempTarget;

    public float destroyDelayed;

    /// <summary>
    /// Lifetime in seconds; Update counts it down and destroys the bullet on the frame after it
    /// reaches zero.
    /// </summary>
    float destroTimer = 3f;

    [Header("Burst On Impact")]
    public float rotateSpeed = 10f;
    public float radius = 50f;
    public float explosionSize = 1f;

    public int attackType;
    public int specialAttack;
    public int burstAmount;
    public bool isBursting;

    public int canTransfer;
    public bool seeking;

    public Sprite otherImg;

    Vector2 _centre;
    float _angle;

    public bool burstLeft;

    public GameObject explosionEffect;

    public Transform ignoreMinion;
    bool hasBurst;
    // Use this for initialization
    void Start()
    {
        _centre = transform.position;
        GetComponent<Collider>().enabled = true;
        GetComponent<Collider>().isTrigger = true;
        // Type 1 bursts at launch; clones have isBursting set right after Instantiate, before
        // their Start runs, so they skip this.
        if (specialAttack == 1 && !isBursting)
        {
            Burst(transform);
        }
    }
    void Update()
    {
        if (destroTimer > 0)
        {
            if (isMoving)
            {
                if (seeking)
                {
                    if (target)
                    {
                        if (!target.GetComponent<Enemy>() || target.GetComponent<Enemy>().health <= 0)
                        {
                            FindTarget();
                            return;
                        }
                        else
                        {
                            Vector3 vectorToTarget = target.position - transform.position;
                            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
                            // Subtracting 90 lines up the bullet's up axis, its direction of
                            // travel, with the target; zeroing x and y keeps the rotation about
                            // the z axis only.
                            angle = angle - 90;
                            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
                            q.x = 0;
                            q.y = 0;
                            transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * rotateSpeed);

                            if (playerBullet)
                            {
                                // Player bullets are sped up by the shared towerCharge multiplier;
                                // enemy bullets use speed alone.
                                transform.Translate(Vector2.up * Time.deltaTime * speed * GameInformation.information.towerCharge);
                            }
                            else
                            {
                                transform.Translate(Vector2.up * Time.deltaTime * speed);
                            }

                        }
                    }
                    else
                    {
                        FindTarget();
                        Debug.Log("FindingTarget");
                    }
                }
                else
                {
                    if (playerBullet)
                    {
                        transform.Translate(Vector2.up * Time.deltaTime * speed * GameInformation.information.towerCharge);
                    }
                    else
                    {
                        transform.Translate(Vector2.up * Time.deltaTime * speed);
                    }

                }
            }
            destroTimer -= Time.deltaTime;
            if (destroTimer <= 0)
            {
                destroTimer = 0;
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Explode()
    {
        GameObject go;
        go = Instantiate(explosionEffect, transform.position, Quaternion.identity);
        go.transform.SetParent(transform.parent);
        go.transform.localScale = Vector3.one;

        Destroy(gameObject);
    }

    public void Burst(Transform ignoreMini)
    {
        // One bullet bursts at most once, whether Burst is reached from Start or from a hit.
        if (hasBurst)
        {
            return;
        }
        bool burstLef = false;
        hasBurst = true;
        // Fragments alternate sides, starting right: with burstAmount 3 they go right, left,
        // right.
        for (int i = 0; i < burstAmount; i++)
        {
            GameObject go;
            go = Instantiate(gameObject, transform.position, Quaternion.Euler(0, 0, 0));

            Debug.Log("Created Bullet ... ismoving = " + go.GetComponent<Bullet>().isMoving);

            go.transform.SetParent(gameObject.transform.parent);
            go.transform.localScale = new Vector3(1f, 1f, 1f);

            
            if (otherImg)
            {
                go.GetComponent<Image>().sprite = otherImg;
            }

            Bullet bullet = go.GetComponent<Bullet>();
            bullet.isBursting = true;
            bullet.isMoving = false;
            bullet.specialAttack = specialAttack;
            bullet.playerBullet = playerBullet;
            bullet.burstLeft = burstLef;
            bullet.ignoreMinion = ignoreMini;
            

            if (specialAttack == 1)
            {
                // Integer bounds give whole degrees, 10 to 44 on one side or -45 to -11 on the
                // other, added to the rotation of the object passed in.
                float degree = Random.Range(10, 45);
                if (burstLef)
                {
                    degree = Random.Range(-45, -10);

                }
                go.transform.rotation = ignoreMini.transform.rotation;
                go.transform.localEulerAngles = new Vector3(0, 0, go.transform.localEulerAngles.z + degree);
                bullet.isMoving = true;
            }
            else if (specialAttack == 2)
            {
                go.GetComponent<Rigidbody>().isKinematic = false;
                go.GetComponent<Rigidbody>().useGravity = true;

                Vector3 direction = new Vector3(1.0f, 0f, 0f);
                if (burstLef)
                {
                    direction.x = -1;
                }


                // The direction starts at plus or minus x and is turned by a whole angle from 0 to
                // 179 about z; the fragment's rotation is set to the same angle.
                radius = Random.Range(0, 180);
                Vector3 burstDirection = Quaternion.AngleAxis(radius, Vector3.forward) * direction;
               
                go.transform.localEulerAngles = new Vector3(0, 0, radius);

                // This overwrites this bullet's rotateSpeed on each loop, so every draw is at most
                // the previous value and later fragments can get less force.
                rotateSpeed = Random.Range(rotateSpeed * .9f, rotateSpeed);
                go.GetComponent<Rigidbody>().AddForce(burstDirection * rotateSpeed);

                Debug.Log("Special attack 2 ... Bullet burst on impact / ismoving = " + bullet.isMoving);
            }

            if (burstLef == true)
            {
                burstLef = false;
            }
            else
            {
                burstLef = true;
            }


        }
    }

    public void StayOnSpot(Vector3 pos)
    {
        // Pins the bullet at the given position facing 180 degrees and spends one transfer: with
        // canTransfer 2 the first call leaves 1 and keeps it, the next reaches 0 and destroys it.
        isMoving = false;
        transform.position = pos;
        transform.localEulerAngles = new Vector3(0, 0, 180);
        canTransfer -= 1;

        if (canTransfer <= 0)
        {
            Destroy(gameObject);
        }
    }

    void FindTarget()
    {
        if (enemyHolder.childCount == 0)
        {
            Destroy(gameObject);
            return;
        }

        // Keeps the living enemy with the largest DistanceToCastle; starting at 0 means only
        // enemies reporting more than 0 qualify, and if none do, target stays null and Update
        // searches again next frame.
        float dist = 0;
        target = null;
        for (int i = 0; i < enemyHolder.childCount; i++)
        {
            if (enemyHolder.GetChild(i).GetComponent<Enemy>().health > 0 && enemyHolder.GetChild(i).GetComponent<Enemy>().DistanceToCastle() > dist)
            {
                target = enemyHolder.GetChild(i);
                dist = enemyHolder.GetChild(i).GetComponent<Enemy>().DistanceToCastle();
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Player bullets hit enemies whose myMinion is false; enemy bullets hit those where it is
        // true.
        if (col.GetComponent<Enemy>() && col.GetComponent<Enemy>().myMinion != playerBullet)
        {
            Enemy enemy = col.GetComponent<Enemy>();
            enemy.TakeDamage(damage);



            // A slow below 1 counts as a slowing effect; turret type 4 passes slow type 2, all
            // other turret types pass 1.
            if (slow < 1.0f)
            {
                int slowType = 1;

                if (turretType == 4)
                {
                    slowType = 2;
                }
                enemy.SlowEffect(slow, slowType);
            }

            if (fire > 0)
            {
                enemy.FireEffect(fire);
            }

            // Type 2 splits on impact; doing this first means fragments spawn where the bullet
            // hit, before StayOnSpot can move it.
            if (specialAttack == 2 && !isBursting)
            {
                Burst(col.transform);
            }

            // Exactly one outcome applies, in this priority: explosion, transfer, delayed destroy,
            // or else sticking to the enemy for half a second with the collider off.
            if (explosionEffect)
            {
                enemy.ExplosionEffect(damage, explosionSize);
                Destroy(gameObject);
            }
            else if (canTransfer > 0)
            {
                StayOnSpot(enemy.transform.position);
                
            }
            else if(destroyDelayed > 0)
            {
                Destroy(gameObject, destroyDelayed);
            }
            else
            {

                transform.SetParent(col.transform);

                Destroy(gameObject, .5f);
                DealColliders(false);

            }

            // Destroy takes effect at the end of the frame, so these lines still run; turning off
            // physics and this script stops Update's movement and lifetime countdown.
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<Rigidbody>().useGravity = false;
            enabled = false;
        }
    }

    void DealColliders(bool deal)
    {
        GetComponent<Collider>().isTrigger = deal;
        GetComponent<Collider>().enabled = deal;
    }

}
