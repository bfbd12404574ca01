/*
 * Works out the tap sword level from the upgrade tools under toolHolder. Each UpgradeManager child
 * at max count that is directly followed by an UpgradeManagerWood child at max count adds one
 * level. The matching sword child is then shown and damage is set to 0.05 per level. CheckSword
 * runs once, 0.3 s after Start, and is public so it can run again.
 */
using UnityEngine;
using System.Collections;

public class SwordManagerMy : MonoBehaviour {
	public static SwordManagerMy info;
	public int swordLevel;
	GameObject curSword;
    public Transform toolHolder;

    // Damage the Tap Sword Does
    public float swordDamage;




	void Awake () {
        info = this;
	}

    void Start() {
        StartCoroutine(StartWait());
    }

    public void CheckSword() {
        swordLevel = 0;
        for (int i = 0; i < toolHolder.childCount; i++) {
            if (
                toolHolder.GetChild(i).GetComponent<UpgradeManager>() && 
                toolHolder.GetChild(i).GetComponent<UpgradeManager>().count == toolHolder.GetChild(i).GetComponent<UpgradeManager>().maxCount
                ) {

                if (toolHolder.GetChild(i+1).GetComponent<UpgradeManagerWood>() && 
                    toolHolder.GetChild(i+1).GetComponent<UpgradeManagerWood>().count == 
                    toolHolder.GetChild(i+1).GetComponent<UpgradeManagerWood>().maxCount) 
                    swordLevel ++;

            }
        }
        if (swordLevel > 0) {
            // Child 0 is never toggled; children 1 onward are sword visuals, and the one at
            // swordLevel is activated. At level 0 the visuals are left unchanged.
            for (int i = 1; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            transform.GetChild(swordLevel).gameObject.SetActive(true);        
        }

        // Example: level 3 gives 0.15, the damage TapToShootMy applies per tap.
        swordDamage = swordLevel * 0.05f;
    }

    IEnumerator StartWait() {
        yield return new WaitForSeconds(0.3f);

        CheckSword();
    }



}
