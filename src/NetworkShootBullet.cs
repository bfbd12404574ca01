using UnityEngine;

/// <summary>
/// Receives the Shoot RPC that an opposing turret sends in multiplayer and fires the bullet the way
/// ShootBullet's single-player branch does.
/// </summary>
public class NetworkShootBullet : MonoBehaviour
{
    void Awake()
    {
        if (!GameInformation.information.multiPlayer)
        {
            Destroy(GetComponent<PhotonView>());
            Destroy(this);
        }
    }

    [PunRPC]
    void Shoot()
    {
        // CreateBullet is private to ShootBullet; SendMessage reaches it as the engine does.
        SendMessage("CreateBullet");
    }
}
