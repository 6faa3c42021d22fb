/*
 * After MoveJabuka is called, moves this object toward newPos at speed units per second. On
 * arrival it shows senka and trava and stops.
 */
using UnityEngine;

public class Jabuka : MonoBehaviour
{
    public GameObject senka;
    public GameObject trava;

    public float speed;

    public Transform newPos;

    bool move;

    // Update is called once per frame
    void Update()
    {
        if (move)
        {
            // Scaled by deltaTime, so the speed does not depend on frame rate. MoveTowards reaches
            // the target exactly, which ends the move.
            transform.position = Vector3.MoveTowards(transform.position, newPos.position, speed*Time.deltaTime);
            if (transform.position == newPos.transform.position)
            {
                senka.SetActive(true);
                trava.SetActive(true);
                move = false;
            }
        }
    }


    public void MoveJabuka()
    {
        move = true;
    }
}
