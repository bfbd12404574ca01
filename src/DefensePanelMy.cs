/*
 * Shows one category at a time: ChooseCategory hides every entry in categorys, then activates
 * index cat.
 */
using UnityEngine.UI;
using UnityEngine;

public class DefensePanelMy : MonoBehaviour {

    public GameObject[] categorys;

    public void ChooseCategory(int cat) {
        for (int i = categorys.Length-1; i >= 0; i--) {
            categorys[i].SetActive(false);
        }
        categorys[cat].SetActive(true);
    }
}
