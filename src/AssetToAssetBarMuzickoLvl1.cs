/*
 * Animates a scene object into its asset bar slot. AddToAssetAnimStart, called by the asset bar,
 * first scales the scene object up to sceneScale + 0.5. It then moves the object toward the slot
 * while shrinking it to the bar scale. On arrival it hides the scene objects and shows the bar
 * item. Start must run first so that the scale-up target and speeds are set.
 */
using UnityEngine;
using UnityEngine.Events;

public class AssetToAssetBarMuzickoLvl1 : MonoBehaviour {

	public GameObject objInAssets;
	public GameObject otherObjectOnScene;
	public Vector3 startScaleForAssetBarOut;
	public Vector3 sceneScale;
	public UnityEvent onAddingToAsset;

	private bool scaleUp;
	private bool addAnim;
	private float startTime;
	private float speed;
	private float speedUp;
	private Vector3 scaleUpSize;

	void Start () {
		scaleUpSize = sceneScale + new Vector3(0.5f,0.5f,0.5f);
		speedUp = 1.005f;
		speed =  0.2f;
		// Hands both scales to the bar item under the slot's first child.
		objInAssets.transform.GetChild(0).GetComponent<AssetBarItemMuzickoLvl1>().SetSceneAndStartScale(sceneScale,startScaleForAssetBarOut);
	}
	
	// Update is called once per frame
	void Update () {
		if(addAnim)
		{
			// Grows by 0.2 per second since the current phase began, so one second in gives 0.2.
			// Each Lerp starts from the current value, so the motion eases in as the fraction
			// rises.
			float fracJourney = (Time.time -startTime) * speed;
			AddingToAssetsAnimation(fracJourney);
		}
	}

	private void AddingToAssetsAnimation(float lerp)
	{
		if(scaleUp)// ScaleUpOnScene
		{
			otherObjectOnScene.transform.localScale = Vector3.Lerp(otherObjectOnScene.transform.localScale, scaleUpSize,lerp*3);
			// The scale-up phase ends once x scale is within 0.01 of the target. startTime is
			// reset so the move phase starts from fraction 0.
			if(otherObjectOnScene.transform.localScale.x > scaleUpSize.x - 0.01f)
			{
				scaleUp = false;
				startTime = Time.time;
			}
		}
		else
		{
			if(otherObjectOnScene.transform.position != objInAssets.transform.position)
				{
				Vector3 scaleToWorldSpaseMini = startScaleForAssetBarOut;
				otherObjectOnScene.transform.position = Vector3.Lerp(otherObjectOnScene.transform.position,objInAssets.transform.position,lerp*speedUp);
				otherObjectOnScene.transform.localScale = Vector3.Lerp(otherObjectOnScene.transform.localScale, scaleToWorldSpaseMini,lerp);
					// Arrival is judged on x distance only, within 0.3. Deactivating this object
					// also stops Update, which ends the animation.
					if(Mathf.Abs(otherObjectOnScene.transform.position.x - objInAssets.transform.position.x) < 0.3f)
					{
						otherObjectOnScene.SetActive(false);
						gameObject.SetActive(false);
						objInAssets.transform.GetChild(0).gameObject.SetActive(true);
						addAnim = false;
						objInAssets = null;
					}
				}
				
		}
	}
	public void AddToAssetAnimStart()
	{
		onAddingToAsset.Invoke();
		DestroyCollider();
		// With no separate scene object this object animates itself. Otherwise its own sprites are
		// hidden and the other object appears in its place.
		if(otherObjectOnScene == null)
		{
			otherObjectOnScene = gameObject;
		}
		else
		{
			foreach(SpriteRenderer obj in transform.GetComponentsInChildren<SpriteRenderer>())
			{
				obj.enabled = false;
			}
			otherObjectOnScene.transform.position = transform.position;
			otherObjectOnScene.SetActive(true);
		}
		scaleUp =  true;
		startTime = Time.time;
		transform.GetComponent<SpriteRenderer>().sortingOrder = 5;
		addAnim = true;
	}

	private void DestroyCollider()
	{
		GetComponent<Collider>().enabled = false;
	}
		
}
