/*
 * Moves a projectile toward its target each physics step. When the target is within one step's
 * travel, TargetHit destroys both, and if the target has vanished, only the projectile is
 * destroyed.
 */
using UnityEngine;

public class BulletStartPage : MonoBehaviour 
{
	public float speed;
	public int damage;
	public float slow;
	public float slowduration;
	public Transform target;
	public string type;

	void Start ()
    {
	
    }



    void FixedUpdate()
    {
        if (!target)
        {
			target = null;
            Destroy(gameObject);
            return;
        }
		Vector3 dir = target.position - transform.position;
		float distanceThisFrame = speed * Time.deltaTime;

		// Hitting once within range keeps the projectile from overshooting or oscillating around
		// the target.
		if(dir.magnitude <= distanceThisFrame)
		{
			TargetHit();
			return;
		}
		transform.Translate(dir.normalized * distanceThisFrame, Space.World);
    }

    public void TargetHit()
    {
		Destroy(target.gameObject);
		Destroy(gameObject);
		return;
    }
}
