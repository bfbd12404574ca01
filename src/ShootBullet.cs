/*
 * Drives an automatic turret for either side: it picks a target from an enemy container, turns
 * toward it at a limited speed, and fires on a cooldown once it faces the target exactly. Player
 * turrets look in the container tagged "Enemies"; opponent turrets use "EnemiesPlayer", and an
 * Enemy's myMinion flag has to differ from playerTurret for it to count as a target. FixedUpdate
 * drops dead or untagged targets, searches when it has none, rotates, and calls Shoot. Shoot then
 * creates a bullet locally or sends a Photon RPC. ReloadTurretValues reads the shared upgrade
 * lists to choose the ammo prefab and has to run before the first shot, which Start ensures.
 */
using UnityEngine;

public class ShootBullet : MonoBehaviour {
    public bool playerTurret = true;

    public int myNum;
    public int cost;
    public int levelCost = 1;
    public int[] upgradeCost;
    public string type;
    public float fireRate;
    public float damage;
    public float slow;
    public float slowDuration;
    public float damp;
    public Transform target;
    public float nextfire;
    /// <summary>
    /// Indexed by turretAmmo, so it needs an entry for every upgrade index that ReloadTurretValues
    /// can choose.
    /// </summary>
    public GameObject[] bulletPrefab;
    public Transform bulletLocation;
    Transform bullet;
    Transform findTarget;
    public Animator animator;

    public Transform enemyHolder;
    /// <summary>
    /// Target mode: "Strong", "First" or "Last". Start sets it to "First".
    /// </summary>
    public string targetpref;
    float findTimer;
    /// <summary>
    /// A turret can only target enemies whose attackType is at most this value.
    /// </summary>
    public int attackType;
    public int turretAmmo;
    int[] boughtUpgrades;
    // Use this for initialization
    void Start()
    {
        animator = GetComponentInChildren<Animator>();

        if (!playerTurret)
        {
            enemyHolder = GameObject.FindGameObjectWithTag("EnemiesPlayer").transform;
        }
        else
        {
            enemyHolder = GameObject.FindGameObjectWithTag("Enemies").transform;
        }
        targetpref = "First";
        nextfire = 0;

        ReloadTurretValues();
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // && binds tighter than ||, so the target is dropped if it has lost its tag, or if it has
        // an Enemy component with no health left.
        if (target && target.tag == "Untagged" || target && target.GetComponent<Enemy>() && target.GetComponent<Enemy>().health <= 0)
        {
            target = null;
        }
        if (!target)
        {
            if(findTimer < Time.time + 0.2f)
            {
                findTimer = Time.time;
                FindTarget();
            }
            
        }


        if (target)
        {
            // The z component is replaced before LookRotation, which keeps Vector3.forward as the
            // axis and points the turret's up vector at the target. RotateTowards then turns it by
            // at most damp degrees per second.
            Vector3 difference = target.transform.position - transform.position;
            difference.z = transform.position.z;
            Quaternion desiredRotation = Quaternion.LookRotation(Vector3.forward, difference);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, desiredRotation, Time.deltaTime * damp);
            
            // In multiplayer, the opponent's turret only turns in this loop and never reaches
            // Shoot.
            if(GameInformation.information.multiPlayer && !playerTurret)
            {
                return;
            }

            // Firing needs the rotation to match exactly, so a turret with damp 0 never fires.
            if (transform.rotation == desiredRotation)
            {
                if (type == "Crossbow")
                {
                    animator.SetInteger("Crossbow", 1);
                }
                 Shoot();
            }
            
        }


    }

    void Shoot()
    {

        // The cooldown is measured from the current shot. Tower charge above 1 takes (towerCharge
        // - 1) seconds off it. Example: fireRate 2 and towerCharge 2 give a next shot 1 s later.
        // If the cut is larger than fireRate, nextfire falls behind Time.time and the turret can
        // fire on every aligned tick.
        if (Time.time > nextfire)
        {
            nextfire = Time.time + fireRate;
            
            if(playerTurret && GameInformation.information.towerCharge > 1)
            {
                
                nextfire -= (GameInformation.information.towerCharge - 1);
                
            }
            if (GameInformation.information.multiPlayer && !playerTurret)
            {
                
                // The RPC targets PhotonTargets.All, which includes the sender, and needs a
                // PhotonView on this object.
                GetComponent<PhotonView>().RPC("Shoot", PhotonTargets.All, new object[0]);
                
            }
            else
            {
                
                CreateBullet();
                
            }
        


        }
    }

    /// <summary>
    /// Each bullet is told which side fired it, the turret's myNum and which container to hit, and
    /// is parented under the SpawnManager. The target is cleared afterwards, so the next
    /// FixedUpdate picks a fresh one.
    /// </summary>
    void CreateBullet()
    {
        GameObject item = Instantiate(bulletPrefab[turretAmmo], bulletLocation.transform.position, bulletLocation.transform.rotation);
        item.transform.SetParent(SpawnManager.info.transform);
        item.transform.localScale = new Vector3(1, 1, 1);
        Bullet bul = item.GetComponent<Bullet>();
        bul.playerBullet = playerTurret;
        bul.turretType = myNum;
        
        bul.enemyHolder = enemyHolder;
        bul.isMoving = true;
        item.GetComponent<Collider>().enabled = true;
        GetComponent<AudioSource>().Play();
        if (type == "Crossbow")
        {
            animator.SetInteger("Crossbow", 0);
        }
        if(type == "Gluegun" || type == "Icetower")
        {
            FindTargetSlow();
        }
        target = null;
    }

    /// <summary>
    /// Glue guns and ice towers use FindTargetSlow instead. All modes accept only a living enemy of
    /// the other side whose attackType this turret can handle, lying on this side's half: x below
    /// half the screen width for player turrets, above it for opponent turrets. Comparisons are
    /// strict, so on a tie the earlier child wins. The target is not reset first, so if nothing
    /// qualifies it keeps its previous value.
    /// </summary>
    public void FindTarget()
    {
       
        if (type == "Gluegun" || type == "Icetower")
        {
            FindTargetSlow();

        }
        else
        {
            if (targetpref == "Strong")
            {
                float strongest = 0;

                int children = enemyHolder.childCount;
                int i = 0;
                foreach (Transform child in enemyHolder)
                {
                    
                    if (child.GetComponent<Enemy>().health > strongest && child.GetComponent<Enemy>().health > 0 && child.GetComponent<Enemy>().myMinion != playerTurret && attackType >= child.GetComponent<Enemy>().attackType)
                    {
                        if ((playerTurret && child.transform.position.x < Screen.width * 0.5f) || (!playerTurret && child.transform.position.x > Screen.width * 0.5f))
                        {
                            strongest = child.GetComponent<Enemy>().health;
                            target = child.transform;
                        }
                    }

                    // The counter ends the loop after childCount iterations.
                    i++;
                    if (i == children)
                    {
                        break;
                    }
                    
                }
            }


            // "First" picks the enemy with the largest DistanceToCastle value.
            if (targetpref == "First")
            {
                float distance = 0;

                int children = enemyHolder.childCount;
                int i = 0;
                foreach(Transform child in enemyHolder)
                {
                    
                    if (child.GetComponent<Enemy>().DistanceToCastle() > distance && child.GetComponent<Enemy>().health > 0 && child.GetComponent<Enemy>().myMinion != playerTurret && attackType >= child.GetComponent<Enemy>().attackType)
                    {
                        if ((playerTurret && child.transform.position.x < Screen.width * 0.5f) || (!playerTurret && child.transform.position.x > Screen.width * 0.5f))
                        {
                            distance = child.GetComponent<Enemy>().DistanceToCastle();
                            target = child.transform;
                        }
                    }
                    i++;
                    if (i == children)
                    {
                        break;
                    }
                }

            }

            // "Last" picks the smallest DistanceToCastle value. The start value of 1000 means
            // enemies at 1000 or more are never picked in this mode.
            if (targetpref == "Last")
            {
                float distance = 1000;

                int children = enemyHolder.childCount;
                int i = 0;
                foreach (Transform child in enemyHolder)
                {
                    
                    if (child.GetComponent<Enemy>().DistanceToCastle() < distance && child.GetComponent<Enemy>().health > 0 && child.GetComponent<Enemy>().myMinion != playerTurret && attackType >= child.GetComponent<Enemy>().attackType)
                    {
                        if ((playerTurret && child.transform.position.x < Screen.width * 0.5f) || (!playerTurret && child.transform.position.x > Screen.width * 0.5f))
                        {
                            distance = child.GetComponent<Enemy>().DistanceToCastle();
                            target = child.transform;
                        }
                    }
                    i++;
                    if (i == children)
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same search as FindTarget, but enemies already marked slowed are skipped, so slowing turrets
    /// spread their effect over enemies that are not slowed yet.
    /// </summary>
    public void FindTargetSlow()
    {
        if (targetpref == "Strong")
        {
            float strongest = 0;

            int children = enemyHolder.childCount;
            int i = 0;
            foreach (Transform child in enemyHolder)
            {

                if (child.GetComponent<Enemy>().health > strongest && !child.GetComponent<Enemy>().slowed && child.GetComponent<Enemy>().health > 0 && child.GetComponent<Enemy>().myMinion != playerTurret && attackType >= child.GetComponent<Enemy>().attackType)
                {
                    if ((playerTurret && child.transform.position.x < Screen.width * 0.5f) || (!playerTurret && child.transform.position.x > Screen.width * 0.5f))
                    {
                        strongest = child.GetComponent<Enemy>().health;
                        target = child.transform;
                    }
                }

                i++;
                if (i == children)
                {
                    break;
                }

            }
        }


        if (targetpref == "First")
        {
            float distance = 0;

            int children = enemyHolder.childCount;
            int i = 0;
            foreach (Transform child in enemyHolder)
            {

                if (child.GetComponent<Enemy>().DistanceToCastle() > distance && !child.GetComponent<Enemy>().slowed && child.GetComponent<Enemy>().health > 0 && child.GetComponent<Enemy>().myMinion != playerTurret && attackType >= child.GetComponent<Enemy>().attackType)
                {
                    if ((playerTurret && child.transform.position.x < Screen.width * 0.5f) || (!playerTurret && child.transform.position.x > Screen.width * 0.5f))
                    {
                        distance = child.GetComponent<Enemy>().DistanceToCastle();
                        target = child.transform;
                    }
                }
                i++;
                if (i == children)
                {
                    break;
                }
            }

        }

        if (targetpref == "Last")
        {
            float distance = 1000;

            int children = enemyHolder.childCount;
            int i = 0;
            foreach (Transform child in enemyHolder)
            {

                if (child.GetComponent<Enemy>().DistanceToCastle() < distance && !child.GetComponent<Enemy>().slowed && child.GetComponent<Enemy>().health > 0 && child.GetComponent<Enemy>().myMinion != playerTurret && attackType >= child.GetComponent<Enemy>().attackType)
                {
                    if ((playerTurret && child.transform.position.x < Screen.width * 0.5f) || (!playerTurret && child.transform.position.x > Screen.width * 0.5f))
                    {
                        distance = child.GetComponent<Enemy>().DistanceToCastle();
                        target = child.transform;
                    }
                }
                i++;
                if (i == children)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Finds this turret's slot through the parent TurretBaseController and scans that slot's
    /// upgrade list in the player or opponent set. The highest index holding a value above 0
    /// becomes turretAmmo. Example: [0, 1, 0, 2] gives 3. The result is then written into index 0
    /// of the list, replacing what was there. Turret number 6 with a level above 2 raises
    /// attackType to 2; nothing here lowers it again.
    /// </summary>
    public void ReloadTurretValues()
    {
        int higherlvl = 0;
        int spot = GetComponentInParent<TurretBaseController>().turretPos;
        if (GetComponentInParent<TurretBaseController>().playerTur)
        {
            for (int i = 0; i < GameInformation.information.turretUpgrades[spot].Count; i++)
            {
                if (GameInformation.information.turretUpgrades[spot][i] > 0)
                {

                    higherlvl = i;
                    if (myNum == 6 && higherlvl > 2)
                        attackType = 2;
                    

                }
                
            }
            turretAmmo = higherlvl;
            GameInformation.information.turretUpgrades[spot][0] = turretAmmo;
        }
        else
        {
            for (int i = 0; i < GameInformation.information.enemturretUpgrades[spot].Count; i++)
            {
                if (GameInformation.information.enemturretUpgrades[spot][i] > 0)
                {

                    higherlvl = i;
                    if (myNum == 6 && higherlvl > 2)
                        attackType = 2;

                }
                
            }
            turretAmmo = higherlvl;
            GameInformation.information.enemturretUpgrades[spot][0] = turretAmmo;
        }


    }

}
