/*
 * Handles the multiplayer side of castle health: disconnect countdowns for both players and
 * syncing castle health values sent over Photon. Start begins a once-per-second poll of the room's
 * player count. A drop below two players, or an OpponentLeft RPC, starts the opponent countdown.
 * If that countdown reaches zero, this side wins and the other side is told to lose. Losing app
 * focus starts the local countdown, which ends in a loss. The countdowns are started and stopped
 * by name, which is what lets StopCoroutine with a string cancel them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NetworkCastleHealth : Photon.MonoBehaviour 
{
    [Header("Opponent Disconnected")]
    public GameObject disconnectedOP;
    public Text disConTimer;
    /// <summary>
    /// Seconds allowed for the opponent to return before this side wins.
    /// </summary>
    public int disconnectTimerMax = 30;
    public int disconnectTimer = 30;
    private bool waitingReconnect = false;

    [Header("You Are Disconnected")]
    public GameObject disconnectedYou;
    public Text disConTimerYou;
    public int disconnectTimerMaxYou = 30;
    public int disconnectTimerYou = 30;
    /// <summary>
    /// Time.time recorded when focus was lost. The local countdown is measured from this value.
    /// </summary>
    private float pauseStart;
    private bool waitingReconnectYou = false;

    [Header("Other")]
    private PhotonView phoView;
    private CastleHealth castleHealth;
    private Coroutine opLeft;

    void Awake()
    {
        if(!GameInformation.information.multiPlayer)
        {
            Destroy(GetComponent<PhotonView>());
            Destroy(this);
        }
        else
        {
            castleHealth = GetComponent<CastleHealth> ();
            phoView = GetComponent<PhotonView>();
        }
    }

    void Start()
    {
        StartCoroutine(OpponentLeft());
    }

    IEnumerator OpponentdisConnected()
    {
        disconnectedOP.SetActive(true);
        disconnectTimer = disconnectTimerMax;

        disConTimer.text = disconnectTimer.ToString();
        while (true)
        {
            yield return new WaitForSeconds(1);
            disconnectTimer--;
            disConTimer.text = disconnectTimer.ToString();

            if(disconnectTimer <= 0)
            {
                yield return new WaitForSeconds(1);
                disconnectedOP.SetActive(false);
                waitingReconnectYou = false;
                // The RPC is sent buffered, so the loss still reaches the opponent's client if it
                // joins the room again later.
                photonView.RPC("CloseThisGame", PhotonTargets.OthersBuffered);
                castleHealth.WinTheGame(true);
                yield break;
            }
        }
    }

    IEnumerator YoudisConnected()
    {
        disconnectedYou.SetActive(true);
        disconnectTimerYou = disconnectTimerMaxYou;

        disConTimerYou.text = disconnectTimerYou.ToString();
        while (true)
        {
            yield return new WaitForSeconds(1);
            // Recomputed from elapsed time rather than decremented, so a late tick still shows the
            // true remainder. For example, with a max of 30, pauseStart 100 and Time.time 112.7,
            // the display shows 30 - 12 = 18.
            disconnectTimerYou = disconnectTimerMaxYou - Mathf.FloorToInt(Time.time - pauseStart);
            disConTimerYou.text = disconnectTimerYou.ToString();
            
            if (disconnectTimerYou <= 0)
            {
                disConTimerYou.text = "0";
                yield return new WaitForSeconds(1);
                disconnectedYou.SetActive(false);
                waitingReconnectYou = false;
                castleHealth.LoseTheGame();
                yield break;
            }
        }
    }

    IEnumerator OpponentLeft()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (PhotonNetwork.room != null)
            {
                // Once the match has ended (CastleHealth disabled), an opponent leaving gives no win.
                if (PhotonNetwork.room.PlayerCount < 2 && !waitingReconnect && castleHealth.enabled)
                {
                    waitingReconnect = true;
                    StartCoroutine("OpponentdisConnected");
                    Debug.Log("Opponent Disconnected ");
                }
            }
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        bool leave = !hasFocus;
        if (GameInformation.information.multiPlayer) 
        {
            // Tells the opponent's client whether this player is leaving or returning. On that
            // client the bool overload of OpponentLeft runs.
            photonView.RPC("OpponentLeft", PhotonTargets.Others, leave);
            //Send this RPC, because it "might" cancel IF the other player is able to reconnect
            PhotonNetwork.networkingPeer.SendOutgoingCommands();

            if (leave)
            {
                pauseStart = Time.time;

                waitingReconnectYou = true;
                StartCoroutine("YoudisConnected");

                Debug.Log("You have Disconnected ");
            }
            else
            {
                waitingReconnectYou = false;
                disconnectedYou.SetActive(false);
                StopCoroutine("YoudisConnected");

                Debug.Log("You have ReConnected ");
            }
        }
    }

    [PunRPC]
    void OpponentLeft(bool left)
    {
        if (left && !waitingReconnect)
        {
            waitingReconnect = true;
            StartCoroutine("OpponentdisConnected");
            Debug.Log("Opponent Disconnected ");
        }
        else if(!left && waitingReconnect)
        {
            waitingReconnect = false;
            disconnectedOP.SetActive(false);
            StopCoroutine("OpponentdisConnected");
            Debug.Log("Opponent ReConnected ");
        }
    }

    [PunRPC]
    void CloseThisGame()
    {
        castleHealth.LoseTheGame();
    }

    [PunRPC]
    public void SyncCastleHealth(float casHealth, float casHealthEnem, string nam)
    {
        if (nam == PhotonNetwork.player.NickName)
        {
            if (GameInformation.information.castleHealth != casHealth)
            {
                float damage = (GameInformation.information.castleHealth - casHealth);
                GameInformation.information.castleHealth = casHealth;

                castleHealth.ShowCastleDamage(damage, 0);
            }

            if (GameInformation.information.enemCastleHealth != casHealthEnem)
            {
                float damage = (GameInformation.information.enemCastleHealth - casHealthEnem);
                GameInformation.information.enemCastleHealth = casHealthEnem;

                castleHealth.ShowCastleDamage(damage, 1);
            }
        }
        else
        {
            if (GameInformation.information.castleHealth != casHealthEnem)
            {
                float damage = (GameInformation.information.castleHealth - casHealthEnem);
                GameInformation.information.castleHealth = casHealthEnem;

                castleHealth.ShowCastleDamage(damage, 0);
            }

            if (GameInformation.information.enemCastleHealth != casHealth)
            {
                float damage = (GameInformation.information.enemCastleHealth - casHealth);
                GameInformation.information.enemCastleHealth = casHealth;

                castleHealth.ShowCastleDamage(damage, 1);
            }
        }
    }
}
