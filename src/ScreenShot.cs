/*
 * Saves a screenshot of the game view at four times the screen resolution, then logs it.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour {
    public static string screenshotFilename = "screenshot.png";
    public void TakeScreenShot()
    {
        
        Application.CaptureScreenshot("screenshot.png", 4);
        
        Debug.Log("Screenshot Taken");
    }

    
}
