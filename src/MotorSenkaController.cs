/*
 * Fades the shadow sprite as the object rises and keeps the shadow's y fixed at offset.
 */
using UnityEngine;

public class MotorSenkaController : MonoBehaviour {
    public GameObject senka;
    private SpriteRenderer sr;
    public float offset;
    // Use this for initialization
    void Start () {
        sr = senka.GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        // With a = y + 2, alpha is 0.6 − a below 0.5 and 0 otherwise. For example, y −1.7 gives
        // alpha 0.3.
        float a = transform.position.y + 2f;
        if (a < .5f) {
            Color clr = sr.color;
            clr.a = .6f - a;
            sr.color = clr;
        } else {
            Color clr = sr.color;
            clr.a = 0;
            sr.color = clr;
        }

        Vector3 v = senka.transform.position;
        v.y = offset;
        senka.transform.position = v;
    }
}
