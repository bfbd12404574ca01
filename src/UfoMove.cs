/*
 * Moves the object in a circle of radius rad around its starting position in the horizontal plane
 * at one radian per second, keeping its height fixed.
 */
using UnityEngine;

public class UfoMove : MonoBehaviour {

	Quaternion rotation;
	public float radius;
	public float currentRotation;
	public float timer;
	public float angle;
	public float rad = 30f;

	public float centerx;
	public float centery;
	public float centerz;

	// Use this for initialization
	void Start () 
	{
		centerx = transform.position.x;
		centery = transform.position.y;
		centerz = transform.position.z;

	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		angle = timer;
		transform.position = new Vector3 (centerx +  Mathf.Sin (angle)* rad ,centery, centerz + Mathf.Cos (angle) * rad); 
	}
}
