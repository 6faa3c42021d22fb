/*
 * Plays the animation that carries a scene object into its asset-bar slot. AddToAssetAnimStart
 * raises the event and disables this collider and senka if set. It then picks what to animate:
 * this object, or otherObjectOnScene placed here with this object's sprites hidden. Update then
 * runs AddingToAssetsAnimation each frame in two phases, first a scale-up toward sceneScale plus
 * 0.5, then a move and shrink toward objInAssets. On arrival both objects are deactivated and
 * objInAssets' first child is shown.
 */
using UnityEngine;
using UnityEngine.Events;

public class AssetToAssetbar : MonoBehaviour {

    public GameObject objInAssets;
    public GameObject otherObjectOnScene;
    public GameObject senka;
    public Vector3 startScaleForAssetBarOut;
    public Vector3 sceneScale;
    private bool scaleUp;
    private bool addAnim;
    private float startTime;
    private float speed;
    private float speedUp;
    public UnityEvent onAddToAssetbar;
    private Vector3 scaleUpSize;

    void Start()
    {
        // Example: a sceneScale of (1,1,1) gives a first-phase target of (1.5,1.5,1.5).
        scaleUpSize = sceneScale + new Vector3(0.5f, 0.5f, 0.5f);
        speedUp = 1.01f;
        speed = 0.2f;
        // objInAssets must have a first child carrying AssetBarItem, which receives both scales
        // here.
        objInAssets.transform.GetChild(0).GetComponent<AssetBarItem>().SetSceneAndStartScale(sceneScale, startScaleForAssetBarOut);
    }
    void Update()
    {
        if (addAnim)
        {
                // startTime is reset when the second phase begins, so each phase's factor grows
                // from zero; one second into a phase gives 0.2.
                float lerp = (Time.time - startTime) * speed;
                AddingToAssetsAnimation(lerp);
        }

    }

    void AddingToAssetsAnimation(float lerp)
    {
        if (scaleUp) // scale up
        {
            // Lerp clamps its factor at 1, so with lerp*7 the scale lands on the target once lerp
            // reaches 1/7, about 0.71 seconds in.
            otherObjectOnScene.transform.localScale = Vector3.Lerp(otherObjectOnScene.transform.localScale, scaleUpSize, lerp * 7);
            // Only x is tested. The phase ends within 0.01 of the target and restarts the clock
            // for the move phase.
            if(otherObjectOnScene.transform.localScale.x > scaleUpSize.x - 0.01f)
            {
                scaleUp = false;
                startTime = Time.time;
            }
        } else if(otherObjectOnScene.transform.position != objInAssets.transform.position)
        {
            Vector3 endScale = startScaleForAssetBarOut;
            otherObjectOnScene.transform.position = Vector3.Lerp(otherObjectOnScene.transform.position, objInAssets.transform.position, lerp * speedUp);
            otherObjectOnScene.transform.localScale = Vector3.Lerp(otherObjectOnScene.transform.localScale, endScale, lerp);

            // Arrival ignores z and allows 0.3 on x and y, so the hand-off happens before Lerp
            // reaches the exact position.
            if (Mathf.Abs(otherObjectOnScene.transform.position.x - objInAssets.transform.position.x) < 0.3f &&
               Mathf.Abs(otherObjectOnScene.transform.position.y - objInAssets.transform.position.y) < 0.3f)
            {
                otherObjectOnScene.SetActive(false);
                this.gameObject.SetActive(false);
                objInAssets.transform.GetChild(0).gameObject.SetActive(true);
                addAnim = false;
                objInAssets = null;
            }
        }
    }

    public void AddToAssetAnimStart()
    {
        onAddToAssetbar.Invoke();
        DestroyCollider();

        if(senka != null)
        {
            senka.SetActive(false);
        }
        if (otherObjectOnScene == null)
        {
            otherObjectOnScene = this.gameObject;
        }
        else
        {
            SpriteRenderer[] srOtherObjSen = this.transform.GetComponentsInChildren<SpriteRenderer>();
            foreach(SpriteRenderer sr in srOtherObjSen)
            {
                sr.enabled = false;
            }
            // A separate scene object starts from this object's position, and only it stays
            // visible because this object's sprites were turned off above.
            otherObjectOnScene.transform.position = this.transform.position;
            otherObjectOnScene.SetActive(true);
        }

        scaleUp = true;
        startTime = Time.time;
        // Needs a SpriteRenderer on this object; order 5 draws it over sprites with a lower order
        // in the same sorting layer.
        this.transform.GetComponent<SpriteRenderer>().sortingOrder = 5;
        addAnim = true;
    }

    void DestroyCollider()
    {
        if (this.GetComponent<Collider>() != null)
        {
            this.GetComponent<Collider>().enabled = false;
        }
    }
}
