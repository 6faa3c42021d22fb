/*
 * On Start, places the object at the main camera's top-right viewport corner at its current depth,
 * then shifts it left by odstojanjeDesno and down by odstojanjeGore.
 */
using UnityEngine;

public class ZalepiDesnoGore : MonoBehaviour
{

    public float odstojanjeDesno;
    public float odstojanjeGore;


    float xPoz;
    float yPoz;

    void Start()
    {
        Vector3 vec = new Vector3(1, 1, transform.position.z - Camera.main.transform.position.z);

        Vector3 newPosition = Camera.main.ViewportToWorldPoint(vec);

        newPosition.x -= odstojanjeDesno;
        newPosition.y -= odstojanjeGore;

        transform.position = newPosition;

    }

    void Update()
    {
        
    }
}
