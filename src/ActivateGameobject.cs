/*
 * Offers actions meant to be called from the UI: switching one assigned object on or off, hiding
 * this script's own object after a short delay, and writing resource amounts and the hard-mode
 * flag into the shared GameInformation.information state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActivateGameobject : MonoBehaviour
{
    public GameObject object1;

    public void OpenCloseObject()
    {
        // Reads the object's own activeSelf flag, so each call flips whatever state it is in now.
        if (object1.activeSelf)
        {
            object1.SetActive(false);
        }
        else
        {
            object1.SetActive(true);
        }
    }

    public void HealingCastle()
    {
        // The coroutine is started by its name as a string, so renaming HealCastle stops this call
        // from working without any compile error.
        StartCoroutine("HealCastle");
    }

    public void Cheat()
    {
        GameInformation.information.pick = 1000000000000000;
        GameInformation.information.wood = 1000000000000000;
        GameInformation.information.water = 1000000000000000;
        GameInformation.information.stone = 1000000000000000;
        GameInformation.information.iron = 1000000000000000;
        GameInformation.information.gold = 1000000000000000;
        GameInformation.information.diamond = 1000000000000000;
    }

    IEnumerator HealCastle()
    {
        yield return new WaitForSeconds(0.1f);
        gameObject.SetActive(false);
    }

    public void ActivateHardcoreMode()
    {
        GameInformation.information.HardmodeUnlocked = 1;
    }

}
