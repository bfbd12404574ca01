// Stand-in for the engine's scene file of the game page (scene 1): the multiplayer part. The disconnect panels, and the
// PhotonViews and Network* receivers on the objects and prefabs the other parts build (castle health, turret panel and
// turrets, turret bases, castle levels, nukes, spawn manager). In single player the receivers remove themselves.
using UnityEngine;
using static SceneBuild;

public static partial class GamePage
{
    // Placeholder values, kept in one place.
    const int OpponentWaitSeconds = 5;    // opponent gone: countdown to a win
    const int YouAwaySeconds = 30;        // focus lost: countdown to a loss (NetworkCastleHealth counts it from 30)

    static partial void Network(SceneBuild b)
    {
        var panels = b.Root("NetworkPanels");
        var opGone = Obj("OpponentDisconnectedPanel", panels, null, false);
        Txt("OpponentDisconnectedText", opGone, "Opponent disconnected");
        var opTimer = Txt("OpponentDisconnectTimer", opGone);
        var youGone = Obj("YouDisconnectedPanel", panels, null, false);
        Txt("YouDisconnectedText", youGone, "You are disconnected");
        var youTimer = Txt("YouDisconnectTimer", youGone);

        b.Wire(() =>
        {
            var nch = Networked<NetworkCastleHealth>(b.Get<CastleHealth>().gameObject);
            nch.disconnectedOP = opGone; nch.disConTimer = opTimer;
            nch.disconnectTimerMax = nch.disconnectTimer = OpponentWaitSeconds;
            nch.disconnectedYou = youGone; nch.disConTimerYou = youTimer;
            nch.disconnectTimerMaxYou = nch.disconnectTimerYou = YouAwaySeconds;

            var btp = b.Get<BuildTurretPanel>();
            Networked<NetworkBuildTurret>(btp.gameObject);
            foreach (var turret in btp.turretPrefabs) Networked<NetworkShootBullet>(turret);
            Networked<NetworkBuyTurretBase>(b.Get<BuyTurretBase>().gameObject);
            View(b.Get<CastleLevels>().gameObject);

            var silo = b.Get<NukeShooterMy>();
            foreach (var s in new[] { silo, silo.enemNuke })
            {
                View(s.gameObject);
                Networked<NukeMovementNetwork>(s.bulletPrefab);
            }

            // The tap rock (economy) and the slime prefabs (enemies: PhotonView, NetworkEnemy, registered) come with theirs.
            View(b.Get<SpawnManager>().gameObject);
        });
    }

    static PhotonView View(GameObject go) => go.GetComponent<PhotonView>() ?? go.AddComponent<PhotonView>();

    /// <summary>A PhotonView and the receiver T on that object, unless already there.</summary>
    static T Networked<T>(GameObject go) where T : Component
    {
        View(go);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }
}
