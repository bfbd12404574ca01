using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Tap input handler: on a finger lift it draws a tap marker, damages the first enemy under the
/// touch point and fires the crossbow at that point (when armed). Exposes itself through the static
/// info field.
/// </summary>
public class TapToShootMy : MonoBehaviour {
    public static TapToShootMy info;
    [Header("TapMarker")]
    public float tapMarkerScaleMax = 0.5f;
    public float tapMarkerScaleMin = 0.1f;
    public float tapMarkerAlphaMax = 0.5f;
    public float tapMarkerAlphaMin = 0.1f;
    public float fireRate;

    float nextFire;
    float scale, alpha, zRot;
    float audioPitch = 1f;

    void Awake() {
        info = this;
    }

    void Update() {
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            // Only the first touch is read, and it fires on release, so holding a finger down does
            // nothing until it lifts.
            if (touch.phase == TouchPhase.Ended) {
                ShootSomething(touch.position);
            }
        }
    }
    void ShootSomething(Vector3 pos) {
        // Rate limit: taps arriving before nextFire are dropped. With fireRate 0.2, a tap at 3.0s
        // blocks taps until 3.2s.
        if (Time.time < nextFire) {
            return;
        }
        nextFire = Time.time + fireRate;
        GetRaycastResults(pos);
        ShootButton.info.Shoot(null, pos);
    }
    public void GetRaycastResults(Vector3 pos) {
        // Generate a set of random non extreme variables
        scale = Random.Range(tapMarkerScaleMin, tapMarkerScaleMax); // Make somewhat random appearent size
        alpha = Random.Range(tapMarkerAlphaMin, tapMarkerAlphaMax); // Make somewhat random transparency
        zRot  = Random.Range(10, 350);  // Make somewhat random rotation

        // Pressure mode overrides the random scale and the pitch. Half pressure gives pitch 0.75,
        // which is clamped up to 0.8.
        if (AvatarInformation.information.useTouchPressure) {
            // This reads touch 0 again, so it assumes a touch is still present. Update guarantees
            // that, but a caller outside Update may not.
            Touch touch = Input.GetTouch(0);
            float pressure = touch.pressure / touch.maximumPossiblePressure;
            audioPitch = Mathf.Clamp(1.5f * pressure, 0.8f, 1.5f);
            scale = Mathf.Clamp(tapMarkerScaleMax * pressure, tapMarkerScaleMin, tapMarkerScaleMax);

        }
        InfoPanel.info.TapMarker(pos, scale, alpha, zRot, audioPitch);
        Debug.Log("Raycasting Enemy");
        // Get a reference to the GraphicRaycaster component attached on the same GameObject as this script
        GraphicRaycaster m_GraphicRaycaster = GetComponent<GraphicRaycaster> ();
        // Create a new PointerEventData
        PointerEventData m_PointerEventData = new PointerEventData(null);
        // Cache the position of this click
        m_PointerEventData.position = pos;
        // Create a temporary List for holding the RaycastResults from the PointerEventData
        List<RaycastResult> results = new List<RaycastResult>();


        // Raycast using the GraphicRaycaster to find any UI
        m_GraphicRaycaster.Raycast (m_PointerEventData, results);


        if (results.Count > 0) {
            for (int i = 0; i < results.Count; i++) {
                // The raycast hits the UI child, so the Enemy component is looked up on its
                // parent.
                if (results[i].gameObject.transform.parent) {
                    if (results[i].gameObject.transform.parent.GetComponent<Enemy>()) {
                        // The player's own minions are skipped. Only the first enemy hit takes
                        // damage, then the method returns.
                        if (results[i].gameObject.transform.parent.GetComponent<Enemy>().myMinion == false) {
                            results[i].gameObject.transform.parent.GetComponent<Enemy>().TakeDamage(
                                SwordManagerMy.info.swordDamage); 
                            
                            results[i].gameObject.transform.parent.GetComponent<Enemy>().PlayAudio(1);
                            return;
                        }
                    }
                }
            }
        }
    }
}
