/*
 * Rocks the object around z at z degrees per second and reverses after each random 0.75 to 1.75 s
 * interval. x and y stay 0.
 */
using UnityEngine;

public class rotate : MonoBehaviour
{
    private float x;
    private float y;
    public float z = 1f;
    public float time = 1f;

    private void Update()
    {
        transform.Rotate(x, y, z * Time.deltaTime);
        time -= Time.deltaTime;
        if (time <= 0)
        {
            z *= -1f;
            time = Random.Range(0.75f, 1.75f);
        }
    }

}
