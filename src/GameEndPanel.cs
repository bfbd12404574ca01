using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win or the lose panel at the end of a game: it opens showing as many stars as were earned,
/// and CastleHealth writes the experience gained into xpAmountTxt.
/// </summary>
public class GameEndPanel : MonoBehaviour
{
    public Text xpAmountTxt;
    public GameObject[] stars;

    public void WinPanel(int starCount)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < starCount);
        }
    }
}
