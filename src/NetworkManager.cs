/*
 * Drives a multiplayer menu and a leaderboard screen on Photon. OnEnable connects, then starts two
 * one-second pollers: one refreshes per-mode player counts, the other watches the current room
 * and, on the master client, sends the GoToGamePage RPC once two players are in. Matchmaking goes
 * through tempChosenMode. CreateOrJoinRandom sets it, CreateRoomProperties writes it as room
 * property "m" for filtering and counting, and GoToGamePage copies it into GameInformation.
 * Private matches add a named-room panel whose name check is polled every half second. Three
 * leaderboard panels are filled by coroutines that poll ScoreManagerMy lists and turn new entries
 * into buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Linq;
using ExitGames.Client.Photon;

public class NetworkManager : MonoBehaviour
{
    [Header("Available Rooms")]
    RoomInfo[] romInfo = new RoomInfo[0];
    public int readyPlayers;
    [SerializeField]
    Text connectionText;
    public Text[] networkInfos;
    [SerializeField]
    Text waitingPanText;

    //Players in Rooms
    public GameObject roomPanel;
    /// <summary>
    /// Alphabet for RandomName: 36 characters, each equally likely to be picked.
    /// </summary>
    const string glyphs = "abcdefghijklmnopqrstuvwxyz0123456789";//add the characters needed between ""
    public GameObject waitingForOpponentPanel;
    public GameObject createRoomBut;
    public GameObject createRoomPanel;
    public InputField inputField;
    /// <summary>
    /// Refreshed each second from PhotonNetwork.countOfPlayers and shown in networkInfos[0].
    /// </summary>
    int totalPlayersOnline;
    PhotonView photonView;
    public Text[] playersOnline;
    public Transform gameRoomHolder;
    public Color[] cols;
    /// <summary>
    /// Player totals per game mode, indexed by each room's "m" property and sized to playersOnline
    /// in Awake, so mode values must be below playersOnline.Length.
    /// </summary>
    int[] curPlayersOnline;
    /// <summary>
    /// Last game mode picked; read by CreateRoomProperties when building or filtering rooms and by
    /// GoToGamePage when starting the game.
    /// </summary>
    public int tempChosenMode;
    public Text createPrivateInfo;
    /// <summary>
    /// Handle of the name-check coroutine, kept so it can be stopped; null whenever it is not
    /// running.
    /// </summary>
    Coroutine CheckCanUseNameR;
    public GameObject acceptPrivateRoom;
    /// <summary>
    /// True while the private-room panel is open; it makes a mode pick in CreateOrJoinRandom open
    /// the accept dialog instead of random matchmaking.
    /// </summary>
    bool creatingPrivateMatch = false;
    public GameObject userNameHolder;
    /// <summary>
    /// Index into ExtraSaves.info.userNames; OnEnable points it at the last entry, and
    /// ChangeUserName keeps it between 0 and Count-1.
    /// </summary>
    int curUserInde = 0;
    /// <summary>
    /// Integer Random.Range excludes its upper bound, so RandomName produces 6 to 9 characters from
    /// these two values.
    /// </summary>
    int minCharAmount = 6;
    int maxCharAmount = 10;

    [Header("Google Play User")]
    string userName = string.Empty;
    string userID = string.Empty;

    [Header("Leaderboard")]
    public Transform[] scoreHolder;
    public GameObject scoreButPrefab;
    /// <summary>
    /// One list per leaderboard panel of the entries already turned into buttons; its Count is
    /// compared with the matching HighScores list to find new entries.
    /// </summary>
    List<List<string>> shownScores = new List<List<string>>();
    public Text[] boardNumText;
    public Text[] reloadButTxt;
    /// <summary>
    /// Board index shown on each of the three panels; starts at 0 and is named by BoardNames.
    /// </summary>
    int[] getBoard = new int[3];
    int[] getTimeScope = new int[3];
    public Text[] timeScopeTxt;
    public Sprite[] leaderButSprites;

    /// <summary>
    /// Sets up the three per-panel score lists and sizes curPlayersOnline before OnEnable starts
    /// the coroutines that index into them.
    /// </summary>
    private void Awake()
    {
        photonView = GetComponent<PhotonView>();

        for (int i = 0; i < 3; i++)
        {
            getTimeScope[i] = i;
            shownScores.Add(new List<string>());
        }
        curPlayersOnline = new int[playersOnline.Length];
    }

    /// <summary>
    /// Runs forever once a second. It recounts players per mode, then styles each label: outline on
    /// for 1 to 19 players, off at 0, and colour cols[3] plus outline at 20 or more. cols needs at
    /// least four entries and networkInfos at least two.
    /// </summary>
    IEnumerator updatePlayersonLine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            GetPlayersInGamemode();
            for (int i = 0; i < playersOnline.Length; i++)
            {
                if (curPlayersOnline[i] > 0 && curPlayersOnline[i] < 20)
                {
                    playersOnline[i].GetComponent<Outline>().enabled = true;
                }
                else if (curPlayersOnline[i] == 0)
                {
                    playersOnline[i].GetComponent<Outline>().enabled = false;
                }
                else if (curPlayersOnline[i] >= 20)
                {
                    playersOnline[i].color = cols[3];
                    playersOnline[i].GetComponent<Outline>().enabled = true;
                }
                playersOnline[i].text = curPlayersOnline[i] + " Online";
            }

            totalPlayersOnline = PhotonNetwork.countOfPlayers;
            networkInfos[0].text = "Total players Online : " + totalPlayersOnline;
            if (totalPlayersOnline > 1)
            {
                networkInfos[0].color = cols[1];
            }
            // Shows the raw Photon connection state name as status text.
            networkInfos[1].text = PhotonNetwork.connectionState.ToString();
        }


    }

    /// <summary>
    /// Rebuilds curPlayersOnline from scratch by summing PlayerCount of every visible room into the
    /// slot given by its "m" property. Example: two visible rooms with m=1 holding 1 and 2 players
    /// give curPlayersOnline[1] = 3. Rooms made by CreateRoom start hidden, and CheckAvailableRooms
    /// hides full random rooms, so neither is counted.
    /// </summary>
    void GetPlayersInGamemode()
    {
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();
        Debug.Log("Checking Players in Rooms : " + rooms.Length);
        for (int k = 0; k < curPlayersOnline.Length; k++)
        {
            curPlayersOnline[k] = 0;
        }
        for (int j = 0; j < rooms.Length; j++)
        {
            if (rooms[j].IsVisible)
            {
                // Unboxes the "m" lobby property as int; every listed room must carry it as an
                // int, which CreateRoomProperties ensures for rooms made here.
                int gamemode = (int)rooms[j].CustomProperties[CreateRoomPropertiesForLobby()[0]];
                Debug.Log("Got gamemode : (" + gamemode + ")");
                int players = rooms[j].PlayerCount;
                curPlayersOnline[gamemode] += players;
                Debug.Log("Adding player to room : " + gamemode + " / Players : " + players);
            }
        }
    }

    /// <summary>
    /// Photon callback; both server-capacity causes show the same message, and any other cause is
    /// ignored.
    /// </summary>
    void OnConnectionFail(DisconnectCause cause)
    {
        if (cause == DisconnectCause.MaxCcuReached)
        {
            InfoPanel.info.ShowInfo("Servers Full ... Disconnecting", 3);
        }
        else if (cause == DisconnectCause.DisconnectByServerUserLimit)
        {
            InfoPanel.info.ShowInfo("Servers Full ... Disconnecting", 3);
        }
    }

    /// <summary>
    /// Photon callback on entering the lobby; LeaveRoom also calls it directly so the create-room
    /// button comes back after leaving.
    /// </summary>
    void OnJoinedLobby()
    {
        InfoPanel.info.OpenPanels(createRoomBut);
    }

    /// <summary>
    /// The single "m" entry serves both as the room's custom property and as the filter for
    /// JoinRandomRoom, so random matches only pair players who chose the same mode.
    /// </summary>
    ExitGames.Client.Photon.Hashtable CreateRoomProperties()
    {

        ExitGames.Client.Photon.Hashtable roomProps = new ExitGames.Client.Photon.Hashtable();
        roomProps.Add("m", tempChosenMode);
        return roomProps;
    }

    /// <summary>
    /// Lists "m" as visible in the lobby; without it, rooms in GetRoomList would lack the key read
    /// by GetPlayersInGamemode.
    /// </summary>
    string[] CreateRoomPropertiesForLobby()
    {
        string[] roomPropsInLobby = new string[] { "m" };
        return roomPropsInLobby;
    }

    /// <summary>
    /// Photon callback after entering any room, random or private: hides the create button and
    /// shows the waiting panel until GoToGamePage changes its text.
    /// </summary>
    void OnJoinedRoom()
    {
        InfoPanel.info.ClosePanels(createRoomBut);
        waitingPanText.text = "Waiting for Opponent";
        waitingForOpponentPanel.SetActive(true);
    }

    /// <summary>
    /// Private match: the room is hidden from the lobby list and joined by exact name, and
    /// JoinOrCreateRoom joins it if it exists, else creates it. The mode stored in the room comes
    /// from tempChosenMode through CreateRoomProperties, not from the gamemode argument.
    /// </summary>
    public void CreateRoom(string nam, int gamemode)
    {
        RoomOptions options = new RoomOptions();
        options.IsVisible = false;
        options.MaxPlayers = 2;
        options.CustomRoomProperties = CreateRoomProperties();
        options.CustomRoomPropertiesForLobby = CreateRoomPropertiesForLobby();
        PhotonNetwork.JoinOrCreateRoom(nam, options, TypedLobby.Default);
    }

    public void JoinRoom(string rom)
    {
        PhotonNetwork.JoinRoom(rom);
    }

    /// <summary>
    /// Premium modes are refused while AvatarInformation noAds is 0. Otherwise the mode is stored
    /// first, so both the private path and the random path build rooms for it. The random path asks
    /// for a two-player room whose "m" matches; if none exists, Photon calls
    /// OnPhotonRandomJoinFailed.
    /// </summary>
    public void CreateOrJoinRandom(int gamemode)
    {
        if (AvatarInformation.information.premiumMultiplayerModes.Contains(gamemode) && AvatarInformation.information.noAds == 0)
        {
            InfoPanel.info.ShowInfo("Buy something \n to play Diamond Modes ", 5);
            return;
        }
        tempChosenMode = gamemode;
        if (creatingPrivateMatch)
        {
            OpenCreateARoomAccept();
            return;
        }
        ExitGames.Client.Photon.Hashtable randomroomProps = CreateRoomProperties();
        PhotonNetwork.JoinRandomRoom(randomroomProps, 2);
    }

    /// <summary>
    /// Photon callback when no matching room was found: creates a visible, open two-player room
    /// with a random name and the same "m" property, so later random joins for that mode can find
    /// it.
    /// </summary>
    void OnPhotonRandomJoinFailed()
    {
        Debug.Log("No rooms to join ... Creating one");
        RoomOptions options = new RoomOptions();
        options.IsVisible = true;
        options.MaxPlayers = 2;
        options.IsOpen = true;
        options.CustomRoomProperties = CreateRoomProperties();
        options.CustomRoomPropertiesForLobby = CreateRoomPropertiesForLobby();
        PhotonNetwork.CreateRoom(RandomName(), options, TypedLobby.Default);
    }

    /// <summary>
    /// Clears the multiplayer flag and the waiting panel before leaving.
    /// </summary>
    public void LeaveRoom()
    {
        GameInformation.information.multiPlayer = false;
        InfoPanel.info.ClosePanels(waitingForOpponentPanel);
        PhotonNetwork.LeaveRoom();
        OnJoinedLobby();
    }

    /// <summary>
    /// Polls once a second. When this client is master and the room holds two players, it hides the
    /// room so it leaves lobby lists and counts. It then sends GoToGamePage to everyone each tick
    /// until LoadingPanel reports loading; GoToGamePage ignores the repeats.
    /// </summary>
    IEnumerator CheckAvailableRooms()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (PhotonNetwork.room != null)
            {
                if (PhotonNetwork.room.PlayerCount == 2 && PhotonNetwork.isMasterClient)
                {
                    if (PhotonNetwork.room.IsVisible)
                    {
                        PhotonNetwork.room.IsVisible = false;
                    }
                    if (!LoadingPanel.info.loading)
                    {
                        photonView.RPC("GoToGamePage", PhotonTargets.All);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a name by drawing charAmount characters from glyphs with replacement. Example:
    /// charAmount 7 gives seven independent picks, such as a seven-character lowercase-and-digit
    /// string.
    /// </summary>
    string RandomName()
    {
        string result = string.Empty;
        int charAmount = UnityEngine.Random.Range(this.minCharAmount, this.maxCharAmount); //set those to the minimum and maximum length of your string    
        for (int i = 0; i < charAmount; i++)
        {
            result += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
        }
        return result;
    }

    /// <summary>
    /// Turns off the multiplayer flag and disconnects from Photon before closing the panel.
    /// </summary>
    public void ClosePanel()
    {
        GameInformation.information.multiPlayer = false;
        PhotonNetwork.Disconnect();
        GetComponent<PanelEnlarge>().ClosePanel();
    }

    /// <summary>
    /// Works as a toggle: an x scale below 0.1 counts as closed, so it opens the private-room panel
    /// and starts the half-second name check; otherwise it closes the panel.
    /// </summary>
    public void CreateARoomOpen()
    {
        if (createRoomPanel.transform.localScale.x < 0.1f)
        {
            creatingPrivateMatch = true;
            createRoomPanel.GetComponent<PanelScalerMy>().ScaleBigger();
            inputField.text = string.Empty;
            createPrivateInfo.text = "Name your Match";
            // The rotated child marks the name as not yet usable; CheckCannotUseName sets it back
            // to zero once the name passes.
            createPrivateInfo.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 90);
            CheckCanUseNameR = StartCoroutine(CheckingIfNameAvailable());
        }
        else
        {
            CreateARoomClose();
        }
    }

    /// <summary>
    /// Re-runs the name check every half second, so the label follows the input field while the
    /// player types.
    /// </summary>
    IEnumerator CheckingIfNameAvailable()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            CheckCannotUseName();
        }
    }

    /// <summary>
    /// Resets the private-match state, shrinks both private panels, restores the room panel and
    /// stops the name-check coroutine if it is running.
    /// </summary>
    public void CreateARoomClose()
    {
        creatingPrivateMatch = false;
        acceptPrivateRoom.GetComponent<PanelScalerMy>().ScaleSmaller();
        createRoomPanel.GetComponent<PanelScalerMy>().ScaleSmaller();
        roomPanel.GetComponent<PanelScalerMy>().ScaleBigger();
        inputField.text = string.Empty;
        if (CheckCanUseNameR != null)
        {
            StopCoroutine(CheckCanUseNameR);
            CheckCanUseNameR = null;
        }
    }

    /// <summary>
    /// Returns true when the typed name cannot be used: a listed room of that name is already full,
    /// or the field is empty. A listed room with that name and a free slot is allowed, since
    /// JoinOrCreateRoom will then join it. It also updates the prompt text and the icon rotation to
    /// match the result.
    /// </summary>
    bool CheckCannotUseName()
    {
        bool cantUse = false;
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();
        string nam = inputField.text;
        for (int i = 0; i < rooms.Length; i++)
        {
            // Stops scanning once a full room with this name has been found.
            if (cantUse)
            {
                break;
            }
            Debug.Log(rooms[i].Name + "/" + nam);
            if (rooms[i].Name == nam)
            {
                if (rooms[i].PlayerCount >= rooms[i].MaxPlayers)
                {
                    Debug.Log("Room created and full");
                    cantUse = true;
                }
            }
        }
        if (inputField.text == string.Empty || inputField.text == null)
        {
            Debug.Log("Cannot use blank name for room");
            cantUse = true;
        }
        if (!cantUse)
        {
            createPrivateInfo.text = "Choose Game Mode";
            createPrivateInfo.transform.GetChild(0).localEulerAngles = Vector3.zero;
        }
        else
        {
            createPrivateInfo.text = "Name your Match";
            createPrivateInfo.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 90);
        }
        return cantUse;
    }

    /// <summary>
    /// Reached from CreateOrJoinRandom during a private match, after the mode is stored. It shows
    /// the "name ?" confirmation and stops the polling, so the prompt stays as it is while the
    /// dialog is open.
    /// </summary>
    public void OpenCreateARoomAccept()
    {
        if (CheckCannotUseName())
        {
            InfoPanel.info.ShowInfo("Name your Match", 3);
            return;
        }
        acceptPrivateRoom.GetComponent<PanelScalerMy>().ScaleBigger();
        roomPanel.GetComponent<PanelScalerMy>().ScaleSmaller();
        acceptPrivateRoom.transform.GetChild(0).GetComponent<Text>().text = inputField.text + " ?";
        if (CheckCanUseNameR != null)
        {
            StopCoroutine(CheckCanUseNameR);
            CheckCanUseNameR = null;
        }
    }

    /// <summary>
    /// Checks the name again because rooms may have filled since the dialog opened. It creates or
    /// joins the room, then closes the panel, which also clears creatingPrivateMatch.
    /// </summary>
    public void CreateARoomAccept()
    {
        if (!CheckCannotUseName())
        {
            string nam = inputField.text;
            CreateRoom(nam, tempChosenMode);
            inputField.text = string.Empty;
            CreateARoomClose();
        }
        else
        {
            InfoPanel.info.ShowInfo("Cannot create room ?", 3);
        }
    }

    /// <summary>
    /// Gives the Photon player a fresh random NickName as its ID. The shown name is taken from the
    /// saved list only when curUserInde is a valid index; with an empty list, OnEnable leaves it at
    /// -1 and the name is not set.
    /// </summary>
    void SetUserNames()
    {
        userID = RandomName();
        PhotonNetwork.player.NickName = userID;
        if (curUserInde >= 0 && ExtraSaves.info.userNames.Count - 1 >= curUserInde)
        {
            userName = ExtraSaves.info.userNames[curUserInde];
            ExtraSaves.info.multiplayerNameMy = userName;

            userNameHolder.transform.GetChild(0).GetComponent<Text>().text = userName;
        }
        Debug.LogWarning("Failed to authenticate");
    }


    /// <summary>
    /// Moves through the saved names, refusing to go below the first or past the last. Example:
    /// with three names at index 2, a step of +1 returns unchanged; a step of -1 selects index 1
    /// and saves it as multiplayerNameMy.
    /// </summary>
    public void ChangeUserName(int step)
    {
        if (step < 0 && curUserInde <= 0)
        {
            return;
        }
        if (step > 0 && curUserInde >= ExtraSaves.info.userNames.Count - 1)
        {
            return;
        }
        curUserInde += step;
        userName = ExtraSaves.info.userNames[curUserInde];
        ExtraSaves.info.multiplayerNameMy = userName;

        userNameHolder.transform.GetChild(0).GetComponent<Text>().text = userName;
    }

    /// <summary>
    /// Maps board indexes 0 to 4 to label text; any other index yields an empty string.
    /// </summary>
    string BoardNames(int boardIndex)
    {
        string board = string.Empty;
        if (boardIndex == 0)
        {
            board = "CastleLevel";
        }
        else if (boardIndex == 1)
        {
            board = "UFM Defeated";
        }
        else if (boardIndex == 2)
        {
            board = "Resources Tapped";
        }
        else if (boardIndex == 3)
        {
            board = "Minions Defeated";
        }
        else if (boardIndex == 4)
        {
            board = "Multiplayer Leader";
        }
        return board;
    }

    /// <summary>
    /// Maps 0, 1 and 2 to time-scope labels; CreateTopList passes the panel index, so each panel
    /// has a fixed scope.
    /// </summary>
    string TimeScopeNames(int scopeIndex)
    {
        string scope = string.Empty;
        if (scopeIndex == 0)
        {
            scope = "Daily";
        }
        else if (scopeIndex == 1)
        {
            scope = "Weekly";
        }
        else if (scopeIndex == 2)
        {
            scope = "All Time";
        }
        return scope;
    }

    /// <summary>
    /// Ignored until that panel's scores have loaded; the board index stops at 0, and each step
    /// reloads the list.
    /// </summary>
    public void ChangeBoardMinus(int panel)
    {
        if (panel == 0)
        {
            if (!ScoreManagerMy.info.scoresLoaded0)
            {
                return;
            }
        }
        else if (panel == 1)
        {
            if (!ScoreManagerMy.info.scoresLoaded1)
            {
                return;
            }
        }
        else if (panel == 2)
        {
            if (!ScoreManagerMy.info.scoresLoaded2)
            {
                return;
            }
        }
        if (getBoard[panel] <= 0)
        {
            return;
        }
        getBoard[panel]--;
        CreateTopList(panel);
    }

    /// <summary>
    /// Same load guard as ChangeBoardMinus; the upper limit is the last index of
    /// ScoreManagerMy.info.leaderBoards.
    /// </summary>
    public void ChangeBoardPlus(int panel)
    {
        if (panel == 0)
        {
            if (!ScoreManagerMy.info.scoresLoaded0)
            {
                return;
            }
        }
        else if (panel == 1)
        {
            if (!ScoreManagerMy.info.scoresLoaded1)
            {
                return;
            }
        }
        else if (panel == 2)
        {
            if (!ScoreManagerMy.info.scoresLoaded2)
            {
                return;
            }
        }
        if (getBoard[panel] >= ScoreManagerMy.info.leaderBoards.Count - 1)
        {
            return;
        }
        getBoard[panel]++;
        CreateTopList(panel);
    }

    /// <summary>
    /// Relabels the panel, destroys its buttons, and empties both shownScores and the manager's
    /// HighScores list for that panel before asking for new scores. The poller for that panel then
    /// starts again from zero entries and shows "Loading" until data arrives.
    /// </summary>
    public void CreateTopList(int panel)
    {
        boardNumText[panel].text = BoardNames(getBoard[panel]);
        timeScopeTxt[panel].text = TimeScopeNames(panel);
        ClearScoreHolder(panel);
        shownScores[panel].Clear();
        if (panel == 0)
        {
            ScoreManagerMy.info.HighScores0 = new List<string>();
            ScoreManagerMy.info.GetTopScores0(getBoard[panel]);
        }
        else if (panel == 1)
        {
            ScoreManagerMy.info.HighScores1 = new List<string>();
            ScoreManagerMy.info.GetTopScores1(getBoard[panel]);
        }
        else if (panel == 2)
        {
            ScoreManagerMy.info.HighScores2 = new List<string>();
            ScoreManagerMy.info.GetTopScores2(getBoard[panel]);
        }
        reloadButTxt[panel].text = "Loading";
    }

    /// <summary>
    /// The rank text is the holder's childCount after parenting, so the first button shows "1". The
    /// sprite index is clamped to the sprite array: with three sprites, the fifth button uses
    /// clamp(4, 0, 2) = 2.
    /// </summary>
    public void CreateButton(int panel)
    {
        GameObject nuBut = Instantiate(scoreButPrefab, Vector3.zero, Quaternion.identity);
        nuBut.transform.SetParent(scoreHolder[panel]);
        nuBut.transform.localScale = Vector3.one;
        nuBut.transform.localPosition = Vector3.zero;
        nuBut.transform.GetChild(0).GetComponent<Text>().text = scoreHolder[panel].childCount.ToString();
        nuBut.transform.GetChild(1).GetComponent<Image>().sprite = ScoreManagerMy.info.minionSprites[Mathf.Clamp(scoreHolder[panel].childCount - 1, 0, ScoreManagerMy.info.minionSprites.Length - 1)];
    }

    /// <summary>
    /// Starts one polling coroutine per panel plus a delayed first request for each panel.
    /// </summary>
    public void LoadAllScores()
    {
        StartCoroutine(CheckingScores0());
        StartCoroutine(CheckingScores1());
        StartCoroutine(CheckingScores2());
        StartCoroutine(WaitLoadScores());
    }

    /// <summary>
    /// Every 0.2 s, adds a button for each new HighScores0 entry, one every 0.2 s. Each button gets
    /// the name, a sprite made from the texture at the same index, and rank i+1. The status text
    /// cycles "Loading", "Loading.", "Loading..", "Loading..." while nothing is loaded, clears once
    /// all entries are shown, and reads "No Scores Yet" when loading finished empty.
    /// </summary>
    IEnumerator CheckingScores0()
    {
        string dots = string.Empty;
        while (true)
        {
            yield return new WaitForSeconds(0.2F);
            if (ScoreManagerMy.info.HighScores0.Count > shownScores[0].Count)
            {
                for (int i = shownScores[0].Count; i < ScoreManagerMy.info.HighScores0.Count; i++)
                {
                    shownScores[0].Add(ScoreManagerMy.info.HighScores0[i]);
                    GameObject nuBut = Instantiate(scoreButPrefab, Vector3.zero, Quaternion.identity);
                    nuBut.transform.SetParent(scoreHolder[0]);
                    nuBut.transform.localScale = Vector3.one;
                    nuBut.transform.localPosition = Vector3.zero;
                    nuBut.transform.GetChild(0).GetComponent<Text>().text = shownScores[0][i]; // names
                    nuBut.transform.GetChild(1).GetComponent<Image>().sprite = Sprite.Create(ScoreManagerMy.info.highScoreTexs0[i], new Rect(0, 0, ScoreManagerMy.info.highScoreTexs0[i].width, ScoreManagerMy.info.highScoreTexs0[i].height), new Vector2(0.5f, 0.5f));
                    nuBut.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
                    // friendsList0 can be shorter than the score list; an entry at index i selects
                    // the button background from leaderButSprites.
                    if (ScoreManagerMy.info.friendsList0.Count >= i + 1)
                    {
                        nuBut.GetComponent<Image>().sprite = leaderButSprites[ScoreManagerMy.info.friendsList0[i]];
                    }
                    yield return new WaitForSeconds(0.2F);
                }
            }
            if ((shownScores[0].Count == 0) && !ScoreManagerMy.info.scoresLoaded0)
            {
                reloadButTxt[0].text = "Loading" + dots;
                dots += ".";
                if (dots.Length > 3)
                {
                    dots = string.Empty;
                }
            }
            else if ((shownScores[0].Count > 0) && (ScoreManagerMy.info.HighScores0.Count == shownScores[0].Count))
            {
                reloadButTxt[0].text = string.Empty;
            }
            else if ((shownScores[0].Count == 0) && ScoreManagerMy.info.scoresLoaded0)
            {
                reloadButTxt[0].text = "No Scores Yet";
            }
        }
    }

    /// <summary>
    /// Same polling and button building as CheckingScores0, for panel 1 and its lists.
    /// </summary>
    IEnumerator CheckingScores1()
    {
        string dots = string.Empty;
        while (true)
        {
            yield return new WaitForSeconds(0.2F);
            if (ScoreManagerMy.info.HighScores1.Count > shownScores[1].Count)
            {
                for (int i = shownScores[1].Count; i < ScoreManagerMy.info.HighScores1.Count; i++)
                {
                    shownScores[1].Add(ScoreManagerMy.info.HighScores1[i]);
                    GameObject nuBut = Instantiate(scoreButPrefab, Vector3.zero, Quaternion.identity);
                    nuBut.transform.SetParent(scoreHolder[1]);
                    nuBut.transform.localScale = Vector3.one;
                    nuBut.transform.localPosition = Vector3.zero;
                    nuBut.transform.GetChild(0).GetComponent<Text>().text = shownScores[1][i]; // names
                    nuBut.transform.GetChild(1).GetComponent<Image>().sprite = Sprite.Create(ScoreManagerMy.info.highScoreTexs1[i], new Rect(0, 0, ScoreManagerMy.info.highScoreTexs1[i].width, ScoreManagerMy.info.highScoreTexs1[i].height), new Vector2(0.5f, 0.5f));
                    nuBut.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
                    if (ScoreManagerMy.info.friendsList1.Count >= i + 1)
                    {
                        nuBut.GetComponent<Image>().sprite = leaderButSprites[ScoreManagerMy.info.friendsList1[i]];
                    }
                    yield return new WaitForSeconds(0.2F);
                }
            }
            if ((shownScores[1].Count == 0) && !ScoreManagerMy.info.scoresLoaded1)
            {
                reloadButTxt[1].text = "Loading" + dots;
                dots += ".";
                if (dots.Length > 3)
                {
                    dots = string.Empty;
                }
            }
            else if ((shownScores[1].Count > 0) && (ScoreManagerMy.info.HighScores1.Count == shownScores[1].Count))
            {
                reloadButTxt[1].text = string.Empty;
            }
            else if ((shownScores[1].Count == 0) && ScoreManagerMy.info.scoresLoaded1)
            {
                reloadButTxt[1].text = "No Scores Yet";
            }
        }
    }

    /// <summary>
    /// Same polling and button building as CheckingScores0, for panel 2 and its lists.
    /// </summary>
    IEnumerator CheckingScores2()
    {
        string dots = string.Empty;
        while (true)
        {
            yield return new WaitForSeconds(0.2F);
            if (ScoreManagerMy.info.HighScores2.Count > shownScores[2].Count)
            {
                for (int i = shownScores[2].Count; i < ScoreManagerMy.info.HighScores2.Count; i++)
                {
                    shownScores[2].Add(ScoreManagerMy.info.HighScores2[i]);
                    GameObject nuBut = Instantiate(scoreButPrefab, Vector3.zero, Quaternion.identity);
                    nuBut.transform.SetParent(scoreHolder[2]);
                    nuBut.transform.localScale = Vector3.one;
                    nuBut.transform.localPosition = Vector3.zero;
                    nuBut.transform.GetChild(0).GetComponent<Text>().text = shownScores[2][i]; // names
                    nuBut.transform.GetChild(1).GetComponent<Image>().sprite = Sprite.Create(ScoreManagerMy.info.highScoreTexs2[i], new Rect(0, 0, ScoreManagerMy.info.highScoreTexs2[i].width, ScoreManagerMy.info.highScoreTexs2[i].height), new Vector2(0.5f, 0.5f));
                    nuBut.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
                    if (ScoreManagerMy.info.friendsList2.Count >= i + 1)
                    {
                        nuBut.GetComponent<Image>().sprite = leaderButSprites[ScoreManagerMy.info.friendsList2[i]];
                    }
                    yield return new WaitForSeconds(0.2F);
                }
            }
            if ((shownScores[2].Count == 0) && !ScoreManagerMy.info.scoresLoaded2)
            {
                reloadButTxt[2].text = "Loading" + dots;
                dots += ".";
                if (dots.Length > 3)
                {
                    dots = string.Empty;
                }
            }
            else if ((shownScores[2].Count > 0) && (ScoreManagerMy.info.HighScores2.Count == shownScores[2].Count))
            {
                reloadButTxt[2].text = string.Empty;
            }
            else if ((shownScores[2].Count == 0) && ScoreManagerMy.info.scoresLoaded2)
            {
                reloadButTxt[2].text = "No Scores Yet";
            }
        }
    }

    /// <summary>
    /// Requests each panel's scores one second apart, skipping a panel that already holds 25 or
    /// more buttons.
    /// </summary>
    IEnumerator WaitLoadScores()
    {
        yield return new WaitForSeconds(1f);
        if (scoreHolder[0].childCount < 25)
        {
            CreateTopList(0);
        }
        yield return new WaitForSeconds(1);
        if (scoreHolder[1].childCount < 25)
        {
            CreateTopList(1);
        }
        yield return new WaitForSeconds(1);
        if (scoreHolder[2].childCount < 25)
        {
            CreateTopList(2);
        }
    }

    /// <summary>
    /// Iterates backwards over the children; Destroy only takes effect at the end of the frame, so
    /// the children stay in place while the loop runs.
    /// </summary>
    void ClearScoreHolder(int panel)
    {
        for (int i = scoreHolder[panel].childCount - 1; i >= 0; i--)
        {
            Destroy(scoreHolder[panel].GetChild(i).gameObject);
        }
    }

    [PunRPC]
    void GoToGamePage()
    {
        if (waitingPanText.text == "Opponent Arrived")
        {
            return;
        }
        waitingPanText.text = "Opponent Arrived";
        GameInformation.information.LoadDefaults();
        AvatarInformation.information.connectedRoom = PhotonNetwork.room.Name;
        GameInformation.information.gameMode = tempChosenMode;
        GameInformation.information.multiPlayer = true;
        PhotonNetwork.automaticallySyncScene = true;
        PhotonNetwork.LoadLevel(1);
    }

    /// <summary>
    /// Connects using the app version as the game version, so only clients with the same version
    /// are matched. It then starts the room-watch and player-count pollers and selects the last
    /// saved name before SetUserNames applies it.
    /// </summary>
    void OnEnable()
    {
        PhotonNetwork.logLevel = PhotonLogLevel.Full;
        PhotonNetwork.ConnectUsingSettings(Application.version);
        StartCoroutine("CheckAvailableRooms");
        StartCoroutine(updatePlayersonLine());
        curUserInde = ExtraSaves.info.userNames.Count - 1;
        SetUserNames();
    }
}
