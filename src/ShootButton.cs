/*
 * Runs the crossbow the player fires by hand. Shoot only works while the button is armed and the
 * reload timer has run out. Update counts that timer down and re-arms the animator. ArmDisarm
 * toggles the arm state and the button's look, and FindTarget picks the enemy with the largest
 * DistanceToCastle from the shared Enemies list.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShootButton : MonoBehaviour {
    public static ShootButton info;
    public float fireRate;
    float tempfire;
    public Transform target;
    public float nextfire;
    bool ReadyToFire;
    public GameObject bulletPrefab;
    public Transform bulletLocation;
    public Transform crossBow;
    Animator animator;
    Transform bullet;
    Transform findTarget;
    public Enemies enemies;

    [Header("Arm Button")]
    public bool armed;
    public Button ShootBut;
    public Color[] butCols;

    // Use this for initialization
    void Awake()
    {
        info = this;
    }
    void Start()
    {
        nextfire = 0;
        enemies = GameObject.FindGameObjectWithTag("Enemies").GetComponent<Enemies>();
        animator = crossBow.GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (target && target.tag == "Untagged")
        {
            target = null;
        }


        // tempfire starts at 0, so the first Update already makes the crossbow ready. After that
        // each shot waits fireRate seconds.
        if (!ReadyToFire)
        {
            tempfire -= Time.deltaTime;
            if (tempfire <= 0)
            {
                animator.SetInteger("Crossbow", 0);
                ReadyToFire = true;
                tempfire = fireRate;
            }


        }
    }

    /// <summary>
    /// The crossbow is aimed at pos, not at the target transform. A 900 degree step is larger than
    /// any angle between two rotations, so the turn completes in one call. The bullet gets the
    /// target and is parented under bulletLocation.
    /// </summary>
    public void Shoot(Transform targe, Vector3 pos)
    {
        if (!armed || !ReadyToFire)
        {
            return;
        }

        ReadyToFire = false;
        animator.SetInteger("Crossbow", 1);
        Vector3 difference = pos - crossBow.position;
        difference.z = transform.position.z;
        Quaternion desiredRotation = Quaternion.LookRotation(Vector3.forward, difference);
        crossBow.rotation = Quaternion.RotateTowards(transform.rotation, desiredRotation, 900f);
        GameObject item = Instantiate(bulletPrefab, bulletLocation.transform.position, crossBow.rotation);
        item.transform.SetParent(bulletLocation.transform);
        item.GetComponent<Bullet1>().target = targe;
        item.transform.localScale = new Vector3(1, 1, 1);
        crossBow.GetComponent<AudioSource>().Play();
        if(targe != null && targe.tag == "Untagged")
        {
            targe = null;
        }
        StartCoroutine(WaitForShoot());
    }

    /// <summary>
    /// Returns the animator to idle 0.2 s after a shot, separately from the reload timer.
    /// </summary>
    IEnumerator WaitForShoot()
    {
        yield return new WaitForSeconds(0.2f);
        animator.SetInteger("Crossbow", 0);
    }

    /// <summary>
    /// butCols[0] colours the disarmed state and butCols[1] the armed state, for both the button
    /// image and its label.
    /// </summary>
    public void ArmDisarm()
    {
        if (armed)
        {
            armed = false;
            ShootBut.GetComponent<Image>().color = butCols[0];
            ShootBut.GetComponentInChildren<Text>().color = butCols[0];
            ShootBut.GetComponentInChildren<Text>().text = "DisArmed";
        }
        else
        {
            armed = true;
            ShootBut.GetComponent<Image>().color = butCols[1];
            ShootBut.GetComponentInChildren<Text>().color = butCols[1];
            ShootBut.GetComponentInChildren<Text>().text = "Armed";
        }
    }

    /// <summary>
    /// Untagged enemies are skipped. With no candidates, target stays null after the reset above.
    /// </summary>
    public void FindTarget()
    {
        animator.SetInteger("Crossbow", 0);
        target = null;
        float distance = 0;

        int children = enemies.enemies.Count;
        int i = 0;
        foreach (GameObject child in enemies.enemies)
        {

            if (child.GetComponent<Enemy>().DistanceToCastle() > distance && child.tag != "Untagged")
            {
                distance = child.GetComponent<Enemy>().DistanceToCastle();
                target = child.transform;
            }
            i++;
            if (i == children)
            {
                break;
            }
        }
    }
}
