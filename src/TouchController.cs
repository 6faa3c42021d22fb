/*
 * Handles pinch zoom, one-finger panning and taps for the camera. Update sends a held secondary
 * button to TakeZoomDirection on the first frame and to Zoom after that, and sends primary-button
 * presses to the ObjectClickEvents on the raycast target. Camera z stays within 0 to 4, and x and
 * y are clamped to bounds captured once by SetClampBetween. Update, MoveCamera and GoToPosition
 * share oldPosition as both a pan anchor and a stop signal.
 */
using System.Collections;
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public static TouchController instance;

    public static float StartFieldOfView;
    public static float maxZoomZ;
    GameObject pressed;
    public static bool isZooming;
    public Camera touchCamera;
    Camera camera;
    public static bool zoomEnabled;
    public static float perspectiveZoomSpeed;
    public Vector3 direction;
    public static bool interactable = true;
    float distance;
    public bool locked;
    /// <summary>
    /// True while GoToPosition runs; Update skips Zoom while it is set, so a pinch does not fight
    /// the glide.
    /// </summary>
    bool korutinaPocela;
    float clampBetweenX, clampBetweenY;
    /// <summary>
    /// Pan anchor in world space, where x and y both 0 mean no anchor. Resets write z as 8 minus
    /// camera z, so the vector is non-zero unless the camera is at z 8, which also ends a running
    /// GoToPosition loop.
    /// </summary>
    Vector3 oldPosition;

    void Awake()
    {
        oldPosition = Vector3.zero;
        oldPosition.z = 8 - transform.position.z;

        instance = this;

        camera = GetComponent<Camera>();

        zoomEnabled = true;
        interactable = true;
    }

    public void SetInteractable(bool b)
    {
        interactable = b;
    }

    bool IsMiniGameOpened()
    {
        if (BackgroundController.instance != null && BackgroundController.instance.opened != null)
        {
            return true;
        }


        if (BackgroundControllerMuzickoLvl1.instance != null && BackgroundControllerMuzickoLvl1.instance.opened != null)
        {
            return true;
        }

        return false;
    }

    bool IsPressedOnBackground()
    {
        if (pressed.GetComponent<BackgroundController>() != null || pressed.GetComponent<BackgroundControllerMuzickoLvl1>() != null || pressed.GetComponent<ObjectClickEvents>() != null)
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        // Zoom needs the secondary button held, zoom enabled, no mini-game open, no hint playing,
        // and a press on nothing or on the background.
        if (Input.GetMouseButton(1) && zoomEnabled && !IsMiniGameOpened() && HintWithAssets.hintPlaying == -1)
        {
            if ((pressed == null || IsPressedOnBackground()))
            {
                if (!Level.doorOpened && !LevelController.instance.LevelUIDialogs.activeSelf)
                {

                    // The first frame records the midpoint and the finger gap; later frames zoom
                    // from them and then return, which skips click handling.
                    if (!isZooming)
                    {
                        isZooming = true;
                        TakeZoomDirection();
                    }
                    else if (!korutinaPocela)
                    {
                        Zoom();
                    }
                    return;
                }
            }
        }
        isZooming = false;

        if (Input.GetMouseButtonUp(1) && !LevelController.instance.LevelUIDialogs.activeSelf)
        {
            oldPosition = Vector3.zero;
            oldPosition.z = 8 - transform.position.z;
        }

        if (Input.GetMouseButtonDown(0) && !LevelController.instance.LevelUIDialogs.activeSelf)
        {
            oldPosition = Vector3.zero;
            oldPosition.z = 8 - transform.position.z;

            // The pressed object is kept until release, and release clears it only when the object
            // has ObjectClickEvents.
            pressed = Ray();

            if (pressed != null && pressed.GetComponent<ObjectClickEvents>() != null && interactable)
            {
                pressed.GetComponent<ObjectClickEvents>().onPressedEvent.Invoke();
            }

        }
        else if (Input.GetMouseButtonUp(0) && pressed != null && !LevelController.instance.LevelUIDialogs.activeSelf)
        {
            oldPosition = Vector3.zero;
            if (pressed.GetComponent<ObjectClickEvents>() != null)
            {
                if (interactable)
                {
                    pressed.GetComponent<ObjectClickEvents>().onRelesedEvent.Invoke();
                }


                // A second raycast at release means onClick fires only if the pointer is still
                // over the pressed object, while onRelesedEvent fires either way.
                if (pressed == Ray() && interactable)
                {
                    pressed.GetComponent<ObjectClickEvents>().onClick.Invoke();
                }

                pressed = null;
            }
        }
    }

    public GameObject Ray()
    {

        if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition + Vector3.forward * 90.71f), out RaycastHit hit, 30))
        {
            return hit.transform.gameObject;
        }

        return null;
    }

    void TakeZoomDirection()
    {
        // snimi poziciju predmeta
        Vector3 itemOnePosition, itemTwoPosition;
        // Both touches use the same depth, 8 minus camera z, so the distance below is a gap in
        // screen pixels.
        itemOnePosition = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 8 - transform.position.z);
        itemTwoPosition = new Vector3(Input.GetTouch(1).position.x, Input.GetTouch(1).position.y, 8 - transform.position.z);
        // izavucing ih u world space
        Vector3 a = touchCamera.ScreenToWorldPoint(itemOnePosition);
        Vector3 b = touchCamera.ScreenToWorldPoint(itemTwoPosition);
        // izvuci mid ruke
        direction = Vector3.Lerp(a, b, 0.5f);
        // zapamti udaljenost izmeu ruku
        distance = Vector3.Distance(itemOnePosition, itemTwoPosition);
    }

    void Zoom()
    {
        // snimi poziciju predmeta
        Vector3 itemOnePosition, itemTwoPosition, currentPosition;

        itemOnePosition = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 8 - transform.position.z);
        itemTwoPosition = new Vector3(Input.GetTouch(1).position.x, Input.GetTouch(1).position.y, 8 - transform.position.z);

        float distance2 = Vector3.Distance(itemOnePosition, itemTwoPosition);
        currentPosition = transform.position;

        // Spreading the fingers moves toward the recorded midpoint, and pinching moves toward the
        // origin. Each step is the pixel change times perspectiveZoomSpeed: a gap going from 300
        // to 320 pixels at speed 0.0071 moves about 0.14 units.
        if (distance2 > distance && transform.position.z < 4)
        {

            currentPosition = Vector3.MoveTowards(transform.position, direction, (distance2 - distance) * perspectiveZoomSpeed);
            currentPosition = ClampBaseOnViewport(currentPosition);
        }
        else if (distance2 < distance && transform.position.z > 0)
        {
            currentPosition = Vector3.MoveTowards(transform.position, Vector3.zero, (distance - distance2) * perspectiveZoomSpeed);
            currentPosition = ClampBaseOnViewport(currentPosition);
        }

        // The gap is updated every frame, so each step uses only the change since the previous
        // frame.
        distance = distance2;
        currentPosition.z = Mathf.Clamp(currentPosition.z, 0, 4);

        // pomjeri kameru
        transform.position = currentPosition;
    }

    public void Lock(bool b)
    {
        locked = b;
    }

    public void ZoomOutAndDisableZoom(float deley)
    {
        if (!locked)
        {
            Invoke("ZoomOutAndDisableZoom", deley);
        }
    }

    public void ZoomOutToZeroPosition()
    {
        if (HintWithAssets.instance != null && HintWithAssets.instance.gameObject.name != "2(Clone)")
        {
            transform.position = Vector3.zero;
        }
    }

    public void ZoomOutAndDisableZoom()
    {
        // Zeroing oldPosition first lets the GoToPosition loop run, and zoom is disabled at once
        // rather than after the glide. From z 4 at 0.2 units per frame, the glide takes about 20
        // frames.
        oldPosition = Vector3.zero;
        if (instance != null)
            StartCoroutine(GoToPosition(Vector3.zero, 0.2f));
        zoomEnabled = false;
    }

    public void SetZoomEnabled(bool b)
    {
        zoomEnabled = b;
    }

    public void EnableZoomAfter(float sec)
    {
        Invoke("SetZoomTrue", sec);
    }

    public void DisableZoomAfter(float sec)
    {
        Invoke("SetZoomFalse", sec);
    }

    void SetZoomTrue()
    {
        zoomEnabled = true;
    }

    void SetZoomFalse()
    {
        zoomEnabled = false;
    }

    public IEnumerator GoToPosition(Vector3 pos, float step)
    {
        korutinaPocela = true;
        pos = ClampBaseOnViewport(pos);

        // The target was clamped first. The loop stops when the target is reached or when a press
        // or pan changes oldPosition.
        while (transform.position != pos && oldPosition == Vector3.zero)
        {
            transform.position = Vector3.MoveTowards(transform.position, pos, step);
            yield return null;
        }

        oldPosition = Vector3.zero;
        korutinaPocela = false;
        yield return null;
    }

    public void SetClampBetween()
    {
        // Takes the bottom-left viewport corner at depth 8; its offset from the camera is the
        // half-width and half-height of that view, kept as the pan bounds.
        Vector3 pomjeranjeZaClamp = camera.ViewportToWorldPoint(new Vector3(0, 0, 8));

        if (instance != null)
        {
            clampBetweenX = transform.position.x - pomjeranjeZaClamp.x;
            clampBetweenY = transform.position.y - pomjeranjeZaClamp.y;
        }
    }

    public Vector3 ClampBaseOnViewport(Vector3 position)
    {

        // The current half-size of the view at depth 8 minus camera z, which shrinks as the camera
        // moves forward.
        Vector3 pomjeranjeZaClamp = camera.ViewportToWorldPoint(new Vector3(0, 0, 8 - transform.position.z));

        float pomjeranjeZaClampX, pomjeranjeZaClampY;
        pomjeranjeZaClampX = transform.position.x - pomjeranjeZaClamp.x;
        pomjeranjeZaClampY = transform.position.y - pomjeranjeZaClamp.y;


        // The allowed centre range is plus or minus the setup half-size less the current
        // half-size. With a setup half-width of 5 and a current one of 3, x is held within -2 to
        // 2.
        position.x = Mathf.Clamp(position.x, -clampBetweenX + pomjeranjeZaClampX, clampBetweenX - pomjeranjeZaClampX);
        position.y = Mathf.Clamp(position.y, -clampBetweenY + pomjeranjeZaClampY, clampBetweenY - pomjeranjeZaClampY);

        return position;
    }

    public void MoveCamera()
    {
        if (transform.position.z == 0) { return; }
        // ukoliko ne postoji odabrani predmet, to jest ukoliko je drag and drop na kameri
        if (AssetBar.selected == null && !isZooming && zoomEnabled)
        {
            // ako je doslo do pocetnog skoka 
            if (oldPosition.x != 0 || oldPosition.y != 0)
            {
                Vector3 currentPosition, raznica;
                currentPosition = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 8 - transform.position.z);
                currentPosition = touchCamera.ScreenToWorldPoint(currentPosition);
                // The camera moves opposite to the finger's world movement with z unchanged, and
                // the touch point becomes the new anchor.
                raznica = currentPosition - oldPosition;
                raznica.z = 0;

                Vector3 res = transform.position - raznica;
                res = ClampBaseOnViewport(res);
                transform.position = res;
                oldPosition = currentPosition;
            }
            else
            {
                if (Input.touchCount == 1)
                {
                    Vector3 mousePosition = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 8 - transform.position.z);
                    oldPosition = touchCamera.ScreenToWorldPoint(mousePosition);
                }
            }
        }
    }
}
