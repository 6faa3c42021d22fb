/*
 * Plays a one-off camera tutorial. After 2 seconds the main camera moves toward kljuc until its z
 * reaches 4, pauses, and returns to the origin. It then marks hint steps 0 to 2 done and hides the
 * zoom pointer.
 */
using System.Collections;
using UnityEngine;

public class ZoomTutorial : MonoBehaviour
{
    /// <summary>
    /// Cached Camera.main; "new" hides the inherited Component.camera member.
    /// </summary>
    new Camera camera;
    public Transform kljuc;

    public GameObject pointerZoom;

    public float speed;

    void Start()
    {
        camera = Camera.main;
        StartCoroutine(ZoomInToKey());
    }

    void Update()
    {
        
    }

    IEnumerator ZoomInToKey()
    {
        yield return new WaitForSeconds(2f);
        while(camera.transform.position.z < 4f)
        {
            Debug.Log("ZoomIn z=" + camera.transform.position.z);
            // Moves at most 0.135 units per physics step, so speed follows the fixed timestep
            // rather than frame rate; kljuc must sit at z 4 or more for this loop to end.
            camera.transform.position = Vector3.MoveTowards(camera.transform.position, kljuc.transform.position, 0.135f);
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(0.6f);
        // Exact equality ends this loop because MoveTowards returns the target itself once it is
        // within one step.
        while (camera.transform.position != Vector3.zero)
        {
            Debug.Log("ZoomOut z=" + camera.transform.position.z);
            camera.transform.position = Vector3.MoveTowards(camera.transform.position, Vector3.zero, 0.135f);
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(1f);
        HintWithAssets.instance.SetStepDone(0);
        HintWithAssets.instance.SetStepDone(1);
        HintWithAssets.instance.SetStepDone(2);
        pointerZoom.SetActive(false);
    }
}
