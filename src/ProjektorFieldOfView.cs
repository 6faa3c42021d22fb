/*
 * Moves the Projektor object at Start to a height that suits the screen aspect ratio, keeping its
 * x and z.
 */
using UnityEngine;

public class ProjektorFieldOfView : MonoBehaviour {

    public GameObject Projektor;
    // Use this for initialization
    void Start () {
        CalculateAssetBar();


    }

    /// <summary>
    /// Reads the ratio already stored in SetCameraFieldOfView.myAspectRatio, so that value must be
    /// set before this Start runs.
    /// </summary>
    private void CalculateAssetBar()
    {
        SetCameraFieldOfView.AspecRatio ar = SetCameraFieldOfView.myAspectRatio;

        // Only world y changes: for example _9_16 puts the projector at y 3.4 while x and z stay
        // as placed in the scene. _10_16 and _9_15 share 3.5, and _3_4 matches the default 4.22.
        switch (ar)
        {
            case SetCameraFieldOfView.AspecRatio._10_15:
                Vector3 newPos1 = Projektor.transform.position;
                newPos1.y = 3.8f;

                Projektor.transform.position = newPos1;
                break;

            case SetCameraFieldOfView.AspecRatio._10_16:
                Vector3 newPos2 = Projektor.transform.position;
                newPos2.y = 3.5f;

                Projektor.transform.position = newPos2;
                break;

            case SetCameraFieldOfView.AspecRatio._9_15:
                Vector3 newPos3 = Projektor.transform.position;
                newPos3.y = 3.5f;

                Projektor.transform.position = newPos3;
                break;

            case SetCameraFieldOfView.AspecRatio._9_16:
                Vector3 newPos4 = Projektor.transform.position;
                newPos4.y = 3.4f;

                Projektor.transform.position = newPos4;
                break;
            // _1_2 uses the lowest height, 2.96.
            case SetCameraFieldOfView.AspecRatio._1_2:
                Vector3 newPos5 = Projektor.transform.position;
                newPos5.y = 2.96f;

                Projektor.transform.position = newPos5;
                break;
            case SetCameraFieldOfView.AspecRatio._1_19:
                Vector3 newPos6 = Projektor.transform.position;
                newPos6.y = 3f;

                Projektor.transform.position = newPos6;
                break;
            case SetCameraFieldOfView.AspecRatio._3_4:
                Vector3 newPos7 = Projektor.transform.position;
                newPos7.y = 4.22f;

                Projektor.transform.position = newPos7;
                break;
            // Any ratio not listed falls back to the same 4.22 as _3_4.
            default:
                Vector3 newPos = Projektor.transform.position;
                newPos.y = 4.22f;

                Projektor.transform.position = newPos;
                break;
        }
   
       
    }

}
