/*
 * Mirrors the opponent's turret-base count in multiplayer and redraws the enemy bases. The
 * UpdateTurretBases RPC ignores calls that carry the local player's own nickname.
 */
using UnityEngine;

public class NetworkBuyTurretBase : MonoBehaviour 
{
    private BuyTurretBase buyturrets;
    
	// Use this for initialization
	void Awake ()
    {
        if (GameInformation.information.multiPlayer)
        {
            buyturrets = GetComponent<BuyTurretBase>();
        }
        else
        {
            Destroy(GetComponent<PhotonView>());
            Destroy(this);
        }
	}
	
    [PunRPC]
    public void UpdateTurretBases(string nam, int baseCount)
    {
        if (nam != PhotonNetwork.player.NickName)
        {
            GameInformation.information.enemturretBaseCount = baseCount;
            buyturrets.SetTurretBasesEnemy();
        }
    }
}
