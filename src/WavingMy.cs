/*
 * Rocks the object back and forth around its local z axis to about plus and minus amount degrees,
 * keeping its starting x and y rotation. It picks a new random amount and speed at each turn.
 */
using UnityEngine;

public class WavingMy : MonoBehaviour
{
    float amount;
    public float speedMax = 10;
    public float speedMin = 5;
    public float amountMax = 10;
    public float amountMin = 5;
    float speed = 1;
    float curRot;
    bool left;
    float[] startRots = new float[2];

    void Awake()
    {
        startRots[0] = transform.localEulerAngles.x;
        startRots[1] = transform.localEulerAngles.y;
        amount = Random.Range(amountMin, amountMax);
        speed = Random.Range(speedMin, speedMax);
    }

    void Update()
    {
        if (left)
        {
            curRot = transform.localEulerAngles.z;
            curRot -= Time.deltaTime * speed;

            transform.localEulerAngles = new Vector3(startRots[0], startRots[1], curRot);

            // Euler z reads back between 0 and 360, so a leftward swing past zero appears near
            // 360. With amount 7 the turn comes at 353 or below, and the check for above 180 keeps
            // small positive angles from triggering it.
            if (curRot <= (360 - amount) && curRot > 180)
            {
                left = false;
                amount = Random.Range(amountMin, amountMax);
                speed = Random.Range(speedMin, speedMax);
            }
        }
        else
        {
            curRot = transform.localEulerAngles.z;
            curRot += Time.deltaTime * speed;

            transform.localEulerAngles = new Vector3(startRots[0], startRots[1], curRot);

            // Likewise, the rightward turn needs a small positive angle, below 180, that has
            // reached amount.
            if (curRot >= amount && curRot < 180)
            {
                left = true;
                amount = Random.Range(amountMin, amountMax);
                speed = Random.Range(speedMin, speedMax);
            }
        }
    }
}
