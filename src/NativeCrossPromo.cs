/*
 * Computes where a native video view should sit on screen, using a UI placeholder Image under a
 * Canvas. Awake resolves the camera, Image, RectTransform and parent Canvas, and subscribes to the
 * rotation event of ScreenOrientationChecker. ShowNativeExpress and each rotation call
 * SetTransform. SetTransform forces the rect's height to width times videoRatio. It then stores
 * the position as a 0 to 1 screen fraction in x and y, and the size as fractions in widthFactor
 * and heightFactor. setVideoPosition binds to a function linked into the player through the
 * __Internal library name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

[RequireComponent(typeof(Image))]
public class NativeCrossPromo : MonoBehaviour
{
    [SerializeField] private new Camera camera;
    [SerializeField] private float videoRatio = 1.2702702f;
    [SerializeField] private float x;
    [SerializeField] private float y;
    [SerializeField] private float width;
    [SerializeField] private float height;
    [SerializeField] private float widthFactor;
    [SerializeField] private float heightFactor;
    [SerializeField] private RectTransform rect;
    [SerializeField] private Image image;
    [Header("Canvas property")]
    [SerializeField] private Canvas canvas;
    [SerializeField] private RectTransform canvasTransform;
    [SerializeField] private Vector2 canvasSize;


    [DllImport("__Internal")]
    private static extern void setVideoPosition(float x, float y, float width, float height);

    public static void InitNativeExpress(string slotId)
    {
    }

    private void Awake()
    {
        ScreenOrientationChecker.OnScreenRotated += OnScreenRotate;
        if (!camera) camera = Camera.main;
        if (image == null) image = GetComponent<Image>();
        // The placeholder is drawn only in the editor; in a built player it stays invisible.
        image.enabled = Application.isEditor;
        if (rect == null) rect = GetComponent<RectTransform>();
        // The Canvas is looked up only when canvasTransform is unassigned, so when canvasTransform
        // is set in the inspector, canvas must be set there too.
        if(canvasTransform == null)
        {
            canvas = GetComponentInParent<Canvas>();
            if (canvas)
            {
                canvasTransform = canvas.GetComponent<RectTransform>();
            }
            else
            {
                Debug.LogError("No valid canvas detected. Please put the cross promotion object under a valid canvas.");
            }
        }
        
    }

    private void SetTransform()
    {
        //set size
        var sizeDelta = rect.sizeDelta;
        width = sizeDelta.x;
        // For example, width 300 gives height 300 * 1.2702702 ≈ 381.1. The new size is written
        // back so the rect keeps the ratio.
        height = width * videoRatio;
        rect.sizeDelta = new Vector2(width, height);
        
        //calculate the ratio of video to canvas
        canvasSize = canvasTransform.sizeDelta;
        widthFactor = width / canvasSize.x;
        heightFactor = height / canvasSize.y;

        //if this is an overlay canvas
        if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            // An overlay canvas places UI in screen pixels, so position divided by screen size is
            // already the fraction: 540 on a screen 1080 wide gives 0.5.
            x = transform.position.x / Screen.width;
            y = transform.position.y / Screen.height;
        }
        //if this is screenspace camera or world space canvas
        else
        {
            Vector3 pos = camera.WorldToScreenPoint(transform.position);
            x = pos.x / Screen.width;
            y = pos.y / Screen.height;
        }

        //ajust the size of video according to the scaling of canvas
        if (canvas.renderMode ==  RenderMode.ScreenSpaceCamera)
        {
            //if this is a horizontale screen
            if(Screen.orientation == ScreenOrientation.LandscapeLeft)
            {
                // Traced: width 300, canvas scale 0.01 and screen width 1080 give 300 * 0.01 * 100
                // / 1080 ≈ 0.278. Orientations other than LandscapeLeft and Portrait keep the
                // canvas-size fractions computed above.
                widthFactor = width * canvasTransform.localScale.x  * 100 / Screen.width;  
                heightFactor = height * canvasTransform.localScale.y  * 100 / Screen.height;
            }
            //if this is a vertical screen
            else if (Screen.orientation == ScreenOrientation.Portrait)
            {
                // Screen width and height already follow the current orientation.
                widthFactor = width * canvasTransform.localScale.x  * 100 / Screen.width;
                heightFactor = height * canvasTransform.localScale.y  * 100 / Screen.height;
            }
            Debug.Log(Screen.width);
            Debug.Log(Screen.height);
        }
        else
        {
            widthFactor = width / canvasSize.x;
            heightFactor = height / canvasSize.y;
        }
    }

    private void Start()
    {
    }

    void OnDestroy()
    {
        RecycleNativeExpress();
        // The static event outlives this object, so the handler has to be removed here.
        ScreenOrientationChecker.OnScreenRotated -= OnScreenRotate;
    }

    public void ShowNativeExpress()
    {
        SetTransform();
        Debug.Log(string.Format("x:{0}, y:{1}, width:{2}, height:{3}", x, y, widthFactor, heightFactor));
    }

    private void ResetPosition()
    {
        SetTransform();
    }

    public void RecycleNativeExpress()
    {
    }

    private void OnScreenRotate(ScreenOrientation orientation)
    {
        ResetPosition();
    }
}
