using UnityEngine;

/// <summary>
/// Shape drawing: hint is set while ObjectFunctions shows the shape's children one by one.
/// </summary>
public class DrawShape : MonoBehaviour
{
    public static bool hint;
}
