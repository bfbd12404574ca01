/*
 * Handles two network jobs for the start menu. On start it compares Application.version with a
 * stored value and, when needed, searches a downloaded page for the version label to decide
 * whether to show the two update buttons. GetNistTime reads the Date header of a web response,
 * turns its time of day into an integer and writes prizeTimeNow and prizeTimeGet on
 * AvatarInformation.information for StartMenuPrizeManager. A watchdog, ReturnWWW, gives up after
 * five seconds if the request is still pending and a fetch is tracked in GettinTime. Both outcomes
 * tell the prize manager by setting its gotTime flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net.Security;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;

public class VersionCheckMY : MonoBehaviour
{
    public UnityEngine.UI.Text curVersionTXT;
    public UnityEngine.UI.Text latestVersionTXT;
    string curVersion;
    string latestVersion;

    public GameObject[] updateButton;

    public UnityEngine.UI.Text timeText;
    public bool isLatestVersion = false;
    public bool challengeTrue = false;
    public StartMenuPrizeManager prizeMan;

    private int utcOffset;
    private int tempTime;
    private string source;

    private string searchString = "latest version ";
    /// <summary>
    /// Handle of a fetch started through StartGettingTime; ReturnWWW stops that fetch through it,
    /// and it is null when no fetch is tracked.
    /// </summary>
    Coroutine GettinTime;
    /// <summary>
    /// Handle of the running ReturnWWW watchdog, cleared when the watchdog ends or is stopped.
    /// </summary>
    Coroutine CheckinWW;

    void Start()
    {
        curVersion = "Version : " + Application.version;
        curVersionTXT.text = curVersion;

        // An empty stored version means no check has run yet. A stored match skips the download,
        // and any other value (an older version or "Old") is checked again, as the app may have
        // been updated since.
        if (AvatarInformation.information.currentVersion == string.Empty)
        {
            searchString = curVersion;
            CompareLatest();
            Debug.Log("Checked Latest Version");
        }
        else if (AvatarInformation.information.currentVersion == curVersion)
        {
            Debug.Log("Found it " + curVersion);
            isLatestVersion = true;
            updateButton[0].SetActive(false);
            updateButton[1].SetActive(false);
        }
        else
        {
            isLatestVersion = false;
            updateButton[0].SetActive(true);
            updateButton[1].SetActive(true);
            AvatarInformation.information.currentVersion = "Old";
            CompareLatest();
        }
    }

    /// <summary>
    /// Blocks on a synchronous download and treats any occurrence of the full "Version : " label
    /// for this build in the page as current. The result is saved on
    /// AvatarInformation.information.currentVersion for the next Start. Any exception hides both
    /// buttons and leaves the saved value unchanged.
    /// </summary>
    void CompareLatest()
    {
        try
        {

            source = new System.Net.WebClient().DownloadString("http://game-site.example/tapnbuild2/");
            Debug.Log("Source : \n" + source);
            if (source.Contains(curVersion))
            {
                Debug.Log("Found it " + curVersion);
                isLatestVersion = true;
                updateButton[0].SetActive(false);
                updateButton[1].SetActive(false);
                AvatarInformation.information.currentVersion = curVersion;
            }
            else
            {
                isLatestVersion = false;
                updateButton[0].SetActive(true);
                updateButton[1].SetActive(true);
                AvatarInformation.information.currentVersion = "Old";
            }
        }
        catch
        {
            updateButton[0].SetActive(false);
            updateButton[1].SetActive(false);
            Debug.Log("No internet connection");
        }
    }

    /// <summary>
    /// Starts a fetch only when none is tracked, so repeated calls do not overlap.
    /// </summary>
    public void StartGettingTime(int prizeTimer)
    {
        if (GettinTime == null)
        {
            GettinTime = StartCoroutine(GetNistTime(prizeTimer));
        }
    }

    public IEnumerator GetNistTime(int prizeTime)
    {
        yield return new WaitForSeconds(1);
        // The local time is only a starting value; a missing Date header exits before it is used.
        DateTime nuDate = DateTime.Now;
        WWW www = new WWW("https://game-site.example/");
        CheckinWW = StartCoroutine(ReturnWWW(www));
        while (!www.isDone)
        {
            yield return null;
        }
        // The watchdog is stopped once the request finishes, so it cannot report a timeout
        // afterwards.
        if (CheckinWW != null)
        {
            StopCoroutine(CheckinWW);
            CheckinWW = null;
        }

        bool gotNetTime = false;
        if (www.responseHeaders.Count > 0)
        {
            foreach (KeyValuePair<string, string> pair in www.responseHeaders)
            {
                if (gotNetTime)
                    break;
                if (pair.Key == "DATE")
                {
                    // Parses the HTTP date layout with the invariant culture. AssumeUniversal
                    // treats the value as UTC and converts it to the device's local time, so the
                    // TimeOfDay below is local; ParseExact throws on any other layout.
                    nuDate = DateTime.ParseExact(pair.Value, "ddd, dd MMM yyyy HH:mm:ss 'GMT'", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeUniversal);
                    gotNetTime = true;
                    Debug.Log(pair.Value + "=" + pair.Key);
                }
            }
        }
        // Without a Date header the fetch reports done with prizeTimeGet -1, which StartStartWait
        // reads as failure.
        if (!gotNetTime)
        {
            GettinTime = null;
            prizeMan.gotTime = true;
            AvatarInformation.information.prizeTimeGet = -1;
            yield break;
        }

        System.TimeZone timeZone = System.TimeZone.CurrentTimeZone;
        int serverTime = 0;
        // IntParseFast keeps only the digits, so a time of day of 13:05:07 gives 130507.
        string timeOfDay = nuDate.TimeOfDay.ToString();
        serverTime = IntParseFast(timeOfDay);
        if (serverTime == 0)
        {
            yield return null;
        }

        AvatarInformation.information.prizeTimeNow = serverTime;
        // The difference from the previous reading is stored on ExtraSaves.info before the new
        // reading replaces it.
        ExtraSaves.info.internetStartTimeDifference = serverTime - ExtraSaves.info.internetStartTimeLast;
        ExtraSaves.info.internetStartTimeLast = serverTime;
        if (AvatarInformation.information.prizeTimeNow < 60000 && AvatarInformation.information.prizeTimeGet > 240000)
        {
            AvatarInformation.information.prizeTimeNow += 240000;
        }
        // A new target of now plus prizeTime is set when none is pending (0 or less, as after a
        // kill) or when the device's standard time-zone name differs from the one saved with the
        // target.
        if (AvatarInformation.information.prizeTimeGet <= 0 || AvatarInformation.information.prizeTimezone != timeZone.StandardName)
        {
            AvatarInformation.information.prizeTimezone = timeZone.StandardName;
            AvatarInformation.information.prizeTimeGet = AvatarInformation.information.prizeTimeNow + prizeTime;
        }
        prizeMan.gotTime = true;
        GettinTime = null;
        Debug.Log("UTC Offset : " + utcOffset);
        yield break;
    }
    /// <summary>
    /// If the request is still pending after five seconds and a fetch is tracked, it stops that
    /// fetch and reports failure the same way a missing Date header does.
    /// </summary>
    IEnumerator ReturnWWW(WWW ww)
    {
        yield return new WaitForSeconds(5);
        if (!ww.isDone && GettinTime != null)
        {
            StopCoroutine(GettinTime);
            GettinTime = null;
            prizeMan.gotTime = true;
            AvatarInformation.information.prizeTimeGet = -1;
        }
        CheckinWW = null;
    }

    private static bool RemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        // If there are no errors, pass it on
        if (sslPolicyErrors == SslPolicyErrors.None)
        {
            return (true);
        }

        // Prepare init boolean
        bool certStatus = true;

        // Prepare the nagging
        string certErrorMessage = "The server could not be validated for the following reason(s):\r\n";

        // Check flag : 1 - Certificate not available
        if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) == SslPolicyErrors.RemoteCertificateNotAvailable)
        {
            certErrorMessage += "\r\n    -The server did not present a certificate.\r\n";
            certStatus = false;
        }
        else
        {
            // Check flag : 2 - Certificate name mismatch
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) == SslPolicyErrors.RemoteCertificateNameMismatch)
            {
                certErrorMessage += "\r\n    -The certificate name does not match the authenticated name.\r\n";
                certStatus = false;
            }

            // Check flag : 3 - Certificate chain errors
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) == SslPolicyErrors.RemoteCertificateChainErrors)
            {
                foreach (X509ChainStatus status in chain.ChainStatus)
                {
                    if ((status.Status != X509ChainStatusFlags.RevocationStatusUnknown) && (status.Status != X509ChainStatusFlags.OfflineRevocation))
                    { break; }

                    // Build up the nagging message
                    if (status.Status != X509ChainStatusFlags.NoError)
                    {
                        certErrorMessage += "\r\n    -" + status.StatusInformation;
                        certStatus = false;
                    }
                }
            }
        }

        if (certStatus == false)
        {
            certErrorMessage += "\r\nDo you wish to override the security check?";
        }
        return certStatus;
    }

    /// <summary>
    /// Builds an integer from every decimal digit in order and skips all other characters;
    /// "00:10:30" gives 1030. The result is also kept in tempTime.
    /// </summary>
    private int IntParseFast(string value)
    {
        int result = 0;
        for (int i = 0; i < value.Length; i++)
        {
            if (char.IsDigit(value[i]))
            {
                char letter = value[i];
                result = 10 * result + (int)char.GetNumericValue(letter);
            }
        }
        tempTime = result;
        return result;
    }
}
