using UnityEngine;


public class AddShader : MonoBehaviour
{
    /// <summary>
    /// Both lights must be assigned before Start runs.
    /// </summary>
    public Light pointLight;
    public Light directLight;
    Material artRoom;

    /// <summary>
    /// Unity calls this once before the first frame, leaving only the point light's object active.
    /// </summary>
    private void Start()
    {
        pointLight.gameObject.SetActive(true);
        directLight.gameObject.SetActive(false);

    }


}
