/*
 * Runs a scale that holds the last object to enter its trigger. Check schedules Return, which
 * relinks and reactivates one of three named objects and resets the scale's collider and first
 * three children. Return then hides that object at the origin and decrements the shared counter.
 */
using UnityEngine;

public class Vaga : MonoBehaviour
{
    public GameObject otherObj;
    public AssetBar ab;
    
    

    public GameObject[] assets;

    /// <summary>
    /// Delay in seconds before Return runs.
    /// </summary>
    public float timeToReturn = 1f;
    public void Check()
    {
        Invoke("Return", timeToReturn);
    }

    void Return()
    {
        // A null object maps to a null case, so no branch runs and nothing is dereferenced.
        switch (otherObj != null ? otherObj.name : null)
        {
            case "BelaCinijaMove":
                // All three names get the same handling: the object becomes the item of its asset
                // bar entry again, and its capsule collider is turned back on.
                otherObj.GetComponent<AssetItemMouseController>().asset.GetComponent<AssetBarItem>().item = otherObj;
                otherObj.GetComponent<CapsuleCollider>().enabled = true;
                otherObj.SetActive(true);
                break;
            case "CrvenaCinijaMove":
                otherObj.GetComponent<AssetItemMouseController>().asset.GetComponent<AssetBarItem>().item = otherObj;
                otherObj.GetComponent<CapsuleCollider>().enabled = true;
                otherObj.SetActive(true);
                break;
            case "PlavaCinijaMove":
                otherObj.GetComponent<AssetItemMouseController>().asset.GetComponent<AssetBarItem>().item = otherObj;
                otherObj.GetComponent<CapsuleCollider>().enabled = true;
                otherObj.SetActive(true);
                break;
        }

        GetComponent<BoxCollider>().enabled = true;

        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);

        // The object is hidden, moved to the world origin and forgotten; the counter drops only
        // when an object was held.
        if(otherObj!=null)
        {
            otherObj.SetActive(false);
            otherObj.transform.position = Vector3.zero;
            otherObj = null;

            AssetItemMouseController.counter--;
        }

        // Sets the hint delay to zero.
        HintWithAssets.instance.SetDelay(0);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the most recent entry is kept, so an earlier object is overwritten.
        otherObj = other.gameObject;
    }
}
