/*
 * Walks this object out and back along five waypoint transforms, pausing at each end and setting
 * an animator integer parameter named by animationID. destinationNr is the index of the next
 * waypoint to take, counting up to 5 on the way out and down to -1 on the way back. WaitaSec holds
 * the walker for waitTime, then sets the walking animation value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class WaterBoy : MonoBehaviour {

    public float speed;
    public string type;
    public float waitTime;

    public Transform target;
    private float distance;
    /// <summary>
    /// True while walking back from the last waypoint toward the first.
    /// </summary>
    private bool goBack = false;
    public Transform destination1;
    public Transform destination2;
    public Transform destination3;
    public Transform destination4;
    public Transform destination5;
    public Transform[] destinations;
    public int destinationNr;
    private int destinationCurrent;
    private Animator animator;
    public string animationID;
   
    /// <summary>
    /// Blocks picking a new waypoint until WaitaSec finishes.
    /// </summary>
    private bool waitALittle = true;

    void Start()
    {
        animator = GetComponentInChildren<Animator>();
        destinations = new Transform[5];
        destinations[0] = destination1;
        destinations[1] = destination2;
        destinations[2] = destination3;
        destinations[3] = destination4;
        destinations[4] = destination5;
        target = destinations[0];

        StartCoroutine("WaitaSec");
    }

    void FixedUpdate()
    { 
        // Unity converts target to false when no waypoint is set; this selection runs both before
        // and after movement, so a new waypoint is picked in the same step one is reached.
        if (target == false && waitALittle == false && goBack == false)
        {
            target = destinations[destinationNr];
            destinationNr = destinationNr + 1;
        }
        if (target == false && waitALittle == false && goBack == true)
        {
            target = destinations[destinationNr];
            destinationNr = destinationNr - 1;
        }
        if (target == true)
        {
            Vector3 direction = target.position - transform.position;
            float distanceThisFrame = speed * Time.deltaTime;
            if (direction.magnitude <= distanceThisFrame)
            {
                // -1 means destinations[0] was the last target on the way back: animation value 0,
                // a pause, then the walk out again from index 0.
                if (destinationNr == -1 && direction.magnitude <= distanceThisFrame)
                {
                    animator.SetInteger(animationID, 0);
                    waitALittle = true;
                    target = null;
                    goBack = false;
                    destinationNr = 0;
                    StartCoroutine("WaitaSec");
                }

                // 5 means destinations[4] was reached on the way out: animation value 2, a pause,
                // then the walk back starting at index 4.
                if (destinationNr == 5 && direction.magnitude <= distanceThisFrame)
                {
                    animator.SetInteger(animationID, 2);
                    goBack = true;
                    waitALittle = true;
                    target = null;
                    destinationNr = 4;
                    StartCoroutine("WaitaSec");
                }
                else

                {
                    target = null;
                }
            }
            else
            {
                transform.Translate(direction.normalized * distanceThisFrame, Space.World);
            }
        }

        if (target == false && waitALittle == false && goBack == false)
        {
            target = destinations[destinationNr];
            destinationNr = destinationNr + 1;
        }
        if (target == false && waitALittle == false && goBack == true)
        {
            target = destinations[destinationNr];
            destinationNr = destinationNr - 1;
        }
    }

    IEnumerator WaitaSec()
    {

        yield return new WaitForSeconds(waitTime);
        // After the far-end pause destinationNr is still 4, so the return walk gets animation
        // value 3; every other pause resumes with 1.
        if (destinationNr == 4)
        {
            animator.SetInteger(animationID, 3);
        }
        else
        {
        animator.SetInteger(animationID, 1); 
        }
        waitALittle = false;
        yield return null;
        
    }

    



}
