/*
 * Runs the start-menu prize cycle. After a server time is fetched through VersionCheckMY, it shows
 * a countdown to a stored prize time. When the countdown reaches zero it spawns a random enemy
 * under enemHolder, and calls to DamageEnemy wear that enemy down. Defeating it resets the prize
 * time, grants a random prize through InfoPanel and starts the cycle again. StartStartWait and the
 * time fetch talk through the public gotTime flag, which the fetch sets after it writes
 * prizeTimeNow and prizeTimeGet on AvatarInformation.information.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartMenuPrizeManager : MonoBehaviour
{
    public VersionCheckMY versionCheck;
    public AvatarButton avatarButton;
    public Transform enemHolder;
    public GameObject enemPlaceHolder;
    public GameObject[] enemyPrefabs;
    public GameObject floaterPrefab;
    public Text timerTxt;
    public Text tapNowTxt;
    /// <summary>
    /// Length of one prize wait. The time fetch adds it to prizeTimeNow, and here it caps how far
    /// prizeTimeGet may sit ahead of now.
    /// </summary>
    public int prizeInterval = 20;
    public Transform[] powerUps;
    /// <summary>
    /// Cached Enemy of the first child of enemHolder, filled lazily by DamageEnemy and cleared when
    /// that enemy dies.
    /// </summary>
    private Enemy enem;
    /// <summary>
    /// Set to true by VersionCheckMY when a time fetch finishes or gives up; StartStartWait polls
    /// it and then clears it.
    /// </summary>
    public bool gotTime = false;

    // Use this for initialization
    void Start()
    {
        GameInformation.information.gameMode = 0;
        enemPlaceHolder.SetActive(false);
        timerTxt.gameObject.SetActive(false);
        tapNowTxt.gameObject.SetActive(false);
        StartCoroutine(StartStartWait());
    }

    /// <summary>
    /// Starts or restarts the cycle: hides the UI, waits one second, starts the time fetch with the
    /// VersionCheckMY object's coroutine, then polls each frame until gotTime is set.
    /// </summary>
    IEnumerator StartStartWait()
    {
        enemPlaceHolder.SetActive(false);
        timerTxt.gameObject.SetActive(false);
        tapNowTxt.gameObject.SetActive(false);
        gotTime = false;
        yield return new WaitForSeconds(1);
        StartCoroutine(versionCheck.GetNistTime(prizeInterval));
        while (!gotTime)
        {
            yield return null;
        }
        gotTime = false;
        // A value of -1 or lower is what the fetch writes when it fails. It is reset to 0 and this
        // run of the cycle stops without a countdown.
        if(AvatarInformation.information.prizeTimeGet <= -1)
        {
            AvatarInformation.information.prizeTimeGet = 0;
            yield break;
        }
        // Clamps a target that lies too far ahead: with prizeTimeNow 1000 and prizeInterval 20, a
        // stored 5000 becomes 1020.
        if (AvatarInformation.information.prizeTimeGet > AvatarInformation.information.prizeTimeNow + prizeInterval)
        {
            AvatarInformation.information.prizeTimeGet = AvatarInformation.information.prizeTimeNow + prizeInterval;
        }
        StartSetup();
    }

    void StartSetup()
    {
        Debug.Log("Prizemanager StartSetup");
        StartCoroutine(StartWait());
    }

    /// <summary>
    /// Checks once per physics step and starts the countdown only when enemHolder has no children,
    /// so a prize enemy still present, even one that is dying, holds it back.
    /// </summary>
    IEnumerator StartWait()
    {
        while(true)
        {
            if(enemHolder.childCount == 0)
            {
                StartCheckingTime();
                yield break;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    void StartCheckingTime()
    {
        timerTxt.gameObject.SetActive(true);
        // Remaining time is clamped at 0 so an overdue prize shows 00.00; a remainder of 125 gives
        // minutes 2 and seconds 5, shown as 02.05.
        float timer = AvatarInformation.information.prizeTimeGet - AvatarInformation.information.prizeTimeNow;
        if (timer < 0)
        {
            timer = 0;
        }
        float minutes = ((Mathf.FloorToInt(timer / 60)));
        float seconds = (Mathf.RoundToInt(timer % 60));
        timerTxt.text = minutes.ToString("00") + "." + seconds.ToString("00");
        enemPlaceHolder.SetActive(true);
        timerTxt.gameObject.SetActive(true);
        tapNowTxt.gameObject.SetActive(false);
        StartCoroutine(CheckTime());
    }

    IEnumerator CheckTime()
    {
        Debug.Log("Prizemanager Start CheckingTime");
        while(true)
        {
            // prizeTimeNow is advanced locally by one per loop, once a second, instead of being
            // fetched again. The first step runs at once, so the display drops by one right after
            // StartCheckingTime drew it.
            AvatarInformation.information.prizeTimeNow += 1;
            float timer = AvatarInformation.information.prizeTimeGet - AvatarInformation.information.prizeTimeNow;
            float minutes = Mathf.Floor(timer / 60);
            float seconds = Mathf.RoundToInt(timer % 60);
            timerTxt.text = minutes.ToString("00") + "." + seconds.ToString("00");
            // At zero or below the countdown ends: the placeholder and timer hide, a prize enemy
            // appears and the tap prompt shows. Only a kill in DamageEnemy restarts the cycle.
            if (timer <= 0)
            {
                enemPlaceHolder.SetActive(false);
                CreateEnemy();
                timerTxt.gameObject.SetActive(false);
                tapNowTxt.gameObject.SetActive(true);
                yield break;
            }
            yield return new WaitForSeconds(1);
        }
    }

    void CreateEnemy()
    {
        // A float range whose top is just under Length, floored, gives an index from 0 to
        // Length-1; with 3 prefabs, 0 to 2.99 floors to 0, 1 or 2.
        int enemy = Mathf.FloorToInt(Random.Range(0, enemyPrefabs.Length - 0.01f));
        GameObject prizeEnemy = Instantiate(enemyPrefabs[enemy], Vector3.zero, Quaternion.identity);
        // worldPositionStays false puts the enemy in enemHolder's local space, and its scale is
        // then reset to 1.
        prizeEnemy.transform.SetParent(enemHolder, false);
        prizeEnemy.transform.localScale = new Vector3(1, 1, 1);
        // The slider maximum is the spawn health, which DamageEnemy later uses for the half-health
        // colour check.
        prizeEnemy.GetComponent<Enemy>()._slider.maxValue = prizeEnemy.GetComponent<Enemy>().health;
        InfoPanel.info.CreateEnemProp(5, prizeEnemy.GetComponent<Enemy>().myImage, 0, false);
        prizeEnemy.GetComponent<Enemy>()._healthText.text = prizeEnemy.GetComponent<Enemy>().health.ToString("F1");
        prizeEnemy.GetComponent<Enemy>().PlayAudio(1);
    }

    /// <summary>
    /// Each call takes 0.1 health from the first enemy under enemHolder and updates its slider and
    /// text. It does nothing when no living Enemy is there.
    /// </summary>
    public void DamageEnemy()
    {
        if (enemHolder.childCount > 0 && enemHolder.GetComponentInChildren<Enemy>() && enemHolder.GetComponentInChildren<Enemy>().health > 0)
        {
            if (!enem)
            {
                enem = enemHolder.GetChild(0).GetComponent<Enemy>();
            }
            enem.health -= 0.1f;
            InfoPanel.info.CreateEnemProp(5, enem.myImage, 0, false);
            enem._slider.value = enemHolder.GetComponentInChildren<Enemy>().health;
            enem._healthText.text = enem.health.ToString("F2");
            // The text turns red once health falls below half the slider maximum, e.g. below 2.5
            // for a maximum of 5.
            if (enem.health < enem._slider.maxValue * 0.5f)
            {
                enem._healthText.color = Color.red;
            }
            enem.PlayAudio(1);
            // On death the enemy is flagged, its Destroying coroutine runs on this object and the
            // death animation is triggered. Health is clamped to 0 so the display never goes
            // negative.
            if (enem.health <= 0)
            {//dead
                enem.enabled = true;
                enem.notDead = true;
                StartCoroutine(enem.Destroying());
                enem.animator.SetTrigger("Dead");
                enem.PlayAudio(2);
                enem.health = 0;
                enem._slider.value = enemHolder.GetComponentInChildren<Enemy>().health;
                enem._healthText.text = enem.health.ToString("F1");
                if (enem.health < enem._slider.maxValue * 0.5f)
                {
                    enem._healthText.color = Color.red;
                }
                // Clearing the cache makes the next enemy be looked up again. Resetting
                // prizeTimeGet to 0 makes the next time fetch set a new target of now plus the
                // interval.
                enem = null;
                AvatarInformation.information.prizeTimeGet = 0;

                //random the prize
                int prize = Random.Range(0, 10);
                if (prize <= 5)
                {
                    InfoPanel.info.GivePrize(0);//gold
                }
                else if (prize <= 8)
                {
                    InfoPanel.info.GivePrize(1);//power
                }
                else if (prize > 8)
                {
                    InfoPanel.info.GivePrize(2);//avatar
                }
                // The cycle restarts here; StartWait holds the next countdown until the dying
                // enemy leaves enemHolder.
                StartCoroutine(StartStartWait());
                Debug.Log("Defeated Enemy");
            }
        }
    }


}
