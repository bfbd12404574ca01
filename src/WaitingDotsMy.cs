/*
 * Animates a waiting indicator by adding a dot to this object's Text every speed seconds and
 * clearing it once it reaches maxDots characters.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WaitingDotsMy : MonoBehaviour
{
    Text txt;
    public int maxDots = 10;
    public float speed = 0.5f;

    void Awake()
    {
        txt = GetComponent<Text>();
    }

    private IEnumerator Dotting()
    {
        while(true)
        {
            yield return new WaitForSeconds(speed);
            if (txt.text.Length >= maxDots)
            {
                txt.text = String.Empty;
            }
            txt.text += ".";
        }
    }

    void OnEnable()
    {
        // Disabling the object stops its coroutines, so each enable starts the loop again.
        StartCoroutine("Dotting");
    }
}
