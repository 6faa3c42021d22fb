using UnityEngine;

public class NoCloudHelper : MonoBehaviour {

	public GameObject noCloudDialog;
	// Update is called once per frame
	void Update () 
	{
	    // Checked every frame; going offline hides this object and shows the dialog in its place.
	    if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			gameObject.SetActive(false);
			noCloudDialog.SetActive(true);
		}
	}
}
