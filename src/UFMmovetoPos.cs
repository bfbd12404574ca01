/*
 * Moves the object in a loop. The RandomEncounter coroutine waits a random time, then RandomPos
 * restores health and picks one of three targets. Update moves the object there, then starts the
 * wave and the five-second GetAway timer. RandomPosAway then picks one of three away targets, and
 * arriving there restarts the wait. The moveToPos and moveToPosAway flags choose which movement
 * Update runs, and TakeDamage calls RandomPosAway directly when health runs out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UFMmovetoPos : MonoBehaviour {
	public WavesUFM waves;
	public Transform target1;
	public Transform target2;
	public Transform target3;

	public Transform targetaway1; 
	public Transform targetaway2; 
	public Transform targetaway3; 

	public Transform actualTarget;
	public float speed;
	public int moveToPos;
	public int moveToPosAway;
	public float timerMin;
	public float timerMax;

	public float closeEnough = 0.001f;

	void Start () 
	{
		StartCoroutine ("RandomEncounter");
	}

	// Update is called once per frame
	void Update () 
	{
		if (moveToPos == 1) 
		{
			float step = speed * Time.deltaTime;
			transform.position = Vector3.MoveTowards (transform.position, actualTarget.position, step);
			// Arrival cancels the pending encounter timer and sets doWave, so WavesUFM starts its
			// pulse.
			if (Vector3.Distance (transform.position, actualTarget.position) <= closeEnough) 
			{
				StopCoroutine ("RandomEncounter");
				moveToPos = 0;
				StartCoroutine ("GetAway");
				waves.doWave = 1;
			}
		}

		if (moveToPosAway == 1) 
		{
			float step = speed * Time.deltaTime;
			transform.position = Vector3.MoveTowards (transform.position, actualTarget.position, step);
			if (Vector3.Distance (transform.position, actualTarget.position) <= closeEnough) 
			{
				// Arrival away cancels any GetAway timer still pending and restarts the random
				// wait.
				StopCoroutine ("GetAway");
				moveToPosAway = 0;
				StartCoroutine ("RandomEncounter");
			}
		}
	}



	public void MoveToPos ()
	{
		float step = speed * Time.deltaTime;
		transform.position = Vector3.MoveTowards (transform.position, actualTarget.position, step);
	}

	public void RandomPos()
	{

		//actual ufm health
		if (GetComponent<Button> ().interactable == false) 
		{
			GetComponent<Button> ().interactable = true;
			GetComponent<UFMTakeDamage> ().health = 100 + GetComponent<UFMTakeDamage> ().extrahealth;
			GetComponentInChildren<Slider> ().maxValue = 100 + GetComponent<UFMTakeDamage> ().extrahealth;
			GetComponentInChildren<Slider> ().value = 100 + GetComponent<UFMTakeDamage> ().extrahealth;			
		}

		// target spawn
		float rand = Random.Range (1, 4);
		if (rand == 1) 
		{
			actualTarget = target1;
		}
		else if (rand == 2) 
		{
			actualTarget = target2;
		}
		else 
		{
			actualTarget = target3;
		}
		moveToPos = 1;
	}

	//move away

	public void RandomPosAway()
	{

		// target spawn
		float rand = Random.Range (1, 4);
		if (rand == 1) 
		{
			actualTarget = targetaway1;
		}
		else if (rand == 2) 
		{
			actualTarget = targetaway2;
		}
		else 
		{
			actualTarget = targetaway3;
		}
		moveToPos = 0;
		moveToPosAway = 1;
	}


	IEnumerator RandomEncounter ()
	{
		float randomValue = Random.Range (timerMin, timerMax);
		Debug.Log ("randomValue "+ randomValue);
		yield return new WaitForSeconds (randomValue);

		RandomPos ();

	}

	IEnumerator GetAway ()
	{
		yield return new WaitForSeconds (5);
		RandomPosAway ();	

	}
}
