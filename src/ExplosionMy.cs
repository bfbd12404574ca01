/*
 * Damages each Enemy once through a trigger sphere. The sphere grows at 90 units a second up to
 * radius 45 while more than 0.5 seconds remain, then shrinks. With destroyTime 1, it reaches 45
 * after half a second. The object is destroyed once its time is up and its audio has stopped.
 * tapMarker makes it also drift with device acceleration and display the readings.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplosionMy : MonoBehaviour
{
	private SphereCollider col;

	public float destroyTime = 1f;

	public float explosionDamage = 0.5f;

	public bool doDamage = true;

	public bool tapMarker;

	public List<Transform> hits;

	private float siz = 1f;

	private void Awake()
	{
		col = GetComponent<SphereCollider>();
		hits = new List<Transform>();
	}

	private void Start()
	{
		if (!doDamage)
		{
			// Without damage the collider is switched off entirely.
			col.isTrigger = false;
			col.enabled = false;
		}
	}

	private void Update()
	{
		if (tapMarker)
		{
			float x = Input.acceleration.x;
			float y = Input.acceleration.y;
			float z = Input.acceleration.z;
			InfoPanel.info.ShowInfo("AccelerationEvent :\n" + x + "\n" + y + "\n" + z, 3f);
			Vector3 target = transform.position + Input.acceleration;
			target.z = 0f;
			if (target.y < 0f)
			{
				// The target's y is mirrored to stay non-negative.
				target.y *= -1f;
			}
			transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * 500f);
		}
		destroyTime -= Time.deltaTime;
		if (destroyTime <= 0f && !GetComponent<AudioSource>().isPlaying)
		{
			Object.Destroy(gameObject);
		}
		if (doDamage)
		{
			if (destroyTime <= 0.5f && siz > 0f)
			{
				siz -= Time.deltaTime * 90f;
				col.radius = siz;
			}
			else if (destroyTime > 0.5f && siz < 45f)
			{
				siz += Time.deltaTime * 90f;
				col.radius = siz;
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// The hits list stops one explosion from damaging the same enemy twice.
		if (other.GetComponent<Enemy>() && !hits.Contains(other.transform))
		{
			other.GetComponent<Enemy>().TakeDamage(explosionDamage);
			hits.Add(other.transform);
		}
	}
}
