/*
 * Opens a tweet composer in the browser, prefilled with the name line, description, store link and
 * video link, each on its own line.
 */
using UnityEngine;

public class TwitterButton : MonoBehaviour {

    public const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    public const string TWITTER_LANGUAGE = "en";

    public string APP_STORE_LINK_ANDROID = "https://play.google.com/store/apps/details?id=com.example.TapnBuild2&hl=en";
    public string twitterNameParameter = "Check this amazing game!";
    public string twitterDescriptionParam = string.Empty;
    public string YOUTUBE_LINK = "https://youtu.be/VIDEO_ID";


    public void Tweet()
    {
        // The whole text is URL-escaped as one text parameter, so line breaks and spaces survive
        // the query string.
        Application.OpenURL(TWITTER_ADDRESS +
                            "?text=" + WWW.EscapeURL(twitterNameParameter + "\n" + twitterDescriptionParam + "\n" + APP_STORE_LINK_ANDROID + "\n" + YOUTUBE_LINK));
    }
}
