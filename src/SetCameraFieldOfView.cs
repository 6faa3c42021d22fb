/*
 * Sizes the camera view to the screen at startup and passes the results to TouchController. Start
 * derives one field of view from height over width, applies it to this object's camera and to
 * touchCamera, and enables LevelController. It then classifies width over height, which can cut
 * TouchController.maxZoomZ to 0 and sets the pinch speed. SetClampBetween runs only after the new
 * field of view is applied, so the pan bounds match it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetCameraFieldOfView : MonoBehaviour
{
    public Camera touchCamera;
    public static AspecRatio myAspectRatio;
    float kolicnik;


    public enum AspecRatio
    {
        _9_16,
        _9_15,
        _10_16,
        _10_15,
        _3_4,
        _1_2,
        _1_19
    }

    void Start()
    {

        // Linear fit on height over width. For a 1080 by 1920 portrait screen, odnos is 1.778 and
        // the field of view is about 142.06 degrees.
        float odnos = (float)Screen.height / (float)Screen.width;
        float fieldOfView = 75.960175f * odnos + 7.0198717f;

        gameObject.GetComponent<Camera>().fieldOfView = fieldOfView;
        touchCamera.fieldOfView = fieldOfView;

        GetComponent<LevelController>().enabled = true;

        TouchController.StartFieldOfView = fieldOfView;
        // Set to 4 before GetScreenAspectRatio, which may lower it to 0.
        TouchController.maxZoomZ = 4;

        GetScreenAspectRatio();

        TouchController.instance.SetClampBetween();
        TouchController.instance.ZoomOutAndDisableZoom();

    }


    void Update()
    {
    }


    void GetScreenAspectRatio()
    {

        int sirinaEkrana = Screen.width;
        int visinaEkrana = Screen.height;

        kolicnik = (float)sirinaEkrana / (float)visinaEkrana;

        Vector3 cameraStandardPosition, cameraIncreasedPosition;

        cameraStandardPosition = new Vector3();
        cameraIncreasedPosition = new Vector3();

        cameraStandardPosition.z = 0.040552f;
        cameraIncreasedPosition.z = 0.1188959f;

        // Tested from the widest ratio down and the first match wins. A 1920 by 1080 screen gives
        // 1.778, so _9_16, and a zoom speed of about 0.0071.
        if (kolicnik >= 2.1f)
        {
            myAspectRatio = AspecRatio._1_2;
        }
        else if (kolicnik >= 1.84f)
        {
            myAspectRatio = AspecRatio._1_19;
        }
        else if (kolicnik > 1.71f)
        {
            myAspectRatio = AspecRatio._9_16;
        }
        else if (kolicnik > 1.61f)
        {
            myAspectRatio = AspecRatio._9_15;
        }
        else if (kolicnik > 1.51f)
        {
            myAspectRatio = AspecRatio._10_16;
        }
        else if (kolicnik > 1.41f)
        {
            myAspectRatio = AspecRatio._10_15;
        }
        else
        {
            myAspectRatio = AspecRatio._3_4;

            if (sirinaEkrana > 2732)
            {
                TouchController.maxZoomZ = 0;
            }
        }

        TouchController.perspectiveZoomSpeed = kolicnik * 0.004f;

    }


}
