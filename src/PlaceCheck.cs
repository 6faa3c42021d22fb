/*
 * Marker with no behaviour; Jednacina only checks whether one is assigned.
 */
using UnityEngine;

public class PlaceCheck : MonoBehaviour
{

public PlaceCheck() {

}
}
