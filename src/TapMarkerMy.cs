/*
 * Floats a spawned marker upward at a random whole-number speed from 20 to 24, drifting sideways
 * with device tilt. It fades out and is destroyed once its lifetime ends and its audio has
 * stopped.
 */
using UnityEngine;


public class TapMarkerMy : MonoBehaviour {

    private float ranSpeed;    // Use this for initialization
    private Animator anim;

    [SerializeField]
    public float destroyTimeMax = 10;
    private float destroyTime = 3;

	 void Awake(){
		anim = GetComponent<Animator>();
	}

    void Start () {
        // Lifetime scales with the marker's x scale: a scale of 0.5 with destroyTimeMax 10 gives 5
        // seconds.
        destroyTime = destroyTimeMax * transform.localScale.x;
        ranSpeed = Random.Range(20, 25);
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 moveDirection = Input.acceleration;
        moveDirection.z = 0;

        moveDirection.y = ranSpeed;
        Vector3 end = transform.position + moveDirection;
        transform.position = Vector3.MoveTowards(transform.position, end, Time.deltaTime * (ranSpeed));

        destroyTime -= Time.deltaTime;
        if (destroyTime <= 0f && !GetComponent<AudioSource>().isPlaying)
        {
            anim.SetBool("FadeAway", true);
            Destroy(gameObject,1f);
        }
	}
}
