using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// One per page: shows short messages and creates the effects the other scripts ask for (props on
/// units, explosions, slime, tap markers, stars, gold texts) from its prefabs, and gives the
/// start-page prize. Effects with no owner of their own are kept under this object.
/// </summary>
public class InfoPanel : MonoBehaviour
{
    public static InfoPanel info;

    [Header("Message")]
    public Text infoTxt;
    private Coroutine hidingInfo;

    [Header("Effects")]
    // Props by kind: 0 gold coin, 1 XP, 2 glue, 3 ice, 4 fire, 5 hit.
    public GameObject[] enemProps;
    public ExplosionMy explosionPrefab;
    public ExplosionMy stinkCloudPrefab;
    public ExplosionMy shrapnelPrefab;
    public Bullet slimePrefab;
    public TapMarkerMy tapMarkerPrefab;
    public GameObject upgradedStarPrefab;
    public GameObject starPrefab;
    const float starSpeed = 300f;

    [Header("Gold")]
    public ResourceYielded goldCostPrefab;
    public Transform goldCostPos;

    [Header("Start page prize")]
    public AvatarButton avatarButton;
    public int goldPrize = 100;
    public int xpPrize = 250;
    // Names by AvatarInformation.powerUps index: 0 double tap, 1 tower charge.
    static readonly string[] powerUpNames = { "Double Tap", "Tower Charge" };

    void Awake()
    {
        info = this;
    }

    public void ShowInfo(string text, float seconds)
    {
        infoTxt.text = text;
        infoTxt.gameObject.SetActive(true);
        // A new message restarts the timer, so it stays for its own full time.
        if (hidingInfo != null)
        {
            StopCoroutine(hidingInfo);
        }
        hidingInfo = StartCoroutine(HideInfo(seconds));
    }

    IEnumerator HideInfo(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        infoTxt.gameObject.SetActive(false);
        hidingInfo = null;
    }

    public void OpenPanels(GameObject panel)
    {
        panel.SetActive(true);
    }

    public void ClosePanels(GameObject panel)
    {
        panel.SetActive(false);
    }

    /// <summary>
    /// Puts a prop of the given kind on a unit or spot; it follows it and goes after a second.
    /// A scale of 0 keeps the prefab's size. sound plays the prop's own sound (left off for the
    /// hit, whose unit already sounds, and for the opponent's coins).
    /// </summary>
    public void CreateEnemProp(int kind, Transform at, float scale, bool sound)
    {
        GameObject prop = Instantiate(enemProps[kind], at.position, Quaternion.identity);
        prop.transform.SetParent(at);
        prop.transform.localScale = scale > 0 ? Vector3.one * scale : Vector3.one;
        if (sound)
        {
            prop.GetComponent<AudioSource>().Play();
        }
        Destroy(prop, 1f);
    }

    /// <summary>
    /// Floating gold text by the gold counter: "+ 70" for gold received, "- 50" for gold spent.
    /// </summary>
    public void ShowGoldCost(int amount, bool gained)
    {
        ResourceYielded floater = Instantiate(goldCostPrefab, goldCostPos.position, Quaternion.identity);
        floater.transform.SetParent(goldCostPos);
        floater.transform.localScale = Vector3.one;
        floater.GetComponent<Text>().text = (gained ? "+ " : "- ") + amount;
    }

    /// <summary>
    /// The start-page prize: 0 gold coins, 1 one random power-up, 2 experience for the avatar.
    /// </summary>
    public void GivePrize(int prize)
    {
        if (prize == 0)
        {
            GameInformation.information.goldCoins += goldPrize;
            // Won away from the game page, whose saves would not keep it.
            GameInformation.information.Save();
            ShowInfo("Prize : + " + goldPrize + " Gold Coins", 3f);
        }
        else if (prize == 1)
        {
            int power = Random.Range(0, AvatarInformation.information.powerUps.Length);
            AvatarInformation.information.powerUps[power]++;
            ShowInfo("Prize : + 1 " + powerUpNames[power], 3f);
        }
        else
        {
            avatarButton.ExperienceGained(xpPrize);
            ShowInfo("Prize : + " + xpPrize + " XP", 3f);
        }
    }

    public void CreateExplosion(Vector3 pos, float damage, float scale)
    {
        CreateBlast(explosionPrefab, pos, scale).explosionDamage = damage;
    }

    public void CreateStinkCloud(Vector3 pos, float damage)
    {
        CreateBlast(stinkCloudPrefab, pos, 1f).explosionDamage = damage;
    }

    // Shrapnel hurts with its prefab's own explosionDamage.
    public void CreateShrapnel(Vector3 pos)
    {
        CreateBlast(shrapnelPrefab, pos, 1f);
    }

    ExplosionMy CreateBlast(ExplosionMy prefab, Vector3 pos, float scale)
    {
        ExplosionMy blast = Instantiate(prefab, pos, Quaternion.identity);
        blast.transform.SetParent(transform);
        blast.transform.localScale = Vector3.one * scale;
        return blast;
    }

    /// <summary>
    /// Throws a slime bullet with the given rotation; it hits only units of the other side than
    /// the thrower (mine is the thrower's myMinion).
    /// </summary>
    public void ThrowSlime(Vector3 pos, Vector3 euler, bool mine)
    {
        Bullet slime = Instantiate(slimePrefab, pos, Quaternion.Euler(euler));
        slime.transform.SetParent(transform);
        slime.transform.localScale = Vector3.one;
        slime.playerBullet = mine;
    }

    public void TapMarker(Vector3 pos, float scale, float alpha, float zRot, float pitch)
    {
        TapMarkerMy marker = Instantiate(tapMarkerPrefab, pos, Quaternion.Euler(0, 0, zRot));
        marker.transform.SetParent(transform);
        // Set before its Start, which derives the marker's lifetime from the scale.
        marker.transform.localScale = Vector3.one * scale;
        Image image = marker.GetComponent<Image>();
        Color color = image.color;
        color.a = alpha;
        image.color = color;
        AudioSource audio = marker.GetComponent<AudioSource>();
        audio.pitch = pitch;
        audio.Play();
    }

    // Marks an upgraded unit; the star stays on it.
    public void CreateUpgradedStar(Transform at)
    {
        GameObject star = Instantiate(upgradedStarPrefab, at.position, Quaternion.identity);
        star.transform.SetParent(at);
        star.transform.localScale = Vector3.one;
    }

    public void ThrowStars(Vector3 pos, int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject star = Instantiate(starPrefab, pos, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
            star.transform.SetParent(transform);
            star.transform.localScale = Vector3.one;
            // Each star flies up and sideways, then falls back under its own gravity.
            Vector3 velocity = new Vector3(Random.Range(-1f, 1f), Random.Range(0.5f, 1.5f), 0) * starSpeed;
            StartCoroutine(Fly(star.transform, velocity));
            Destroy(star, 1f);
        }
    }

    IEnumerator Fly(Transform star, Vector3 velocity)
    {
        while (star)
        {
            star.position += velocity * Time.deltaTime;
            velocity.y -= starSpeed * 2f * Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Hides and shows the image the given number of times. The toggles come in pairs, so the
    /// image ends as it started even when blinks overlap.
    /// </summary>
    public void BlinkImage(Image image, int times)
    {
        StartCoroutine(Blink(image, times));
    }

    IEnumerator Blink(Image image, int times)
    {
        for (int i = 0; i < times * 2; i++)
        {
            image.enabled = !image.enabled;
            yield return new WaitForSeconds(0.15f);
        }
    }
}
