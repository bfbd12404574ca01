// Stand-in for the engine's scene file of the start page: the multiplayer lobby of NetworkManager (mode buttons with their
// players-online labels, private match panels, waiting panel, user names). The NetworkManager object itself (PhotonView,
// PanelEnlarge, leaderboard fields) comes from the menu part; the lobby is built under it in a Wire step.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static SceneBuild;

public static partial class StartPage
{
    // Placeholder values, kept in one place.
    const int LobbyModes = 4; // modes 0 classic, 1 double income, 2 no minions, 3 diamond (AvatarInformation's mode lists)
    static readonly Color[] LobbyColours = { Color.white, new Color(0.3f, 1f, 0.3f), new Color(1f, 1f, 0.3f), new Color(1f, 0.8f, 0.2f) };

    static partial void Lobby(SceneBuild b)
    {
        b.Wire(() =>
        {
            var nm = b.Get<NetworkManager>();
            GameObject go = nm.gameObject;
            SetPrivate(nm, "connectionText", Txt("ConnectionText", go, "Multiplayer"));
            nm.networkInfos = new[] { Txt("TotalOnlineText", go), Txt("ConnectionStateText", go) };
            nm.cols = LobbyColours;
            nm.gameRoomHolder = Obj("GameRoomHolder", go).transform;

            // Shown once the lobby is joined: the mode buttons (random match, or the mode of a private match) and the private match button.
            nm.createRoomBut = Obj("LobbyButtons", go, null, false);
            nm.roomPanel = Obj("RoomPanel", nm.createRoomBut);
            nm.roomPanel.AddComponent<PanelScalerMy>();
            nm.playersOnline = new Text[LobbyModes];
            for (int i = 0; i < LobbyModes; i++)
            {
                var mode = Btn("RandomMode" + i, nm.roomPanel, nm, "CreateOrJoinRandom", i);
                nm.playersOnline[i] = Txt("PlayersOnline" + i, mode.gameObject, "0 Online");
                nm.playersOnline[i].gameObject.AddComponent<Outline>().enabled = false;
            }
            Btn("PrivateMatchButton", nm.createRoomBut, nm, "CreateARoomOpen");

            nm.createRoomPanel = Scaled("CreateRoomPanel", go);
            nm.inputField = Obj("MatchNameInput", nm.createRoomPanel).AddComponent<InputField>();
            nm.createPrivateInfo = Txt("CreatePrivateInfo", nm.createRoomPanel, "Name your Match");
            Img("NameArrow", nm.createPrivateInfo.gameObject);
            Btn("CloseCreateRoomButton", nm.createRoomPanel, nm, "CreateARoomClose");

            nm.acceptPrivateRoom = Scaled("AcceptPrivateRoom", go);
            Txt("AcceptPrivateText", nm.acceptPrivateRoom);
            Btn("AcceptPrivateMatch", nm.acceptPrivateRoom, nm, "CreateARoomAccept");
            Btn("CancelPrivateMatch", nm.acceptPrivateRoom, nm, "CreateARoomClose");

            nm.waitingForOpponentPanel = Obj("WaitingForOpponentPanel", go, null, false);
            SetPrivate(nm, "waitingPanText", Txt("WaitingText", nm.waitingForOpponentPanel));
            Btn("LeaveRoomButton", nm.waitingForOpponentPanel, nm, "LeaveRoom");

            nm.userNameHolder = Obj("UserNameHolder", go);
            Txt("UserNameText", nm.userNameHolder);
            Btn("PrevUserName", nm.userNameHolder, nm, "ChangeUserName", -1);
            Btn("NextUserName", nm.userNameHolder, nm, "ChangeUserName", 1);

            Btn("CloseLobbyButton", go, nm, "ClosePanel");
        });
    }

    /// <summary>A panel that PanelScalerMy grows and shrinks; it starts closed (scale 0).</summary>
    static GameObject Scaled(string name, GameObject parent)
    {
        var go = Obj(name, parent);
        go.transform.localScale = new Vector3(0, 0, 1);
        go.AddComponent<PanelScalerMy>();
        return go;
    }

    static void SetPrivate(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
