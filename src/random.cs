/*
 * On each enable, gives children random local x in -3 to 2.5 and local y of i * 5.
 */
using UnityEngine;

public class random : MonoBehaviour {

    private void OnEnable()
    {
        for (int i = 0; i<transform.childCount; i += 1)
        {
            transform.GetChild(i).transform.localPosition = new Vector3(Random.Range(-3.0f, 2.5f), i * 5, 0.0f);
        }
    }
}
