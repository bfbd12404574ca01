/*
 * Runs the lobby on scene 0 and the match on scene 1 against PhotonServer.Opponent, which creates
 * and joins rooms, sends RPCs and records in Received the RPCs the local player sends it. Each
 * room stores its game mode under the custom property "m". The helpers build on each other:
 * OpenLobby connects to the lobby, OpenPrivateMatch types a match name, and StartMatch plays a
 * random mode-0 match up to the game page. StartMatch then clears Received, so Got sees only
 * messages sent later in the test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>The lobby and the match, the second player played by the Photon stand-in's opponent.</summary>
public class MultiplayerTests : GameTest
{
    const string LobbyButton = "MultiplayerButton";

    /// <summary>
    /// The key "m" is the one the lobby reads a room's mode from.
    /// </summary>
    static Hashtable Mode(int m) => new Hashtable { { "m", m } };
    static GameInformation G => GameInformation.information;
    static PhotonOpponent Op => PhotonServer.Opponent;

    /// <summary>Start page, lobby opened and connected (OnJoinedLobby shows the mode buttons).</summary>
    static void OpenLobby()
    {
        Host.Load(0);
        Assert.True(Host.Tap(LobbyButton));
        // The short wait lets the connection finish and the mode buttons appear.
        Host.Wait(0.1f);
        Assert.NotNull(Host.Find("RandomMode0"));
    }

    [Fact]
    public void Lobby_PlayersOnlinePerMode_RandomMatch_OpponentArrives_GamePageLoadsMultiplayer()
    {
        PhotonServer.AddRoom("busy", Mode(1), 2);
        PhotonServer.AddRoom("waiting", Mode(2), 1);
        OpenLobby();
        Host.Wait(1.1f);
        // Per-mode counts come from the listed rooms: two players in mode 1 and one in mode 2.
        Assert.Equal(new[] { "0 Online", "2 Online", "1 Online", "0 Online" }, Enumerable.Range(0, 4).Select(i => Host.Read("PlayersOnline" + i)));
        // The total is one more than the three players in rooms.
        Assert.Equal("Total players Online : 4", Host.Read("TotalOnlineText"));
        Assert.Equal("Connected", Host.Read("ConnectionStateText"));

        Assert.True(Host.Tap("RandomMode0"));
        Host.Wait(0.1f);
        Assert.Equal("Waiting for Opponent", Host.Read("WaitingText"));
        Assert.Null(Host.Find("RandomMode0"));
        // The opponent joins the local player's room by its name.
        Assert.True(PhotonServer.Opponent.JoinRoom(PhotonNetwork.room.Name));
        Host.Wait(1.1f);

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(GameInformation.information.multiPlayer);
        Assert.Equal(0, GameInformation.information.gameMode);
        Assert.Equal(PhotonNetwork.room.Name, AvatarInformation.information.connectedRoom);
        // The local player created the room, so it sends GoToGamePage to the opponent.
        Assert.Contains(PhotonServer.Opponent.Received, s => s.Method == "GoToGamePage");
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void UserNames_StepThroughTheSignedInNames_WithinTheList()
    {
        Host.Load(0);
        ExtraSaves.info.userNames.Clear();
        ExtraSaves.info.userNames.AddRange(new[] { "Ann", "Bob" });
        Host.Tap(LobbyButton);
        // The lobby opens on the last name in the list.
        Assert.Equal("Bob", Host.Read("UserNameText"));
        Host.Tap("NextUserName");
        // At the end of the list, Next stays on the last name, and a second Prev at the start
        // stays on the first, so the index is kept inside the list.
        Assert.Equal("Bob", Host.Read("UserNameText"));
        Host.Tap("PrevUserName");
        Host.Tap("PrevUserName");
        Assert.Equal("Ann", Host.Read("UserNameText"));
        // The shown name becomes the player's multiplayer name.
        Assert.Equal("Ann", ExtraSaves.info.multiplayerNameMy);
    }

    [Fact]
    public void SignedOut_LobbyOpensWithoutNames()
    {
        // Sign-in fails, so there is no name list and the label stays empty.
        GooglePlayGames.PlayGamesPlatform.SignInFails = true;
        OpenLobby();
        Assert.Equal("", Host.Read("UserNameText"));
        Assert.Empty(PlayerLoop.Errors);
    }

    static void OpenPrivateMatch(string name)
    {
        OpenLobby();
        Host.Tap("PrivateMatchButton");
        Host.Type("MatchNameInput", name);
        // The wait gives the typed name time to be checked before the mode buttons are used.
        Host.Wait(0.6f);
    }

    [Fact]
    public void PrivateMatch_NewName_CreatesHiddenRoomOfTheChosenMode_FriendJoinsByName()
    {
        OpenPrivateMatch("friends");
        Assert.Equal("Choose Game Mode", Host.Read("CreatePrivateInfo"));
        Host.Tap("RandomMode2");
        Assert.Equal("friends ?", Host.Read("AcceptPrivateText"));
        // Picking a mode only asks for confirmation, and no room exists until Accept.
        Assert.Null(PhotonNetwork.room);
        Host.Tap("AcceptPrivateMatch");
        Host.Wait(0.1f);
        Assert.Equal("friends", PhotonNetwork.room.Name);
        // A private room is hidden from the list, so a friend can only join it by name.
        Assert.False(PhotonNetwork.room.IsVisible);
        Assert.Equal(2, PhotonNetwork.room.CustomProperties["m"]);
        Assert.Equal("Waiting for Opponent", Host.Read("WaitingText"));
        Assert.True(PhotonServer.Opponent.JoinRoom("friends"));
        Host.Wait(1.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(2, GameInformation.information.gameMode);
    }

    [Theory]
    [InlineData("", 0)]        // blank: refused
    [InlineData("full", 2)]    // a listed room of that name already holds two: refused
    public void PrivateMatch_NameCheck_RefusesBlankAndFullNames(string name, int players)
    {
        // A listed room that already holds two players makes the name unusable.
        if (players > 0) PhotonServer.AddRoom(name, Mode(0), players);
        OpenPrivateMatch(name);
        Assert.Equal("Name your Match", Host.Read("CreatePrivateInfo"));
        Host.Tap("RandomMode0");
        Assert.Equal("Name your Match", Host.Read("InfoText"));
        Host.Tap("AcceptPrivateMatch");
        Host.Wait(0.1f);
        Assert.Equal("Cannot create room ?", Host.Read("InfoText"));
        Assert.Null(PhotonNetwork.room);
    }

    [Fact]
    public void PrivateMatch_NameOfAListedRoomWithSpace_JoinsIt()
    {
        // The opponent's room has one player, so it has space for another.
        PhotonServer.Opponent.CreateRoom("open", Mode(1));
        OpenPrivateMatch("open");
        Assert.Equal("Choose Game Mode", Host.Read("CreatePrivateInfo"));
        Host.Tap("RandomMode1");
        Host.Tap("AcceptPrivateMatch");
        Host.Wait(0.1f);
        // Accepting joins the opponent's existing room instead of creating a new one.
        Assert.Same(PhotonServer.Opponent.Room, PhotonNetwork.room);
        Assert.Equal(2, PhotonNetwork.room.PlayerCount);
    }

    [Fact]
    public void RandomMatch_JoinsOnlyARoomOfTheSameMode()
    {
        PhotonServer.AddRoom("classic", Mode(0), 1);
        PhotonServer.AddRoom("noMinions", Mode(2), 1);
        OpenLobby();
        Host.Tap("RandomMode2");
        Host.Wait(0.1f);
        // Of the two waiting rooms, only the one with the chosen mode 2 is joined.
        Assert.Equal("noMinions", PhotonNetwork.room.Name);
        Host.Tap("LeaveRoomButton");
        Host.Wait(0.1f);
        Host.Tap("RandomMode1");
        Host.Wait(0.1f);
        // With no mode-1 room waiting, a new visible room is created with a generated name of 6 to
        // 9 characters.
        Assert.DoesNotContain(PhotonNetwork.room.Name, new[] { "classic", "noMinions" });
        Assert.Equal(1, PhotonNetwork.room.CustomProperties["m"]);
        Assert.True(PhotonNetwork.room.IsVisible);
        Assert.InRange(PhotonNetwork.room.Name.Length, 6, 9);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void PremiumMode_RefusedUntilAPurchase(int noAds, bool joins)
    {
        OpenLobby();
        // The flag is set after the lobby has opened, and mode 3 checks it when tapped.
        AvatarInformation.information.noAds = noAds;
        Host.Tap("RandomMode3");
        Host.Wait(0.1f);
        Assert.Equal(joins, PhotonNetwork.room != null);
        Assert.Equal(joins ? null : "Buy something \n to play Diamond Modes ", Host.Read("InfoText"));
    }

    [Fact]
    public void OnlyTheMasterClientStartsTheMatch()
    {
        // The opponent creates the room first, so it is the master client and the local player
        // only joins.
        PhotonServer.Opponent.CreateRoom("theirs", Mode(0));
        OpenLobby();
        Host.Tap("RandomMode0");
        // Three seconds pass with no scene change and no GoToGamePage sent, because only the
        // master starts the match.
        Host.Wait(3f);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.DoesNotContain(PhotonServer.Opponent.Received, s => s.Method == "GoToGamePage");
        PhotonServer.Opponent.RPC("MultiplayerPanel", "GoToGamePage");
        Host.Wait(0.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(GameInformation.information.multiPlayer);
    }

    [Fact]
    public void LeaveRoom_BackToTheModes_ThenClose_Disconnects()
    {
        OpenLobby();
        Host.Tap("RandomMode0");
        Host.Wait(0.1f);
        Host.Tap("LeaveRoomButton");
        Host.Wait(0.1f);
        // Leaving returns to the mode buttons and closes the waiting panel.
        Assert.Null(PhotonNetwork.room);
        Assert.Null(Host.Find("WaitingForOpponentPanel"));
        Assert.NotNull(Host.Find("RandomMode0"));
        Host.Tap("CloseLobbyButton");
        Host.Wait(1f);
        Assert.Null(Host.Find("CloseLobbyButton"));
        // Closing the lobby disconnects from Photon and stays on the start page.
        Assert.Equal("Disconnected", PhotonNetwork.connectionState.ToString());
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>A random match of mode 0 with the opponent, on the game page; what the opponent got so far is cleared.</summary>
    static void StartMatch()
    {
        OpenLobby();
        Host.Tap("RandomMode0");
        Host.Wait(0.1f);
        Assert.True(Op.JoinRoom(PhotonNetwork.room.Name));
        Host.Wait(1.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Op.Received.Clear();
    }

    /// <summary>
    /// The arguments must match in order and by value. Boxed values of different types, such as an
    /// int 2 and a float 2, do not match.
    /// </summary>
    static bool Got(string method, params object[] args) => Op.Received.Any(s => s.Method == method && s.Args.SequenceEqual(args));

    /// <summary>
    /// Gives the transform that holds the turret built on the named base.
    /// </summary>
    static Transform Holder(string turretBase) => Host.Find(turretBase).GetComponent<TurretBaseController>().turretHolder;

    [Fact]
    public void Match_MovesGoBothWays_OpponentLeaves_CountdownEndsInAWin()
    {
        StartMatch();
        string me = PhotonNetwork.player.NickName;
        // Our moves reach the opponent: castle levels, a turret base, a turret built and sold, a minion sent.
        G.pick = G.wood = G.water = G.stone = 100000;
        // Two upgrades take the castle to level 2, and that level is sent with the current castle
        // health.
        Assert.True(Host.Tap("CastleUpgradeButton"));
        Assert.True(Host.Tap("CastleUpgradeButton"));
        Assert.NotNull(Host.Find("CastleDay1"));
        Assert.True(Got("UpdateCastle", me, 2, G.castleHealth));
        Assert.True(Host.Tap("TurretBaseTab"));
        Assert.True(Host.Tap("BuyTurretBaseButton"));
        Assert.True(Got("UpdateTurretBases", me, 1));
        G.goldCoins = 1000;
        Assert.True(Host.Tap("TurretBase0"));
        Assert.True(Host.Tap("BuildTurretButton"));
        Assert.True(Host.Tap("BuildTurret0"));
        Assert.True(Holder("TurretBase0").GetComponentInChildren<ShootBullet>().playerTurret);
        // Building sends the base index, the turret type and the sender's name.
        Assert.True(Got("BuildTurret", 0, 0, me));
        Assert.True(Host.Tap("TurretBase0"));
        Assert.True(Host.Tap("SellTurretButton"));
        Assert.Equal(0, Holder("TurretBase0").childCount);
        Assert.True(Got("SellTurret", 0, me));
        // A minion is sent by pressing and releasing the spawn button after the panel has opened.
        Assert.True(Host.Tap("SendMinionsButton"));
        Host.Wait(0.6f);
        Host.Down("SpawnMinion(Clone)");
        Host.Up("SpawnMinion(Clone)");
        Host.Wait(0.6f);
        // The minion is announced to the opponent and also spawned locally among the player's own
        // enemies.
        Assert.True(Got("Instantiate", me, 0, 0));
        Assert.Contains(Host.Find("EnemiesPlayer").GetComponentsInChildren<Enemy>(), e => e.myMinion && e.name == "GreenSlime(Clone)");

        // The opponent's moves arrive here: castle health, castle level, turret bases, a turret, a find, a nuke, a minion.
        Op.RPC("CastleHealth", "SyncCastleHealth", 18f, 14f, "Opponent");
        Op.RPC("DefensePanel", "UpdateCastle", "Opponent", 3, 18f);
        Op.RPC("DefensePanel", "UpdateTurretBases", "Opponent", 2);
        Op.RPC("BuildTurretPanel", "BuildTurret", 1, 1, "Opponent");
        int icons = Host.Find("EnemyCastle").transform.childCount;
        Op.RPC("PickButton", "FloatResToEverybody", "Opponent", 2);
        Op.RPC("EnemyNukeSilo", "CreateEnemyNuke", "Opponent");
        Op.Instantiate("Prefabs/Enemies/Slimes/GreenSlime", Vector3.zero, Quaternion.identity, "Opponent", 0, 1);
        Host.Wait(0.1f);
        // SyncCastleHealth sends (18, 14) from the opponent's side, so 18 is shown as the enemy
        // castle and 14 as ours.
        Assert.Equal("14", Host.Read("MyCastleHealth"));
        Assert.Equal("18", Host.Read("EnemyCastleHealth"));
        Assert.Equal(3, G.enemCastleLvl);
        Assert.NotNull(Host.Find("EnemyCastleDay2"));
        Assert.NotNull(Host.Find("EnemyTurretBase1"));
        // Two bases show as EnemyTurretBase0 and EnemyTurretBase1, because the bases are numbered
        // from 0.
        Assert.Null(Host.Find("EnemyTurretBase2"));
        Assert.False(Holder("EnemyTurretBase1").GetComponentInChildren<ShootBullet>().playerTurret);
        // The opponent's find adds one icon under the enemy castle.
        Assert.Equal(icons + 1, Host.Find("EnemyCastle").transform.childCount);
        // The opponent's nuke is an active nuke that is not ours.
        Assert.Contains(Host.All().Select(g => g.GetComponent<NukeMovementMy>()), n => n != null && n.gameObject.activeInHierarchy && !n.myNuke);
        Assert.Contains(Host.Find("Enemies").GetComponentsInChildren<Enemy>(), e => !e.myMinion && e.name == "GreenSlime(Clone)");

        Op.Leave();
        // The disconnect panel appears shortly after the opponent leaves, and it gives way to the
        // win panel within the next six seconds.
        Host.Wait(1.5f);
        Assert.NotNull(Host.Find("OpponentDisconnectedPanel"));
        Host.Wait(6);
        Assert.Equal(12f, G.castleHealth);   // the opponent's slime (tier 1, damage 2) reached our castle at full speed
        Assert.Null(Host.Find("OpponentDisconnectedPanel"));
        Assert.NotNull(Host.Find("WinPanel"));
        // A win sets the multiplayer stars to 2.
        Assert.Equal(2, AvatarInformation.information.avatarIDstarsMultiplayer);
        Assert.Empty(PlayerLoop.Errors);
    }

    // After a match, the lobby opens again as the first time, and Play resumes the single-player save.
    [Fact]
    public void AfterAMatch_LobbyOpensAgain_PlayResumesTheSave()
    {
        Host.Load(1);
        // One pick and one wood tap are saved in single-player before the match.
        Host.Tap("PickButton");
        Host.Tap("WoodButton");
        Host.Tap("SaveNowButton");
        StartMatch();
        // A pick tapped during the match must not change the single-player save.
        Host.Tap("PickButton");
        Op.Leave();
        Host.Wait(8);
        Assert.True(Host.Tap("WinMenuButton"));
        Host.Wait(0.1f);
        Assert.True(Host.Tap(LobbyButton));
        Host.Wait(0.1f);
        Assert.NotNull(Host.Find("RandomMode0"));
        Host.Tap("CloseLobbyButton");
        Assert.True(Host.Tap("PlayButton"));
        Host.Wait(0.1f);
        Assert.False(G.multiPlayer);
        // Play reloads the saved values of one pick and one wood.
        Assert.Equal(("1", "1"), (Host.Read("PickText"), Host.Read("WoodText")));
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void FocusLoss_CountsDownAndTellsTheOpponent_RegainingCancels_AndTheOpponentsAbsenceLikewise()
    {
        StartMatch();
        // Losing focus tells the opponent right away and starts a 30-second countdown that shows
        // 27 after 3.1 s.
        Host.Focus(false);
        Assert.True(Got("OpponentLeft", true));
        Assert.Equal("30", Host.Read("YouDisconnectTimer"));
        Host.Wait(3.1f);
        Assert.Equal("27", Host.Read("YouDisconnectTimer"));
        Host.Focus(true);
        // Regaining focus tells the opponent and closes the panel.
        Assert.True(Got("OpponentLeft", false));
        Assert.Null(Host.Find("YouDisconnectedPanel"));

        Op.RPC("CastleHealth", "OpponentLeft", true);
        Host.Wait(2.1f);
        Assert.Equal("3", Host.Read("OpponentDisconnectTimer"));
        // The opponent's return cancels its countdown, so no result panel appears.
        Op.RPC("CastleHealth", "OpponentLeft", false);
        Host.Wait(6);
        Assert.Null(Host.Find("OpponentDisconnectedPanel"));
        Assert.Null(Host.Find("WinPanel"));
        Assert.Null(Host.Find("LosePanel"));
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void OpponentClosingTheGame_IsALoss()
    {
        StartMatch();
        // An opponent closing the game counts as a loss here and sets the stars to 1.
        Op.RPC("CastleHealth", "CloseThisGame");
        Host.Wait(0.1f);
        Assert.NotNull(Host.Find("LosePanel"));
        Assert.Equal(1, AvatarInformation.information.avatarIDstarsMultiplayer);
        // The opponent then leaves: the ended match gives no win.
        Op.Leave();
        // The match is already over, so the opponent's later departure brings no win panel and
        // leaves the stars at 1.
        Host.Wait(8);
        Assert.Null(Host.Find("WinPanel"));
        Assert.Equal(1, AvatarInformation.information.avatarIDstarsMultiplayer);
    }
}
