/*
 * Exposes BlowNuke as a Photon RPC and forwards it to the NukeMovementMy on the same object.
 */
using UnityEngine;

public class NukeMovementNetwork : MonoBehaviour {
    
    NukeMovementMy nuke;

    void Awake () {
        nuke = GetComponent<NukeMovementMy>();
    }
    
	[PunRPC]
    public void BlowNuke() {
        nuke.BlowNuke();
    }
}
