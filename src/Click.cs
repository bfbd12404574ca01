/*
 * Handles a mining click. Each call to Clicked adds picksperclick to the shared pick total in
 * GameInformation, grants one experience point and passes the same amount to GetFloatingRes.
 * GetFloatingRes rolls a number to decide whether a rarer resource also drops, checking diamond,
 * gold, iron and stone in that order, each gated by pickaxeTier, so at most one resource is
 * awarded per call. A drop spawns a floating prefab locally or, in multiplayer, through an RPC to
 * every client. FixedUpdate reformats the shared amounts into strings and switches the mine light
 * off once its timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Click : MonoBehaviour
{
    public Text goldDisplay;
    public Text ppc;
    public Text pickDisplay;
    public Text stoneDisplay;
    public Text ironDisplay;
    public Text diamondDisplay;
    public int picksperclick = 1;
    public int ironpickaxe;
    public int goldenpickaxe;
    public int stonepickaxe;
    public float pick;
    public float gold;
    public float stone;
    public float iron;
    public float diamond;
    public GameObject[] throwRes;
    public GameObject mineLight;
    /// <summary>
    /// Counts down in FixedUpdate only while mineLightOn is true; Clicked resets it to 0.5 on every
    /// click, so rapid clicking keeps the light on until half a second after the last click.
    /// </summary>
    private float mineLightTimer = 0.5f;
    private bool mineLightOn;

    private AudioSource[] audioS;
    private float audPitch;

    void Awake()
    {
        audioS = GetComponents<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        // Copies the shared values into local fields once; later code reads and writes
        // GameInformation directly and never updates these local copies.
        gold = GameInformation.information.gold;
        picksperclick = GameInformation.information.picksperclick;
        ppc.text = GameInformation.information.ppc;
        pick = GameInformation.information.pick;
        diamond = GameInformation.information.diamond;
        iron = GameInformation.information.iron;
        stone = GameInformation.information.stone;
    }

    void FixedUpdate()
    {
        GameInformation.information.diamondAmount = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.diamond, false,false);
        GameInformation.information.ironAmount = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.iron, false, false);
        GameInformation.information.stoneAmount = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.stone, false, false);
        GameInformation.information.goldAmount = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.gold, false, false);
        GameInformation.information.pickAmount = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.pick, false, false);
        GameInformation.information.ppc = CurrencyConverter.Instance.GetCurrencyIntoString(GameInformation.information.picksperclick, false, true);
        ppc.text = GameInformation.information.ppc;
        if (mineLightOn)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the light stays on
            // for about 0.5 seconds of game time.
            mineLightTimer -= Time.deltaTime;
            if (mineLightTimer <= 0)
            {
                mineLight.SetActive(false);
                mineLightOn = false;
            }
        }
    }

    public void Clicked()
    { 
        // Stored in a field so GetFloatingRes can reuse it; when GetFloatingRes is called from
        // elsewhere, it plays sounds at the pitch from the most recent click.
        audPitch = Random.Range(0.8f, 1.2f);
        PlayerLevel.information.ExperienceGained(1);
        GameInformation.information.pick += GameInformation.information.picksperclick;
        GetFloatingRes(GameInformation.information.picksperclick, true);
        if (mineLight.activeSelf)
        {
            mineLightTimer = 0.5f;
        }
        else
        {
            mineLight.SetActive(true);
            mineLightTimer = 0.5f;
            mineLightOn = true;
        }
        ScoreManagerMy.info.resourcesTapped++;
    }
    public void GetFloatingRes(float getPicks, bool audi)
    {
        float maxRoll = 1000;
        // Both arguments are floats here, so the roll is a float from 1 to 1000 inclusive.
        float rand = Random.Range(1, maxRoll);
        // A roll above 200 plays the plain mining sound, roughly four calls in five, and only when
        // audi is true.
        if (rand > 200 && audi)
        {
            audioS[0].pitch = audPitch;
            audioS[0].Play();
        }
        // The drop chance is maxRoll divided by the resource value. For example, a value of 100
        // gives a threshold of 10, so about 1% of rolls drop a diamond. The amount is getPicks
        // divided by that value, clamped to at least 1 and rounded, so 320 picks give 3 diamonds.
        // Lower tiers are only tried when this check fails.
        if (GameInformation.information.pickaxeTier >= 4 && rand <= maxRoll / GameInformation.information.resourceValues[6])
        {
            GameInformation.information.diamond += Mathf.RoundToInt(Mathf.Clamp(getPicks/GameInformation.information.resourceValues[6],1,int.MaxValue));
            PlayerLevel.information.ExperienceGained(GameInformation.information.resourceValues[6]);
            if (GameInformation.information.multiPlayer)
            {
                // Sends the local nickname and prefab index to all clients, including this one, so
                // the spawn happens in FloatResToEverybody rather than here.
                GetComponent<PhotonView>().RPC("FloatResToEverybody", PhotonTargets.All, PhotonNetwork.player.NickName, 4);
            }
            else
            {
                CreateFloatingRes(4, transform, 1);
            }
            if (audi)
            {
                audioS[1].pitch = audPitch;
                audioS[1].Play();
            }
        }
        else if (GameInformation.information.pickaxeTier >= 3 && rand <= maxRoll / GameInformation.information.resourceValues[5])
        {
            GameInformation.information.gold += Mathf.RoundToInt(Mathf.Clamp(getPicks / GameInformation.information.resourceValues[5], 1, int.MaxValue));
            PlayerLevel.information.ExperienceGained(GameInformation.information.resourceValues[5]);
            if (GameInformation.information.multiPlayer)
            {
                GetComponent<PhotonView>().RPC("FloatResToEverybody", PhotonTargets.All, PhotonNetwork.player.NickName, 3);
            }
            else
            {
                CreateFloatingRes(3, transform, 1);
            }
            if (audi)
            {
                audioS[1].pitch = audPitch;
                audioS[1].Play();
            }
        }
        else if (GameInformation.information.pickaxeTier >= 2 && rand <= maxRoll / GameInformation.information.resourceValues[4])
        {
            GameInformation.information.iron += Mathf.RoundToInt(Mathf.Clamp(getPicks / GameInformation.information.resourceValues[4], 1, int.MaxValue));
            PlayerLevel.information.ExperienceGained(GameInformation.information.resourceValues[4]);
            if (GameInformation.information.multiPlayer)
            {
                GetComponent<PhotonView>().RPC("FloatResToEverybody", PhotonTargets.All, PhotonNetwork.player.NickName, 2);
            }
            else
            {
                CreateFloatingRes(2, transform, 1);
            }
            if (audi)
            {
                audioS[1].pitch = audPitch;
                audioS[1].Play();
            }
        }
        else if (GameInformation.information.pickaxeTier >= 1 && rand <= maxRoll / GameInformation.information.resourceValues[3])
        {
            GameInformation.information.stone += Mathf.RoundToInt(Mathf.Clamp(getPicks / GameInformation.information.resourceValues[3], 1, int.MaxValue));
            PlayerLevel.information.ExperienceGained(GameInformation.information.resourceValues[3]);
            if (GameInformation.information.multiPlayer)
            {
                GetComponent<PhotonView>().RPC("FloatResToEverybody", PhotonTargets.All, PhotonNetwork.player.NickName, 1);
            }
            else
            {
                CreateFloatingRes(1, transform, 1);
            }
            if (audi)
            {
                audioS[1].pitch = audPitch;
                audioS[1].Play();
            }
        }

        else
        {
            // When nothing rare drops, prefab 0 is spawned only on this client, with no RPC.
            CreateFloatingRes(0, transform, 1);
        }
    }

    private void CreateFloatingRes(int res, Transform par, float scal)
    {
        // Spawns the prefab 10 units right of and 25 units above the parent, then parents it so it
        // follows that transform.
        GameObject floatingRes = Instantiate(throwRes[res], new Vector3(par.position.x + 10, par.position.y + 25, par.position.z), par.rotation);
        floatingRes.transform.SetParent(par);
        floatingRes.transform.localScale = new Vector3(scal, scal, scal);
    }

    [PunRPC]
    void FloatResToEverybody(string nam, int res)
    {
        // The client whose nickname matches spawns the resource on its own object at full scale.
        // Every other client shows it at 0.2 scale under CastleHealth.info.takeDamages[1].
        if (nam == PhotonNetwork.player.NickName)
        {
            CreateFloatingRes(res, transform, 1);
        }
        else
        {
            CreateFloatingRes(res, CastleHealth.info.takeDamages[1], 0.2f);
        }
    }
}
