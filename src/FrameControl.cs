/*
 * Turns vSync off so that Application.targetFrameRate takes effect, capping frames at target.
 */
using UnityEngine;

public class FrameControl : MonoBehaviour
{
	public int target = 300;
	void Start()
    {
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = target;
    }
}
