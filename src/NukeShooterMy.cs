/*
 * Fires nukes on a timer, but only from the shooter whose MyTurret is set. Each shot creates a
 * local nuke and, in multiplayer, asks the enemy shooter on other clients to spawn a matching one
 * through CreateEnemyNuke. Nukes start at the nested first child of targets[0] and home on
 * targets[1].
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NukeShooterMy : Photon.MonoBehaviour {

    public float fireRate = 10f;
	public GameObject bulletPrefab;
    public bool MyTurret = true;

    PhotonView phoView;
    float shootTime;
    public Transform[] targets;

    public NukeShooterMy enemNuke;

    // Use this for initialization
	void Awake () {
        phoView = GetComponent<PhotonView>();
	}
	
    void FixedUpdate() {
        if (MyTurret) {
            Shoot();
        }
    }

    void Shoot() {
        if (Time.time > shootTime) {
            // fireRate is in seconds. shootTime starts at 0, so the first nuke launches on the
            // first FixedUpdate.
            shootTime = Time.time + fireRate;
            if (GameInformation.information.multiPlayer) {
                enemNuke.GetComponent<PhotonView>().RPC("CreateEnemyNuke", PhotonTargets.Others, PhotonNetwork.player.NickName);
            }
            CreateNuke();
        }
    }
    public void CreateNuke() {
        GameObject curBul = GameObject.Instantiate(
           bulletPrefab, Vector3.zero, Quaternion.identity);
        // Copying MyTurret decides whether the nuke damages the enemy castle or only explodes on
        // the mirroring client.
        curBul.GetComponent<NukeMovementMy>().myNuke = MyTurret;
        curBul.transform.SetParent(SpawnManager.info.transform);
        curBul.transform.localScale = Vector3.one;
        curBul.transform.eulerAngles = new Vector3(
            0, 0, 180
        );
        curBul.transform.position = targets[0].GetChild(0).GetChild(0).position;
        
        curBul.GetComponent<NukeMovementMy>().target = targets[1];
    }

	[PunRPC]
    public void CreateEnemyNuke(string nam) {
        // Skips the call when it carries this client's own nickname.
        if (nam != PhotonNetwork.player.NickName) {
            CreateNuke();
        }
    }
}
