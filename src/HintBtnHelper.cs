using UnityEngine;

/// <summary>
/// Keeps this UI element over a world target and shrinks it from startScale to minValue once per
/// PointTo.
/// </summary>
public class HintBtnHelper : MonoBehaviour
{
    public float speed;
    public GameObject target;
    public Canvas canvas;
    public Vector3 startScale;
    public float minValue;

    private bool scaleDown;
    // Use this for initialization
    void Start()
    {
        PointTo();
    }

    // Update is called once per frame
    void Update()
    {
        // Tracking runs every frame, so the element follows a moving target or camera.
        transform.position = worldToUISpace(canvas, target.transform.position);
        ScaleDown();
    }

    public Vector3 worldToUISpace(Canvas parentCanvas, Vector3 worldPos)
    {
        //Convert the world for screen point so that it can be used with ScreenPointToLocalPointInRectangle function
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        Vector2 movePos;

        //Convert the screenpoint to ui rectangle local point
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, screenPos, parentCanvas.worldCamera, out movePos);
        //Convert the local point to world point
        return parentCanvas.transform.TransformPoint(movePos);
    }

    public void PointTo()
    {
        transform.localScale = startScale;
        scaleDown = true;
    }

    void ScaleDown()
    {
        if (scaleDown)
        {
            Vector3 rect = transform.localScale;
            // Linear shrink per frame: startScale 1.5, speed 0.05, minValue 1 reaches the end in
            // 10 frames.
            rect.x -= speed;
            rect.y -= speed;
            transform.localScale = rect;
            if (transform.localScale.x <= minValue)
            {
                scaleDown = false;
                // Clamped so an overshoot below minValue is not kept; z is set to 0.
                transform.localScale = new Vector3(minValue, minValue, 0);
            }
        }
    }
}
