/*
 * Runs a grow-and-shrink pulse on the object's y scale whenever doWave is 1, which UFMmovetoPos
 * sets on arrival at a target.
 */
using UnityEngine;

public class WavesUFM : MonoBehaviour 
{
	Quaternion rotation;
	public int shrink;
	public float timer;
	public float angle;
	public float rad;

	public float centerx;
	public float centery;
	public float centerz;
	public float centerHeight;

	public float resizeSpeed;
	public float maxSize;
	public int doWave;

	// Use this for initialization
	void Start () 
	{
		centerx = transform.position.x;
		centery = transform.position.y;
		centerz = transform.position.z;
		shrink = 0;
	}

	// Update is called once per frame
	void Update () 
	{
		if (doWave == 1) 
		{
			StartWave ();
		}
	}

	public void ResizeBigger()
	{
		transform.localScale = transform.localScale + new Vector3 (0, resizeSpeed*Time.deltaTime);
		if (transform.localScale.y >= maxSize) 
		{
			shrink = 1;
		}

	}
	public void ResizeSmaller()
	{
		transform.localScale = transform.localScale - new Vector3 (0, resizeSpeed*Time.deltaTime);
		if (transform.localScale.y <= 1) 
		{
			doWave = 0;
			shrink = 2;
		}
	}
	public void StartWave ()
	{
		timer += Time.deltaTime;
		angle = timer;
		// shrink cycles through three states. At 0 it grows until y reaches maxSize. At 1 it
		// shrinks until y is 1 or less, then clears doWave. At 2 it resets to 0 on the next pulse,
		// so it grows again.
		if (shrink == 2) 
		{
			shrink = 0;
		}
		if (shrink == 1) 
		{
			ResizeSmaller();
		}
		if (shrink == 0) 
		{
			ResizeBigger();
		}


	}

}
