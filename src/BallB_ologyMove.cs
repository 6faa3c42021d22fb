using UnityEngine;

public class BallBıologyMove : MonoBehaviour
{
    /// <summary>
    /// Start and Update are empty, so only this array is used.
    /// </summary>
    public GameObject[] poınts;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
