/*
 * Switches two, three or four assigned objects in a single call, flipping each one on its own from
 * its activeSelf flag. Objects that start in different states therefore stay out of step and do
 * not all end up on or all off. The methods differ only in how many of object1 to object4 they
 * touch, in that order. An unassigned field that a method reaches throws there, after the earlier
 * objects have already flipped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ActivateGameobjects3 : MonoBehaviour
{
    public GameObject object1;
    public GameObject object2;
    public GameObject object3;
    public GameObject object4;

    public void Activate2Objects()
    {
        if (object1.activeSelf)
        {
            object1.SetActive(false);
        }
        else
        {
            object1.SetActive(true);
        }

        if (object2.activeSelf)
        {
            object2.SetActive(false);
        }
        else
        {
            object2.SetActive(true);
        }
    }

    /// <summary>
    /// Touches object1 to object3 only, so object4 keeps its current state.
    /// </summary>
    public void ActivateObjects()
    {
        if (object1.activeSelf)
        {
            object1.SetActive(false);
        }
        else
        {
            object1.SetActive(true);
        }

        if (object2.activeSelf)
        {
            object2.SetActive(false);
        }
        else
        {
            object2.SetActive(true);
        }

        if (object3.activeSelf)
        {
            object3.SetActive(false);
        }
        else
        {
            object3.SetActive(true);
        }
    }

    /// <summary>
    /// Flips all four fields, so every one of them must be assigned.
    /// </summary>
    public void Activate4Objects(){

        if (object1.activeSelf)
        {
            object1.SetActive(false);
        }
        else
        {
            object1.SetActive(true);
        }

        if (object2.activeSelf)
        {
            object2.SetActive(false);
        }
        else
        {
            object2.SetActive(true);
        }

        if (object3.activeSelf)
        {
            object3.SetActive(false);
        }
        else
        {
            object3.SetActive(true);
        }

        if (object4.activeSelf)
        {
            object4.SetActive(false);
        }
        else
        {
            object4.SetActive(true);
        }


    }
}
