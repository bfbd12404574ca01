/*
 * Carries out turret build and sell actions that arrive over Photon RPCs for a multiplayer match.
 * In single player, Awake removes both the PhotonView and this component. Each RPC carries the
 * sender's nickname. When that name matches the local player, the action applies to the local
 * bases, turretBase and turretUpgrades; otherwise it applies to the enemy versions. This lets each
 * client mirror the same action on the correct side. Every index is range-checked first, and an
 * out-of-range index drops the whole call.
 */
using UnityEngine;

public class NetworkBuildTurret : Photon.MonoBehaviour
{
    private BuildTurretPanel buildTurret;

    // Use this for initialization
    void Awake ()
    {
        if (GameInformation.information.multiPlayer)
        {
            buildTurret = GetComponent<BuildTurretPanel>();
        }
        else
        {
            Destroy(GetComponent<PhotonView>());
            Destroy(this);
        }
    }

    /// <summary>
    /// True only for a non-null collection where index lies in [0, Count).
    /// </summary>
    private static bool InRange(System.Collections.ICollection items, int index)
    {
        return items != null && index >= 0 && index < items.Count;
    }

    [PunRPC]
    void BuildTurret(int tur, int turretPos, string nam)
    {
        // The turret type index is checked before choosing a side, because both branches
        // instantiate from turretPrefabs.
        if (!InRange(buildTurret.turretPrefabs, tur))
            return;

        if (nam == PhotonNetwork.player.NickName)
        {
            if (!InRange(BuyTurretBase.info.turretBaseObjs, turretPos) || !InRange(GameInformation.information.turretBase, turretPos))
                return;

            GameObject go = Instantiate(buildTurret.turretPrefabs[tur], Vector3.zero, Quaternion.identity);

            // Passing false keeps the prefab's local position, so the turret sits at the holder's
            // origin and not at world zero.
            go.transform.SetParent(BuyTurretBase.info.turretBaseObjs[turretPos].GetComponent<TurretBaseController>().turretHolder, false);
            go.transform.localScale = Vector3.one;

            // Records the turret type at this base slot. SellTurret later resets the slot to -1 to
            // mean empty.
            GameInformation.information.turretBase[turretPos] = tur;
            go.GetComponent<ShootBullet>().playerTurret = true;
        }
        else
        {
            if (!InRange(BuyTurretBase.info.turretBaseObjsEnemy, turretPos) || !InRange(GameInformation.information.enemturretBase, turretPos))
                return;

            GameObject go = Instantiate(buildTurret.turretPrefabs[tur], Vector3.zero, Quaternion.identity);

            go.transform.SetParent(BuyTurretBase.info.turretBaseObjsEnemy[turretPos].GetComponent<TurretBaseController>().turretHolder, false);
            go.transform.localScale = Vector3.one;

            GameInformation.information.enemturretBase[turretPos] = tur;
            go.GetComponent<ShootBullet>().playerTurret = false;
        }
    }

    [PunRPC]
    public void SellTurret(int turretPos, string nam)
    {
        if (nam == PhotonNetwork.player.NickName)
        {
            if (!InRange(GameInformation.information.turretBase, turretPos) || !InRange(GameInformation.information.turretUpgrades, turretPos) || !InRange(BuyTurretBase.info.turretBaseObjs, turretPos))
                return;

            // -1 marks the base slot as empty, and the upgrade list is replaced with five zero
            // entries.
            GameInformation.information.turretBase[turretPos] = -1;
            GameInformation.information.turretUpgrades[turretPos] = new System.Collections.Generic.List<int>();

            for (int j = 0; j < 5; j++)
            {
                GameInformation.information.turretUpgrades[turretPos].Add(0);
            }

            Transform holder = BuyTurretBase.info.turretBaseObjs[turretPos].GetComponent<TurretBaseController>().turretHolder;

            // Children are removed from the last index back to the first. DestroyImmediate drops
            // each child at once, so walking forward would skip every other child.
            for (int i = holder.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(holder.GetChild(i).gameObject);
            }
        }
        else
        {
            if (!InRange(GameInformation.information.enemturretBase, turretPos) || !InRange(GameInformation.information.enemturretUpgrades, turretPos) || !InRange(BuyTurretBase.info.turretBaseObjsEnemy, turretPos))
                return;

            GameInformation.information.enemturretBase[turretPos] = -1;
            GameInformation.information.enemturretUpgrades[turretPos] = new System.Collections.Generic.List<int>();

            for (int j = 0; j < 5; j++)
            {
                GameInformation.information.enemturretUpgrades[turretPos].Add(0);
            }

            Transform holder = BuyTurretBase.info.turretBaseObjsEnemy[turretPos].GetComponent<TurretBaseController>().turretHolder;

            for (int i = holder.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(holder.GetChild(i).gameObject);
            }
        }
    }
}
