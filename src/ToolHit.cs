/*
 * Swings the object about its local z axis along a sine curve, after a random start delay.
 */
using UnityEngine;

public class ToolHit : MonoBehaviour
{
	public float angle;
	public float period;
	private float time;
	private float startDelay;
	// Use this for initialization
	void Start () {
		// The integer overload of Random.Range excludes the max, so the delay is 0 or 1 second.
		startDelay = Random.Range (0, 2);
		Animation ();
	}
	
	// Update is called once per frame
	void Update () {

		if (startDelay <= 0) 
		{
			Animation ();
		} 
		else 
		{
			startDelay -= Time.deltaTime;	
		}
		
	}


	void Animation()
	{
		time = time+Time.deltaTime;
		float swing = Mathf.Sin (time / period);
		transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, swing * angle));
	}
		
}
