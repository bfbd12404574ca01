/*
 * Spins the object about its local z axis while spin is set, and eases it back to its starting
 * rotation once spin is cleared.
 */
using UnityEngine;

public class GearSpin : MonoBehaviour {
	Vector3 startRot;

	public bool spin = true;

	public float speed = 1f;

	void Awake () {
		startRot = transform.localEulerAngles;
	}

	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
		if(spin) {
			transform.Rotate(0, 0, speed);
		}

		if (!spin && transform.localEulerAngles != startRot) {
			transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(startRot), Time.deltaTime * 10);
		}

	}
}
