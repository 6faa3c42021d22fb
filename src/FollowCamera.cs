using UnityEngine;

public class FollowCamera : MonoBehaviour
{

	// Update is called once per frame
	private void Update()
	{
		// Scales the parent linearly with camera z: z = 0 gives 1, z = -8 gives 1.5.
		float scale = (Camera.main.transform.localPosition.z * -0.0625f) + 1f;
		this.transform.parent.localScale = new Vector3(scale, scale, 1);
	}
}
