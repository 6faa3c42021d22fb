/*
 * Each call sets the parent sprite to white at alpha i, then raises i by 0.01.
 */
using UnityEngine;

public class SpriteRendereOpacityIncrease : MonoBehaviour {

	float i = 0;
	GameObject other;

	public void increaseTransparency(Collider other)
    {
		other.GetComponentInParent<SpriteRenderer>().color = new Color(1,1,1,i); 
			
			i += 0.01f;
		
    }
}
