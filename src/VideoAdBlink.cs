/*
 * Makes the adReady text blink by switching its font style between normal and italic once per
 * second, from a coroutine started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoAdBlink : MonoBehaviour {

    public Text adReady;
    public GameObject adReadyObj;

    // Use this for initialization
    void Start () {

        StartCoroutine("Changefont");
	}

    public IEnumerator Changefont()
    {

        // Loops for as long as the component runs; the first switch comes one second after start.
        while (true)
        {
            yield return new WaitForSeconds(1);
            if(adReady.fontStyle == FontStyle.Normal)
            {
                adReady.fontStyle = FontStyle.Italic;
            }
            else
            {
                adReady.fontStyle = FontStyle.Normal;
            }
        }
        
    }

}
