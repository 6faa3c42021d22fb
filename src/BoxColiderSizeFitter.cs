/*
 * On every enable, matches the box collider's x size to the RectTransform's width and keeps its y
 * and z sizes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoxColiderSizeFitter : MonoBehaviour {
    RectTransform rect;
    BoxCollider boxColider;

    // Use this for initialization
    void OnEnable () {
        rect = gameObject.GetComponent<RectTransform>();
        boxColider = gameObject.GetComponent<BoxCollider>();
        StartCoroutine("FindWidth");
	}

    IEnumerator FindWidth()
    {
        // Waiting until the end of the frame lets the width that is read reflect that frame's
        // layout.
        yield return new WaitForEndOfFrame ();

        if (rect != null && boxColider != null)
            boxColider.size = new Vector3(rect.rect.width, boxColider.size.y, boxColider.size.z);
    }
}
