/*
 * Handles touches on the room background and tracks which mini-game object is open. The static
 * instance and its opened field are shared state. OpenObject closes any other opened object,
 * stores the new one and disables every other mini-game's collider. CloseOpenedObject and
 * CloseOpenedMiniGame call Close on it and re-enable those colliders unless a hint is playing.
 * Pressed and Relesed forward input to the item selected in AssetBar; with nothing selected, a
 * press and release inside the door rectangle while Level.doorOpened is false play the locked
 * sound.
 */
using System.Collections;
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    public GameObject[] miniGames;

    float maxX;
    float minX;

    float maxY;
    float minY;

    /// <summary>
    /// Assigned in Awake, so other scripts can rely on it from Start onward; if several exist, the
    /// last Awake wins.
    /// </summary>
    public static BackgroundController instance;
    [HideInInspector]
    public GameObject opened;

    public Vector3 pointNew;
    Vector3 mousePos;
    /// <summary>
    /// Set on press inside the door area and cleared on every release, so the sound needs both the
    /// press and the release there.
    /// </summary>
    bool lockedDoor=false;
    /// <summary>
    /// Set by the first CloseOpenedObject call made while "ploca" is open; that call returns
    /// without closing, and later calls close normally.
    /// </summary>
    bool usisivac=false;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Requires ObjectClickEvents on this object and TouchController.instance already assigned;
        // dragging the background forwards to MoveCamera.
        GetComponent<ObjectClickEvents>().onDrag.AddListener(TouchController.instance.MoveCamera);
    }

    public void Pressed()
    {
        // Items flagged sameTimeWithMinigame are shown and set moving even with a mini-game open.
        // Other items act only when nothing is opened, toggling between shown and hidden.
        if (AssetBar.selected != null && AssetBar.selected.GetComponent<AssetBarItem>().sameTimeWithMinigame)
        {
            AssetBar.selected.GetComponent<AssetBarItem>().SetActiveOnScene();
            AssetBar.selected.GetComponent<AssetBarItem>().SetMoveBool(true);
        }
        else if (AssetBar.selected != null && instance.opened == null)
        {
            if (AssetBar.selected.GetComponent<AssetBarItem>().showedOnScene)
            {
                AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
            }
            else
            {
                AssetBar.selected.GetComponent<AssetBarItem>().SetActiveOnScene();
            }
        }
    }

    public void Relesed()
    {
        if (AssetBar.selected != null)
        {
            AssetBar.selected.GetComponent<AssetBarItem>().Relesed();
        }
    }

    private void OnMouseDown()
    {
        if (AssetBar.selected == null)
        {
            mousePos = Input.mousePosition;
            // The z value is the distance from the camera, so for a camera facing +z the point
            // lands on world z = 8; a camera at z = -10 gives a distance of 18.
            mousePos.z = 8 - Camera.main.transform.position.z;
            pointNew = Camera.main.ScreenToWorldPoint(mousePos);

            // In "Fizicko" the door spans x -2.5 to 1.2; in other rooms x -1.6 to 0.3; both span y
            // -2.2 to 2.2.
            if (Level.instance.room == "Fizicko")
            {
                if (pointNew.x >= -2.5 && pointNew.x <= 1.2 && pointNew.y <= 2.2 && pointNew.y >= -2.2 && !Level.doorOpened)
                {
                    lockedDoor = true;
                }
            }
            else
            {
                if (pointNew.x >= -1.6 && pointNew.x <= 0.3 && pointNew.y <= 2.2 && pointNew.y >= -2.2 && !Level.doorOpened)
                {
                    lockedDoor = true;
                }
            }
        }
    }

    private void OnMouseUp()
    {
        if (AssetBar.selected == null)
        {
            mousePos = Input.mousePosition;
            mousePos.z = 8 - Camera.main.transform.position.z;
            pointNew = Camera.main.ScreenToWorldPoint(mousePos);

            if (Level.instance.room == "Fizicko")
            {
                if (pointNew.x >= -2.5 && pointNew.x <= 1.2 && pointNew.y <= 2.2 && pointNew.y >= -2.2 && !Level.doorOpened)
                {
                    if (lockedDoor)
                    {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LOCKED_ITEM);
                    }
                }
            }
            else
            {
                if (pointNew.x >= -1.6 && pointNew.x <= 0.3 && pointNew.y <= 2.2 && pointNew.y >= -2.2 && !Level.doorOpened)
                {
                    if (lockedDoor)
                    {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LOCKED_ITEM);
                    }
                }
            }
            lockedDoor = false;

        }
    }

    public void CloseOpenedMiniGame()
    {
        if (instance.opened != null)
        {
            // Every close sets timePass to 15.
            ArrowToHelp.instance.timePass = 15;
            instance.opened.GetComponent<MiniGameContrloller>().Close();

            foreach (GameObject o in miniGames)
            {
                if (o != instance.opened)
                {
                    if (o.GetComponent<Collider>() != null)
                    {
                        // While a hint is playing, the other mini-games keep the colliders
                        // OpenObject disabled.
                        if (!HintWithAssets.instance.playHint)
                            o.GetComponent<Collider>().enabled = true;
                    }
                }
            }
            instance.opened = null;
        }
    }

    public void CloseOpenedObject()
    {
        if (instance.opened != null)
        {
            // Example: with "ploca" open, the first call only sets usisivac and returns, and the
            // second call runs the close below.
            if (instance.opened.name == "ploca" && !usisivac)
            {
                usisivac = true;
                return;
            }
            else
            {
                // During a hint with step 2 done and step 4 not yet done, "TablaObjMuzikoTest"
                // stays open and nothing is reset.
                if (instance.opened.name == "TablaObjMuzikoTest" && HintWithAssets.instance.playHint && HintWithAssets.instance.stepsDone[2] && !HintWithAssets.instance.stepsDone[4])
                {
                    return;
                }

                ArrowToHelp.instance.timePass = 15;
                instance.opened.GetComponent<MiniGameContrloller>().Close();

                foreach (GameObject o in miniGames)
                {
                    if (o != instance.opened)
                    {
                        if (o.GetComponent<Collider>() != null)
                        {
                            if (!HintWithAssets.instance.playHint)
                                o.GetComponent<Collider>().enabled = true;
                        }
                    }
                }
                instance.opened = null;
            }
        }
    }

    public void OpenObject(GameObject obj)
    {
        CheckSound();
        // Level 15 skips the hint delay.
        if(LevelController.currentLevelID != 15)
        {
            HintWithAssets.instance.SetDelay(1);
        }
        
        TouchController.instance.ZoomOutAndDisableZoom();
        TouchController.instance.ZoomOutAndDisableZoom(0.72f);
        // CloseOpenedObject can return without closing, and opened is still overwritten below in
        // that case.
        if (obj != instance.opened)
        {
            CloseOpenedObject();
        }

        instance.opened = obj;

        // Unlike the close methods, this disables the other colliders whatever the hint state.
        foreach (GameObject o in miniGames)
        {
            if (o != instance.opened)
            {
                if (o.GetComponent<Collider>() != null)
                {
                    o.GetComponent<Collider>().enabled = false;
                }
            }
        }

        if (AssetBar.selected != null)
        {
            AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
        }

    }

    public void DisableTouch()
    {
        if (this.GetComponent<Collider>() != null)
        {
            this.GetComponent<Collider>().enabled = false;
        }
    }

    public void EnableTouch()
    {
        if(this.GetComponent<Collider>() != null)
        {
            this.GetComponent<Collider>().enabled = true;
        }
    }

    /// <summary>
    /// Unlike DisableTouch, this assumes a Collider exists. If this object is deactivated before
    /// sec seconds pass, the coroutine stops and the collider stays off.
    /// </summary>
    public void DisableTouchFor(float sec)
    {
        this.GetComponent<Collider>().enabled = false;
        StartCoroutine(TouchDisable(sec));
    }

    IEnumerator TouchDisable(float sec)
    {
        yield return new WaitForSeconds(sec);
        this.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Matches by reference; returns false for null unless miniGames holds a destroyed or null
    /// entry.
    /// </summary>
    public bool IsMiniGame(GameObject o)
    {
        foreach(GameObject game in miniGames)
        {
            if(game == o)
            {
                return true;
            }
        }
        return false;
    }

    public void CheckSound()
    {
        TurnOnSound.instance.CheckSound();
    }
}
