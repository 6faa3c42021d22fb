/*
 * Destroys its own GameObject delay seconds after Start, one second by default.
 */
using UnityEngine;

public class DestroyAfter : MonoBehaviour
{
    public float delay = 1;
	void Start ()
	{
	    Destroy(gameObject, delay);
	}
}
