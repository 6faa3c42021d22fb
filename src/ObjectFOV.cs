/*
 * Sets the world y of a target object once at Start. The value comes from one of the
 * per-aspect-ratio fields, picked by the static ratio that SetCameraFieldOfView holds; x and z
 * stay unchanged.
 */
using UnityEngine;

public class ObjectFOV : MonoBehaviour
{
    public GameObject Object;
    public bool thisObject = false;

    /// <summary>
    /// World y targets, each used by one aspect-ratio case in CalculateAssetBar; defaultvalue
    /// covers any ratio not listed there.
    /// </summary>
    public float r15x10;
    public float r15x9;
    public float r16x10;
    public float r16x9;
    public float iphonex;
    public float s8;
    public float ipad;
    public float defaultvalue;

    private void Start()
    {
        // With thisObject set, any object assigned to Object is replaced by this one; otherwise
        // Object must be assigned in advance.
        if(thisObject)
        {
            Object = this.gameObject;
        }
        CalculateAssetBar();
    }

    private void CalculateAssetBar()
    {
        // The ratio is read only from Start, so later ratio changes do not move the object again.
        SetCameraFieldOfView.AspecRatio currentAspectRatio = SetCameraFieldOfView.myAspectRatio;
        switch (currentAspectRatio)
        {
            case SetCameraFieldOfView.AspecRatio._10_15:
                // Each case copies the position, replaces only y and writes the copy back, since a
                // field of the struct returned by Transform.position cannot be set in place.
                Vector3 temp = Object.transform.position;
                temp.y = r15x10;
                Object.transform.position = temp;
                break;
            case SetCameraFieldOfView.AspecRatio._10_16:
                Vector3 temp1 = Object.transform.position;
                temp1.y = r16x10;
                Object.transform.position = temp1;
                break;
            case SetCameraFieldOfView.AspecRatio._9_15:
                Vector3 temp2 = Object.transform.position;
                temp2.y = r15x9;
                Object.transform.position = temp2;
                break;
            case SetCameraFieldOfView.AspecRatio._9_16:
                Vector3 temp3 = Object.transform.position;
                temp3.y = r16x9;
                Object.transform.position = temp3;
                break;
            case SetCameraFieldOfView.AspecRatio._1_2:
                Vector3 temp4 = Object.transform.position;
                temp4.y = iphonex;
                Object.transform.position = temp4;
                break;
            case SetCameraFieldOfView.AspecRatio._1_19:
                Vector3 temp5 = Object.transform.position;
                temp5.y = s8;
                Object.transform.position = temp5;
                break;
            case SetCameraFieldOfView.AspecRatio._3_4:
                Vector3 temp6 = Object.transform.position;
                temp6.y = ipad;
                Object.transform.position = temp6;
                break;
            default:
                Vector3 temp7 = Object.transform.position;
                temp7.y = defaultvalue;
                Object.transform.position = temp7;
                break;
        }
    }
}
