/*
 * Runs one minion in a lane battle: it walks a list of waypoints toward a castle, fights minions
 * of the other side on contact, and hurts the castle when it reaches the end of its route. Awake
 * finds the child UI and audio parts and, in multiplayer, reads owner, upgrade and boss data from
 * the network instantiation data. Start applies upgrade and boss multipliers, collects the
 * waypoints and picks the first target. Update then moves the minion, keeps sibling order, and
 * handles death, castle damage, the spawn grow-in and fire damage every frame. In multiplayer most
 * effect methods send an RPC instead of changing local state, and shared scores and castle health
 * live on the GameInformation.information singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;
/// <summary>
/// A UI-based minion: its image is child 1 and its health slider is found in its children, so
/// prefabs must keep that layout.
/// </summary>
public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Compared against fixed numbers, always together with upgradeCount &gt; 0, to turn on
    /// per-type perks. For example 16 ignores hits, 3 converts foes and 17 re-skins them.
    /// </summary>
    public int enemyTypeNum;

    /// <summary>
    /// A value of 1 takes the FlyingDestinations route, and any other value takes
    /// MinionDestinations. Only 0 drives the Reverse animator flag by waypoint index.
    /// </summary>
    public int attackType;
    /// <summary>
    /// True for minions spawned by this player. Their route is reversed, they damage
    /// enemCastleHealth, and only they run the contact fight in OnTriggerEnter.
    /// </summary>
    public bool myMinion;

    public float health;
    public float damage;
    /// <summary>
    /// Scaled in Start by the avatar's extraXP and by upgradeCount, then granted on a kill or a
    /// castle hit.
    /// </summary>
    public float experience;

    public string type;

    /// <summary>
    /// True while speed is climbing back up to speedMax after a slow.
    /// </summary>
    public bool slowed;

    public Transform target;
    /// <summary>
    /// Progress along the route, equal to the waypoint index minus 1% of the remaining distance to
    /// the target. Larger means further along, and the sibling sort compares these values.
    /// </summary>
    public float distance;
    public Transform[] destinations;
    public float distanceToCastle;
    /// <summary>
    /// Index into destinations. It equals destinations.Length once the last waypoint is reached,
    /// and that value triggers the castle hit.
    /// </summary>
    public int destinationNr;
    int destinationCurrent;
    public int cost = 10;
    public int levelCost = 1;

    /// <summary>
    /// Multiplied by 20 in Awake, so the default 20 becomes 400 units per second. speed starts at
    /// 20 and ramps up toward that value unless startFullSpeed is set.
    /// </summary>
    public float speedMax = 20;
    public float speed = 20;
    public float timeToReachTarget = 5;

    int damageincreased;

    /// <summary>
    /// Set once the castle has been hit, so the hit happens only once. It also stops the death
    /// branch from granting kill XP a second time.
    /// </summary>
    bool damageAdded;
    bool damageAdded2;

    public Slider _slider;
    public Text _healthText;

    /// <summary>
    /// Makes sure the health text turns red only once, when health first reaches half.
    /// </summary>
    bool healthToRed;

    public Animator animator;
    public Transform myImage;

    /// <summary>
    /// Range for random sound pitch, and the clamp range for pressure-based pitch.
    /// </summary>
    float pitchMin = 0.8f;
    float pitchMax = 1.2f;
    float audiTimerMax = 1;
    float audiTimer = 1;

    /// <summary>
    /// Factor MovingFaster applies to speedMax while another minion is close.
    /// </summary>
    float speedIncrease = 2;

    /// <summary>
    /// Step length handed to MoveTowards this frame.
    /// </summary>
    float time;
    Vector3 dir;
    float disthisframe;

    /// <summary>
    /// While true the minion grows toward sizex and spins its image instead of moving. It only gets
    /// the "Enemy" tag when the growth finishes.
    /// </summary>
    public bool spawnStartResize;

    float scaleX;

    float rotZ;

    /// <summary>
    /// Final uniform scale the spawn grow-in stops at.
    /// </summary>
    public float sizex;

    float slowtime;
    float slowvalue;

    /// <summary>
    /// Becomes true when the death branch in Update runs, and from then on Update returns before
    /// any movement.
    /// </summary>
    public bool notDead;
    /// <summary>
    /// Health lost per second while fireTime is above zero.
    /// </summary>
    public float onfireDamage;
    public float fireTime;

    /// <summary>
    /// Lets the move to first sibling at waypoint 7 happen only once.
    /// </summary>
    bool switchToFirst;

    int mySibIndex;
    public bool startFullSpeed;

    /// <summary>
    /// Only fetched in multiplayer, so the RPC paths below rely on multiPlayer being set before
    /// Awake.
    /// </summary>
    PhotonView phoView;

    AudioSource[] audioS;

    float ranpitch;


    /// <summary>
    /// Comes from instantiation data in multiplayer. Any value above 0 turns on the type perk and
    /// doubles damage, speedMax and health in Start.
    /// </summary>
    public int upgradeCount;
    public int upgradeCost;

    /// <summary>
    /// Coroutine handles, kept so ActivateOnEnableAfterStart never starts a second copy.
    /// </summary>
    Coroutine FriendsAroundR;

    Coroutine ThrowSlimeR;

    /// <summary>
    /// Each step adds 20% to scale and another full copy of base damage and health. For example, 2
    /// gives scale 1.4 and turns health 100 into 300.
    /// </summary>
    public int bossMultiplier;

    /// <summary>
    /// Number of hits an upgraded type 16 skips completely.
    /// </summary>
    public int ignoreDamage;

    /// <summary>
    /// Baseline speedMax that MovingFaster compares with when it boosts or restores speed.
    /// </summary>
    public float startMaxSpeed;
    /// <summary>
    /// Lets OnEnable tell a re-enable apart from the first enable, which happens before Start.
    /// </summary>
    bool startIsDone;

    private void Awake()
    {
        // Child 1 holds the minion image that gets clicked, flipped, rotated and re-skinned later.
        myImage = transform.GetChild(1);
        myImage.GetComponent<Image>().raycastTarget = true;

        audioS = GetComponents<AudioSource>();

        _slider = GetComponentInChildren<Slider>();

        // The health text is child 2 of the slider.
        _healthText = _slider.transform.GetChild(2).GetComponent<Text>();

        animator = GetComponentInChildren<Animator>();
        // In build index 0 the component only sets up references and then disables itself, so no
        // movement or combat runs there.
        if(SceneManager.GetActiveScene().buildIndex == 0)
        {
            transform.GetChild(1).GetComponent<Image>().raycastTarget = true;
            enabled = false;
            return;
        }
   

        if (GameInformation.information.multiPlayer)
        {
            phoView = GetComponent<PhotonView>();

            // Index 0 is the owner's nickname, 1 is upgradeCount and 2 is bossMultiplier.
            object[] instancedata = phoView.instantiationData;

            // Minions from another player go under the "Enemies" parent as opponents, and the
            // local player's go under "EnemiesPlayer" as myMinion.
            if ((string)instancedata[0] != PhotonNetwork.player.NickName)
            {
                GameObject enemParent = GameObject.FindGameObjectWithTag("Enemies");
                transform.SetParent(enemParent.transform);
                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;
                myMinion = false;
            }
            else
            {
                GameObject enemPlayerParent = GameObject.FindGameObjectWithTag("EnemiesPlayer");
                transform.SetParent(enemPlayerParent.transform);
                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;
                myMinion = true;
            }
            upgradeCount = (int)instancedata[1];
            bossMultiplier = (int)instancedata[2];

            // Networked minions begin at the second waypoint, once Start has clamped the index.
            destinationNr = 1;
        }

        // Placed first among siblings, so it is drawn beneath the others until the sibling sort
        // moves it.
        transform.SetAsFirstSibling();
        transform.localScale = Vector3.one;

        // The walk animation stays slow until Update starts tying it to speed.
        animator.speed = 0.1f;
        speedMax *= 20;

        // Skips the speed ramp. Animator speed is always clamped to 0.2–1.5, so speed 400 plays at
        // 1.5.
        if (startFullSpeed)
        {
            speed = speedMax;

            animator.speed = Mathf.Clamp(speed, 0.2f, 1.5f);
        }
    }



    void Start()
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            return;
        }

        // Per-type boosts are applied before the general doubling further down, so they stack. For
        // example, type 1 ends with 1.5 × 2 = 3 times speedMax, and type 2 with 4 times damage.
        if (upgradeCount > 0)
        {
            if (enemyTypeNum == 1)
            {
                speedMax *= 1.5f;
            }
            if (enemyTypeNum == 2)
            {
                damage *= 2;
            }
            if (upgradeCount > 0 && enemyTypeNum == 16)
            {
                ignoreDamage = 2;
            }
            if (upgradeCount > 0 && enemyTypeNum == 6 || upgradeCount > 0 && enemyTypeNum == 10)
            {
                // Baseline that MovingFaster uses for types 6 and 10.
                startMaxSpeed = speedMax;
            }




            InfoPanel.info.CreateUpgradedStar(_slider.transform);


        }
        if(bossMultiplier > 0)
        {
            // Example: bossMultiplier 1 gives scale 1.2 and doubles damage and health.
            transform.localScale *= (bossMultiplier * 0.2f) + 1;
            damage += damage * bossMultiplier;
            health += health * bossMultiplier;
        }


        GameObject dest;

        // Waypoints are the children of the tagged object, in hierarchy order.
        if (attackType == 1)
        {
            dest = GameObject.FindGameObjectWithTag("FlyingDestinations");

            destinations = new Transform[dest.transform.childCount];

            for (int i = 0; i < dest.transform.childCount; i++)
            {
                destinations[i] = dest.transform.GetChild(i);
            }

            if (myMinion)
            {
                animator.SetBool("Reverse", true);
            }
            else
            {
                animator.SetBool("Reverse", false);
            }
        }
        else
        {
            dest = GameObject.FindGameObjectWithTag("MinionDestinations");


            destinations = new Transform[dest.transform.childCount];

            for (int i = 0; i < dest.transform.childCount; i++)
            {
                destinations[i] = dest.transform.GetChild(i);
            }
        }


        // Own minions walk the same waypoints from the opposite end. Opposing ground minions start
        // with Reverse set.
        if (myMinion)
        {
            System.Array.Reverse(destinations);
        }
        else if (attackType == 0)
        {
            animator.SetBool("Reverse", true);
        }

        // Keeps the index valid for short routes, for example the multiplayer start value of 1.
        destinationNr = Mathf.Clamp(destinationNr, 0, destinations.Length - 1);


        // Sets the initial facing for minions that spawn past the start. Ground minions switch the
        // Reverse flag at waypoints 3 and 10, and the image is flipped for the middle stretch.
        if (destinationNr > 0)
        {
            if (attackType == 0 && !myMinion && destinationNr >= 3 && destinationNr < 10 && animator.GetBool("Reverse"))
            {
                myImage.localScale = new Vector3(1, 1, 1);

                animator.SetBool("Reverse", false);
            }
            else if (attackType == 0 && !myMinion && destinationNr >= 10 && !animator.GetBool("Reverse"))
            {
                animator.SetBool("Reverse", true);
            }
            else if (attackType == 0 && myMinion && destinationNr >= 3 && destinationNr < 10 && !animator.GetBool("Reverse"))
            {
                myImage.localScale = new Vector3(-1, 1, 1);

                animator.SetBool("Reverse", true);
            }
            else if (attackType == 0 && myMinion && destinationNr >= 10 && animator.GetBool("Reverse"))
            {
                animator.SetBool("Reverse", false);
            }
        }

        target = destinations[destinationNr];

        // Example: experience 10 with extraXP 0.5 becomes 15, and upgradeCount 1 then makes it 30.
        experience += experience * AvatarInformation.information.extraXP;
        experience += upgradeCount * experience;


        //upgraded minion to rule them all
        if (upgradeCount > 0)
        {
            damage *= 2;
            speedMax *= 2;
            health *= 2;

            if (upgradeCount > 0 && enemyTypeNum == 6)
            {
                // Re-recorded so type 6 compares against the doubled speedMax.
                startMaxSpeed = speedMax;
            }
        }

        // Perk coroutines start only here, once upgrade data and stats are final.
        ActivateOnEnableAfterStart();

        // Set after all multipliers, so the bar starts full at the final health.
        _slider.maxValue = health;

        _healthText.text = health.ToString("F1");

        startIsDone = true;
    }

    // Update is called once per frame
    void Update()
    {
        _slider.value = health;

        if (!healthToRed && _slider.value <= _slider.maxValue * 0.5f)
        {
            healthToRed = true;
            _healthText.color = Color.red;
        }

        _healthText.text = health.ToString("F1");

        // Runs once, because notDead is set straight away.
        if (health <= 0 && !notDead)
        {
            notDead = true;
            _slider.gameObject.SetActive(false);
            gameObject.tag = "Untagged";

            PlayAudio(2);

            // Only opposing minions count as kills. If the minion already hit the castle, XP was
            // granted there, so it is skipped here.
            if (!myMinion)
            {
                GameInformation.information.enemyKillCount++;
                ScoreManagerMy.info.IncrementMinionsDefeated();
                if (!damageAdded)
                { 
                    PlayerLevel.information.ExperienceGained(experience);

                    InfoPanel.info.CreateEnemProp(1, transform, 0.5f, true);

                    // The integer overload returns 0–99, so the values 0 and 1 give a 2% chance of
                    // a coin.
                    float ranRexp = Random.Range(0, 100);
                    if (ranRexp <= 1)
                    {
                        InfoPanel.info.CreateEnemProp(0, transform, 0, true);
                        GameInformation.information.goldCoins += 1;
                    }
                }
            }

            // An upgraded type 7 keeps its collider after death, and every other minion loses it.
            if(upgradeCount > 0 && enemyTypeNum == 7)
            {

            }
            else
            {
                gameObject.GetComponent<Collider>().enabled = false;
            }

            animator.SetTrigger("Dead");

            // Moving to the grandparent takes the corpse out of the sibling list used for sorting
            // and by CheckFriendlies.
            transform.SetParent(transform.parent.parent);

            // In multiplayer the object is removed after 5 seconds. Offline, Destroying plays the
            // death perks and removes it after 1 second.
            if (GameInformation.information.multiPlayer)
            {
                StartCoroutine(CheckDead());
            }
            else
            {
                StartCoroutine(Destroying());
            }
        }

        if (notDead)
        {
            return;
        }

        // Adjacent-swap sort, one swap per frame, so order settles over several frames. Up to
        // waypoint 6 the minion with less progress is moved earlier, and past it the one with more
        // progress is.
        mySibIndex = transform.GetSiblingIndex();

        if (destinationNr > 6)
        {
            if (mySibIndex > 0 && transform.parent.GetChild(mySibIndex - 1).GetComponent<Enemy>().distance < distance)
            {
                transform.parent.GetChild(mySibIndex - 1).transform.SetSiblingIndex(mySibIndex);
            }
        }
        else
        {
            if (mySibIndex > 0 && transform.parent.GetChild(mySibIndex - 1).GetComponent<Enemy>().distance > distance)
            {
                transform.SetSiblingIndex(mySibIndex - 1);
            }
        }

        // Movement runs only while the route is unfinished, health is left and the spawn grow-in
        // has ended.
        if (destinationNr < destinations.Length && health > 0 && !spawnStartResize)
        {
            // A reached waypoint clears target, and the next frame advances to the following one.
            if (!target && destinationNr < destinations.Length - 1)
            {
                destinationNr++;
                target = destinations[destinationNr];
            }

            if (target)
            {
                dir = target.position - transform.position;
                disthisframe = speed * Time.deltaTime;
            }

            // Within 1 unit of the target. At the last waypoint the index is pushed to Length to
            // mark arrival, and otherwise the target is cleared.
            if (dir.magnitude <= 1.0f)
            {
                if (destinationNr >= destinations.Length - 1 && dir.magnitude <= 1.0f)
                {
                    destinationNr = destinations.Length;
                }
                else
                {
                    target = null;
                    time = 0;
                }
            }
            else
            {
                time = Time.deltaTime * speed;

                // Own minions move faster by the tower charge factor while it is above 1.
                if (myMinion && GameInformation.information.towerCharge > 1)
                {
                    time *= GameInformation.information.towerCharge;
                }

                transform.position = Vector3.MoveTowards(transform.position, target.position, time);

                // Example: at waypoint 5 with 200 units left, distance is 5 - 2 = 3.
                distance = destinationNr - (Vector3.Distance(target.position, transform.position) * 0.01f);

                animator.speed = Mathf.Clamp(speed, 0.2f, 1.5f);

                // In multiplayer, opposing minions do not adjust their own speed here.
                if (GameInformation.information.multiPlayer && !myMinion)
                {

                }
                else
                {
                    // Upgraded type 19 snaps straight back to full speed after any slow.
                    if (speed < speedMax && upgradeCount > 0 && enemyTypeNum == 19)
                    {
                        speed = speedMax;
                    }
                    else if (speed < speedMax)
                    {
                        // Recovers at half of speedMax per second. With speedMax 400, a minion
                        // slowed to 0 is back to full speed in 2 seconds.
                        speed += Time.deltaTime * (speedMax * 0.5f);

                        slowed = true;
                        animator.speed = Mathf.Clamp(speed, 0.2f, 1.5f);

                        if (speed >= speedMax)
                        {
                            speed = speedMax;
                            slowed = false;
                            animator.speed = Mathf.Clamp(speed, 0.2f, 1.5f);
                        }
                    }
                    else if (speed > speedMax)
                    {
                        // Speed above the maximum decays at the same rate.
                        speed -= Time.deltaTime * (speedMax * 0.5f);
                        animator.speed = Mathf.Clamp(speed, 0.2f, 1.5f);
                        if (speed <= speedMax)
                        {
                            speed = speedMax;
                            animator.speed = Mathf.Clamp(speed, 0.2f, 1.5f);
                        }
                    }
                }

            }

            // From waypoint 7 on, and before the last waypoint, the minion is moved to first
            // sibling once.
            if (!switchToFirst && destinationNr < destinations.Length - 1 && destinationNr >= 7)
            {
                switchToFirst = true;
                transform.SetAsFirstSibling();
            }

            // Same Reverse flag rule as in Start, checked every frame so the flag changes as the
            // minion passes waypoints 3 and 10.
            if (attackType == 0 && !myMinion && destinationNr >= 3 && destinationNr < 10 && animator.GetBool("Reverse"))
            {
                animator.SetBool("Reverse", false);
            }
            else if (attackType == 0 && !myMinion && destinationNr >= 10 && !animator.GetBool("Reverse"))
            {
                animator.SetBool("Reverse", true);
            }
            else if (attackType == 0 && myMinion && destinationNr >= 3 && destinationNr < 10 && !animator.GetBool("Reverse"))
            {
                animator.SetBool("Reverse", true);
            }
            else if (attackType == 0 && myMinion && destinationNr >= 10 && animator.GetBool("Reverse"))
            {
                animator.SetBool("Reverse", false);
            }
        }

        // Castle hit, done once, when the index has been pushed to Length.
        if (!damageAdded && destinationNr == destinations.Length)
        {
            damageAdded = true;

            // Upgraded type 18 deals double damage to the castle.
            if (upgradeCount > 0 && enemyTypeNum == 18)
            {
                damage *= 2;
            }

            if (myMinion)
            {
                GameInformation.information.enemCastleHealth -= damage;
            }
            else
            {
                GameInformation.information.castleHealth -= damage;
            }

            int intCastleType = 0;

            if (myMinion)
            {
                intCastleType = 1;
            }

            // In multiplayer a TakeDamage RPC carries the current health, and castle health is
            // synced together with this player's nickname. Offline, health is set to 0 so the
            // death branch runs next frame.
            if (GameInformation.information.multiPlayer)
            {
                phoView.RPC("TakeDamage", PhotonTargets.All, new object[] { health });

                CastleHealth.info.gameObject.GetComponent<PhotonView>().RPC("SyncCastleHealth", PhotonTargets.All, new object[] { GameInformation.information.castleHealth, GameInformation.information.enemCastleHealth, PhotonNetwork.player.NickName });
            }
            else
            {
                CastleHealth.info.ShowCastleDamage(damage, intCastleType);
                health = 0;
            }

            // XP is granted for castle hits by either side.
            PlayerLevel.information.ExperienceGained(experience);

            InfoPanel.info.CreateEnemProp(1, transform, 0.5f, true);

            float ranRexp = Random.Range(0, 100);
            if (ranRexp <= 1)
            {
                InfoPanel.info.CreateEnemProp(0, transform, 0, true);
                GameInformation.information.goldCoins += 1;
            }

            gameObject.tag = "Untagged";
            _slider.gameObject.SetActive(false);
        }

        if (spawnStartResize)
        {
            // Scale grows by 0.5 per second, so reaching sizex 1 from 0 takes 2 seconds. rotZ
            // keeps growing and is applied as a per-frame increment, so the spin speeds up.
            scaleX += Time.deltaTime * 0.5f;
            rotZ += Time.deltaTime * 12;
            transform.localScale = new Vector3(scaleX, scaleX, 1.0f);
            transform.GetChild(1).gameObject.transform.Rotate(0, 0, rotZ);

            if (scaleX >= sizex)
            {
                gameObject.tag = "Enemy";
                spawnStartResize = false;
                transform.localScale = new Vector3(sizex, sizex, 1.0f);
                // Resets the image rotation that the spin built up.
                transform.GetChild(1).gameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
            }
        }

        if (fireTime > 0)
        {
            // Example: FireEffect(0.5) sets a 2-second burn that costs 1 health in total.
            health -= Time.deltaTime * onfireDamage;
            fireTime -= Time.deltaTime;

            if (fireTime <= 0)
            {
                fireTime = 0;
                onfireDamage = 0;
            }

            if (health <= 0)
            {
                fireTime = 0;
                onfireDamage = 0;
                health = 0;
                // Calls TakeDamage(0) for the hit sound and, in multiplayer, the RPC. The death
                // branch at the top of Update does the rest next frame.
                TakeDamage(health);
            }
        }

    }

    public IEnumerator Destroying()
    {
        // Death perks for upgraded types 8, 9, 11 and 13. The 1-second wait before Destroy gives
        // the "Dead" trigger time to play.
        if(upgradeCount > 0 && enemyTypeNum == 8)
        {
            InfoPanel.info.CreateExplosion(transform.position, 0.5f, 0.5f);
        }
        else if (upgradeCount > 0 && enemyTypeNum == 9)
        {
            InfoPanel.info.CreateShrapnel(transform.position);
        }
        else if (upgradeCount > 0 && enemyTypeNum == 11)
        {
            InfoPanel.info.CreateStinkCloud(transform.position, 0.5f);
        }
        else if (upgradeCount > 0 && enemyTypeNum == 13)
        {
            InfoPanel.info.CreateExplosion(transform.position, 1, 1);
        }


        yield return new WaitForSeconds(1);

        Destroy(gameObject);
    }

    private IEnumerator CheckDead()
    {
        yield return new WaitForSeconds(5.0f);

        Destroy(gameObject);
    }

    /// <summary>
    /// Every 0.5 seconds, takes damage off the castle of the side this minion attacks and shows it.
    /// It loops until the coroutine is stopped or the object is destroyed.
    /// </summary>
    private IEnumerator BossDamage()
    {
        int damPos = 0;

        if (myMinion)
        {
            damPos = 1;
        }

        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            if (myMinion)
            {
                GameInformation.information.enemCastleHealth -= damage;
            }
            else
            {
                GameInformation.information.castleHealth -= damage;
            }

            CastleHealth.info.ShowCastleDamage(damage, damPos);
        }
    }


    /// <summary>
    /// Same formula as in Update, also stored in the field. With no target the result is exactly
    /// destinationNr.
    /// </summary>
    public float DistanceToCastle()
    {
        float distance = 0;

        if (target)
        {
            distance = destinationNr - (Vector3.Distance(target.position, transform.position) * 0.01f);
        }
        else
        {
            distance = destinationNr;
        }

        this.distance = distance;

        return distance;
    }

    public void PlayAudio(int soun)
    {
        // Sound 1 is the hit on audioS[0] and 2 is the death on audioS[1]. Other numbers only roll
        // the pitch.
        ranpitch = Random.Range(pitchMin, pitchMax);

        if (AvatarInformation.information.useTouchPressure && Input.touchCount > 0)
        {
            // Uses the first touch; with no touch on the screen the random pitch stays.
            ranpitch = Mathf.Clamp(pitchMax * (Input.GetTouch(0).pressure / Input.GetTouch(0).maximumPossiblePressure), pitchMin, pitchMax);
        }

        if (soun == 1)
        {
            audioS[0].pitch = ranpitch;
            audioS[0].Play();
        }
        else if (soun == 2)
        {
            audioS[1].pitch = ranpitch;
            audioS[1].Play();
        }
    }

    public void TakeDamage(float dam)
    {
        // An upgraded type 16 swallows whole calls, damage and sound included, until ignoreDamage
        // reaches 0.
        if(upgradeCount > 0 && enemyTypeNum == 16 && ignoreDamage > 0)
        {
            ignoreDamage--;
            return;
        }

        // In multiplayer health is not changed here. The RPC goes to all clients, including this
        // one.
        if (GameInformation.information.multiPlayer)
        {
            float damageTemp = dam;

            phoView.RPC("TakeDamage", PhotonTargets.All, new object[] { damageTemp });
        }
        else
        {
            health -= dam;
        }

        PlayAudio(1);

        // The hit visual appears only for positive damage, so burn-out calls with 0 show nothing.
        if (dam > 0)
        {
            InfoPanel.info.CreateEnemProp(5, myImage, 0, false);
        }

        // An upgraded type 5 gains 1 damage for each hit it takes.
        if(upgradeCount > 0 && enemyTypeNum == 5)
        {
            damage++;
        }
    }

    /// <summary>
    /// Multiplies current speed, so slowAmount 0 stops the minion until the recovery ramp in Update
    /// brings it back. effectNum picks visual 2 or 3, and any other value does nothing offline.
    /// </summary>
    public void SlowEffect(float slowAmount, int effectNum)
    {

        if (GameInformation.information.multiPlayer)
        {
            float tempSlow = slowAmount;
            int tempNum = effectNum;

            phoView.RPC("SlowEffect", PhotonTargets.All, new object[] { tempSlow, tempNum });
        }
        else
        {
            if (effectNum == 1)
            {
                speed *= slowAmount;

                InfoPanel.info.CreateEnemProp(2, myImage, 0, true);
            }
            else if (effectNum == 2)
            {
                speed *= slowAmount;

                InfoPanel.info.CreateEnemProp(3, myImage, 0, true);
            }
        }

    }

    /// <summary>
    /// Each call restarts a 2-second burn and replaces the earlier rate.
    /// </summary>
    public void FireEffect(float damage)
    {

        if (GameInformation.information.multiPlayer)
        {
            float dammage = damage;

            phoView.RPC("SetOnFire", PhotonTargets.All, new object[] { dammage });
        }
        else
        {
            onfireDamage = damage;
            fireTime = 2.0f;

            InfoPanel.info.CreateEnemProp(4, myImage, 0, true);
        }
    }

    /// <summary>
    /// These effect methods share one pattern: RPC in multiplayer, otherwise a direct InfoPanel
    /// spawn at this position.
    /// </summary>
    public void ExplosionEffect(float damage, float scale)
    {
        if (GameInformation.information.multiPlayer)
        {
            float dammage = damage;
            float actscale = scale;

            phoView.RPC("Explosion", PhotonTargets.All, new object[] { dammage, actscale });
        }
        else
        {
            InfoPanel.info.CreateExplosion(transform.position, damage, scale);
        }
    }

    public void StinkEffect(float damage)
    {
        if (GameInformation.information.multiPlayer)
        {
            float dammage = damage;

            phoView.RPC("StinkCloud", PhotonTargets.All, new object[] { dammage });

        }
        else
        {
            InfoPanel.info.CreateStinkCloud(transform.position, damage);
        }
    }

    public void JoinEnemyForces()
    {
        if (GameInformation.information.multiPlayer)
        {
            phoView.RPC("JoinEnemyForces", PhotonTargets.All, new object[0]);
        }
        else
        {
            // Swaps sides. The route is reversed so the minion heads for the other castle.
            myMinion = !myMinion;

            System.Array.Reverse(destinations);


            // Turns back toward the waypoint last passed: with 12 destinations, index 4 becomes 8.
            // An index of 0 has none behind it, so it becomes 11, the last element.
            destinationNr = Mathf.Clamp((destinationNr - destinations.Length) * -1, 0, destinations.Length - 1);

            target = destinations[destinationNr];
        }
    }

    /// <summary>
    /// Copies health, animator controller and sprite from the chosen prefab. Damage, speed and
    /// perks stay the same.
    /// </summary>
    public void InfectToRandom(int randomNum)
    {
        if (GameInformation.information.multiPlayer)
        {
            int ran = randomNum;

            phoView.RPC("InfectToRandom", PhotonTargets.All, new object[] { ran });
        }
        else
        {
            health = SpawnManager.info.minionPrefabs[randomNum].GetComponent<Enemy>().health;

            animator.runtimeAnimatorController = SpawnManager.info.minionPrefabs[randomNum].transform.GetChild(1).GetComponent<Animator>().runtimeAnimatorController;

            transform.GetChild(1).GetComponent<Image>().sprite = SpawnManager.info.minionPrefabs[randomNum].transform.GetChild(1).GetComponent<Image>().sprite;
        }
    }

    public void ShrapnelEffect()
    {
        if (GameInformation.information.multiPlayer)
        {
            phoView.RPC("ShrapnelEffect", PhotonTargets.All, new object[0]);
        }
        else
        {
            InfoPanel.info.CreateShrapnel(transform.position);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Fights are run only from the own minion's side, and in multiplayer only on the master
        // client, so each pair is settled in one place.
        if (health > 0 && col.GetComponent<Enemy>() && col.GetComponent<Enemy>().health > 0 && myMinion)
        {
            if (col.GetComponent<Enemy>().myMinion == myMinion || (GameInformation.information.multiPlayer && !PhotonNetwork.isMasterClient))
            {
                return;
            }

            //code if you have upgraded to cloner
            if (col.GetComponent<Enemy>().upgradeCount > 0 && col.GetComponent<Enemy>().enemyTypeNum == 3)
            {
                float tempVal = Random.Range(0, 100);

                if (tempVal < 5)
                {
                    JoinEnemyForces();
                    TakeDamage(health);
                    return;
                }
            }
            else if(upgradeCount > 0 && enemyTypeNum == 3)
            {
                // An upgraded type 3 converts the foe 50% of the time and skips the damage
                // exchange.
                float tempVal = Random.Range(0, 100);

                if (tempVal < 50)
                {
                    col.GetComponent<Enemy>().JoinEnemyForces();
                    return;
                }
            }
            else if (col.GetComponent<Enemy>().enemyTypeNum == 0 && col.GetComponent<Enemy>().upgradeCount > 0)
            {
                // Upgraded type 0 freezes its opponent (speed × 0) with visual 2, and type 15 does
                // the same with visual 3.
                SlowEffect(0, 1);
            }
            else if (enemyTypeNum == 0 && upgradeCount > 0)
            {
                col.GetComponent<Enemy>().SlowEffect(0, 1);
            }
            else if (col.GetComponent<Enemy>().enemyTypeNum == 15 && col.GetComponent<Enemy>().upgradeCount > 0)
            {
                SlowEffect(0, 2);
            }
            else if (enemyTypeNum == 15 && upgradeCount > 0)
            {
                col.GetComponent<Enemy>().SlowEffect(0, 2);
            }
            else if (col.GetComponent<Enemy>().enemyTypeNum == 17 && col.GetComponent<Enemy>().upgradeCount > 0)
            {
                // The float range stops just below Length, so flooring gives 0 to Length-1. With 5
                // prefabs that is 0–4.
                int ran = Mathf.FloorToInt(Random.Range(0, SpawnManager.info.minionPrefabs.Length - 0.01f));
                InfectToRandom(ran);
            }
            else if(enemyTypeNum == 17 && upgradeCount > 0)
            {
                int ran = Mathf.FloorToInt(Random.Range(0, SpawnManager.info.minionPrefabs.Length - 0.01f));
                col.GetComponent<Enemy>().InfectToRandom(ran);
            }
            else
            {
                // An upgraded type 4 takes no part in fights during the first half of its route.
                // With 12 waypoints that means indices 0–6.
                if (col.GetComponent<Enemy>().upgradeCount > 0 && col.GetComponent<Enemy>().enemyTypeNum == 4 && col.GetComponent<Enemy>().destinationNr <= col.GetComponent<Enemy>().destinations.Length * 0.5f)
                {
                    return;
                }
                else if (upgradeCount > 0 && enemyTypeNum == 4 && destinationNr <= destinations.Length * 0.5f)
                {
                    return;
                }
                else if (col.GetComponent<Enemy>().upgradeCount > 0 && col.GetComponent<Enemy>().enemyTypeNum == 12)
                {
                    // Upgraded type 12 sets its opponent burning at 0.5 per second.
                    FireEffect(0.5f);
                }
                else if (upgradeCount > 0 && enemyTypeNum == 12)
                {
                    col.GetComponent<Enemy>().FireEffect(0.5f);
                }
            }

            // Both minions deal their damage at the same time.
            col.GetComponent<Enemy>().TakeDamage(damage);
            TakeDamage(col.GetComponent<Enemy>().damage);
        }
    }

    /// <summary>
    /// Checks once per fixed step. While another minion is near, speedMax goes up by speedIncrease,
    /// and when it is alone it returns to startMaxSpeed. The equality check keeps the boost from
    /// compounding.
    /// </summary>
    IEnumerator MovingFaster()
    {
        while (true)
        {
            if(GameInformation.information.multiPlayer)
            {
                if(CheckFriendlies() && startMaxSpeed == speedMax)
                {
                    speedMax *= speedIncrease;
                }
                else if (!CheckFriendlies() && startMaxSpeed < speedMax)
                {
                    speedMax = startMaxSpeed;
                }
            }
            else if (CheckFriendlies() && startMaxSpeed == speedMax)
            {
                speedMax *= speedIncrease;
            }
            else if (!CheckFriendlies() && startMaxSpeed < speedMax)
            {
                speedMax = startMaxSpeed;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator ThrowSlime()
    {
        // First throw comes after 1 second. The integer range then gives waits of 1 or 2 seconds.
        float ranNum = 1;

        while (true)
        {
            yield return new WaitForSeconds(ranNum);

            ranNum = Random.Range(1, 3);

            // Spawns the slime 50 units below the minion, rotated 180 degrees, on this minion's
            // side.
            InfoPanel.info.ThrowSlime(new Vector3(transform.position.x, transform.position.y - 50, 0), new Vector3(0, 0, 180), myMinion);

        }
    }

    /// <summary>
    /// True if any other Enemy under the same parent is closer than 10% of screen width, for
    /// example 192 on a 1920-wide screen.
    /// </summary>
    bool CheckFriendlies()
    {

        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.parent.GetChild(i).GetComponent<Enemy>() && transform != transform.parent.GetChild(i) && Vector2.Distance(transform.position, transform.parent.GetChild(i).position) < Screen.width * 0.1f)
            {
                return true;
            }
        }
        return false;


    }

    void ActivateOnEnableAfterStart()
    {
        // In multiplayer only the owning client runs the perk coroutines, so their effects are not
        // doubled across clients.
        if (GameInformation.information.multiPlayer)
        {
            if (upgradeCount > 0 && enemyTypeNum == 6 && phoView.isMine || upgradeCount > 0 && enemyTypeNum == 10 && phoView.isMine)
            {
                if (FriendsAroundR == null)
                {
                    FriendsAroundR = StartCoroutine(MovingFaster());
                }
            }

            if (upgradeCount > 0 && enemyTypeNum == 14 && phoView.isMine)
            {
                if (ThrowSlimeR == null)
                {
                    ThrowSlimeR = StartCoroutine(ThrowSlime());
                }
            }
        }
        else
        {
            if (upgradeCount > 0 && enemyTypeNum == 6 || upgradeCount > 0 && enemyTypeNum == 10)
            {
                if (FriendsAroundR == null)
                {
                    FriendsAroundR = StartCoroutine(MovingFaster());
                }
            }

            if (upgradeCount > 0 && enemyTypeNum == 14)
            {
                if (ThrowSlimeR == null)
                {
                    ThrowSlimeR = StartCoroutine(ThrowSlime());
                }
            }
        }
    }

    private void OnEnable()
    {
        // Restarts perk coroutines after the object is re-enabled, since disabling stops them and
        // leaves their handles behind. Before Start this is skipped because the upgrade data is not
        // final yet.
        if(startIsDone)
        {
            FriendsAroundR = ThrowSlimeR = null;
            ActivateOnEnableAfterStart();
        }
    }
}
