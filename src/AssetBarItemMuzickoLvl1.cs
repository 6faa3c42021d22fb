/*
 * Drives one entry in a side asset bar. Pressing and dragging the entry either moves it up and
 * down inside the bar or pulls its linked scene item out, growing the item from startOutScale to
 * sceneScale while it follows the pointer. The static AssetBarMuzickoLvl1.selected is shared by
 * every entry, and each select, drag or deactivate call updates it together with this entry's
 * highlight image. Trigger callbacks record which connectWithOtherAsset partner is overlapped, so
 * that Relesed can merge the two, hand the drop to the item's destination or send the item back.
 * The calls are expected in the order Pressed, then DragOnScene on each move, then Relesed; Select
 * handles plain clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssetBarItemMuzickoLvl1 : MonoBehaviour {
    private bool draging;
    private bool dragingInAssets;
    public GameObject item;
    public GameObject backgroundColor;
    public bool showedOnScene;
    public bool returnToAssetsOnRelese;
    public bool stayOpenAfterDestinationRelese;

    /// <summary>
    /// Read in pairs: when the partner is found at index i, the element at i+1 is passed to
    /// MergeAssets as its third argument.
    /// </summary>
    public GameObject[] connectWithOtherAsset;
    private bool dragOut;
    public static float pomerajULevo;
    /// <summary>
    /// World x at 90% of the screen width; a pointer left of it counts as being over the scene,
    /// right of it as being over the bar. It is static, so every entry shares the value written in
    /// its Start.
    /// </summary>
    public static float maxRight;
    /// <summary>
    /// Vertical distance in world units that the pointer must move away from pressedPosition, while
    /// over the bar, before the entry starts moving within the bar. Start sets it to 0.3.
    /// </summary>
    public static float pomerajGoreDole;
    public GameObject deselektovan;

    /// <summary>
    /// Stays -1 while no partner is overlapped; otherwise holds the partner's index in
    /// connectWithOtherAsset.
    /// </summary>
    private int enterToOtherAssetIndex;
    private bool enterToDestination;


    private Vector3 pressedPosition;
    public Vector3 sceneScale, startOutScale;
    private Vector3 scaleMovePosition;
    /// <summary>
    /// Progress of the grow animation: it rises by 0.009 per frame and is reset to 0 when the
    /// animation ends or the drag is released.
    /// </summary>
    private float scale;
    public bool scaleUp;
    /// <summary>
    /// Set by Relesed and Deactivate to halt the grow animation; only SetForDraging clears it
    /// again.
    /// </summary>
    private bool stop;
    private int layerOrder;
    private Color on;
    private Color off;
    private bool dragEnabled;
    /// <summary>
    /// The item's own sorting order, saved before Update raises it to 101 for the grow animation
    /// and restored afterwards.
    /// </summary>
    private int sortingOrderItem;

    void Awake() { 
        this.GetComponent<FadeInImage>().FadeIn();
    }

    // Use this for initialization
    void Start() {
        // The highlight is a new instance of the level's SelectStatePrefab, created under this
        // entry's parent and placed at that parent's origin.
        Vector3 daddyStartPosition = new Vector3(0f, 0f, 0f);
        GameObject background = Instantiate(LevelController.instance.SelectStatePrefab, daddyStartPosition, this.transform.rotation, this.transform.parent);
        background.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.backgroundColor = background;
        dragEnabled = true;
        scaleMovePosition = this.transform.position;
        // "on" keeps the prefab's RGB at full alpha, while "off" keeps the prefab's own colour, so
        // switching between them only changes opacity.
        Color clr = this.backgroundColor.GetComponent<Image>().color;
        on = new Color(clr.r, clr.g, clr.b, 1f);
        off = clr;
        this.backgroundColor.GetComponent<Image>().color = off;
        pomerajGoreDole = 0.3f;
        pomerajULevo = 0.1f;
        enterToOtherAssetIndex = -1;
        // Computed from the camera at depth 8, so the value depends on the screen size when Start
        // runs.
        maxRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.9f, Screen.height, 8)).x;

        // A value of 0 here is replaced with -1 before the item is used.
        if (item.GetComponent<AssetItemMouseControllerLvl1>().orderForDestination2 == 0) {
            item.GetComponent<AssetItemMouseControllerLvl1>().orderForDestination2 = -1;
        }
    }

    // Update is called once per frame
    void Update() {

        // The grow animation runs only while scaleUp is set and stop is clear. t for the scale is
        // scale*8, which reaches 1 at scale 0.125 (about 14 frames at 0.009 per frame). The loop
        // keeps moving the item until scale reaches 0.2 (23 frames).
        if (scaleUp && !stop) {
            if (scale < 0.2f) {
                if (item.GetComponent<SpriteRenderer>() != null) {
                    sortingOrderItem = item.GetComponent<SpriteRenderer>().sortingOrder;
                    item.GetComponent<SpriteRenderer>().sortingOrder = 101;
                }
                showedOnScene = true;
                // The item's own drag handling is switched off during growth and switched back on
                // when growth finishes or on release.
                item.GetComponent<AssetItemMouseControllerLvl1>().setDraging(false);
                // A camera distance of 8 minus the camera's z places the pointer on the z = 8
                // plane when the camera looks along +z.
                Vector3 mouseWorldPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 8 - Camera.main.transform.position.z);
                Vector3 screenToWorldPoint = Camera.main.ScreenToWorldPoint(mouseWorldPosition);
                Vector3 parent = item.transform.parent.InverseTransformPoint(screenToWorldPoint);

                // With a FieldOfMove, scale and target only advance while the pointer is inside
                // the field. Outside it, growth pauses and the item keeps easing toward the last
                // accepted point.
                if (item.GetComponent<FieldOfMove>() != null && item.GetComponent<FieldOfMove>().IsInTheFieldWithException(parent)) {
                    scaleMovePosition = screenToWorldPoint;
                    item.transform.localScale = Vector3.Lerp(startOutScale, sceneScale, scale*8);
                    scale += 0.009f;
                }
                else if (item.GetComponent<FieldOfMove>() == null) {
                    scaleMovePosition = screenToWorldPoint;
                    item.transform.localScale = Vector3.Lerp(startOutScale, sceneScale, scale * 8);
                    scale += 0.009f;
                }
                // Eases the item toward the pointer with t = scale*1.3, so each frame it closes at
                // most about 26% of the gap.
                item.transform.position = Vector3.Lerp(item.transform.position, scaleMovePosition, scale * 1.3f);
            } else if (!stop) {
                if (item.GetComponent<SpriteRenderer>() != null) {
                    item.GetComponent<SpriteRenderer>().sortingOrder = sortingOrderItem;
                }
                scale = 0;
                item.transform.localScale = sceneScale;
                scaleUp = false;
                item.GetComponent<AssetItemMouseControllerLvl1>().setDraging(true);
            }
        }
    }

    public void TurnOffBackgroundColor() {
        this.backgroundColor.GetComponent<Image>().color = off;
    }

    /// <summary>
    /// Closes any open mini game first, then stores the pointer's world position, which DragOnScene
    /// uses as the reference for moving the entry within the bar.
    /// </summary>
    public void Pressed() {
        if (BackgroundControllerMuzickoLvl1.instance.opened != null) BackgroundControllerMuzickoLvl1.instance.CloseOpenedMiniGame();
        Vector3 mouseWorldPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 8 - Camera.main.transform.position.z);
        Vector3 screenToWorldPoint = Camera.main.ScreenToWorldPoint(mouseWorldPosition);
        pressedPosition = screenToWorldPoint;
    }

    /// <summary>
    /// Plain click, ignored while the entry is being dragged inside the bar. Clicking the already
    /// selected entry toggles it off, except for the one named "palice", which only hides its item
    /// and stays selected.
    /// </summary>
    public void Select() {
            if (!dragingInAssets) {
                if (AssetBarMuzickoLvl1.selected == this.gameObject) {
                    if(AssetBarMuzickoLvl1.selected.name == "palice") {
                        item.SetActive(false);
                        return; 
                    }
                    if (deselektovan.GetComponent<BoxCollider>() != null) {
                        deselektovan.GetComponent<BoxCollider>().enabled = true;
                    }
                    showedOnScene = false;
                    item.SetActive(false);
                    ResetPosition();
                    this.backgroundColor.GetComponent<Image>().color = off;
                    AssetBarMuzickoLvl1.selected = null;
                } else {
                    // If another entry is selected and its item is not on the scene, a click on a
                    // partner listed here merges the two instead of switching the selection.
                    if (AssetBarMuzickoLvl1.selected != null) {
                        if (!AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().showedOnScene) {
                            for(int i = 0; i < this.connectWithOtherAsset.Length; i++) {
                                if (this.connectWithOtherAsset[i] == AssetBarMuzickoLvl1.selected) {
                                    AssetBarMuzickoLvl1.MergeAssets(this.transform.gameObject, (connectWithOtherAsset[i].transform).gameObject, connectWithOtherAsset[i+1]);
                                    return;
                                }
                            }
                            AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().Deactivate();
                        }else {
                            AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().Deactivate();
                        }
                    } else if (BackgroundControllerMuzickoLvl1.instance.opened != null) {
                        BackgroundControllerMuzickoLvl1.instance.CloseOpenedObject();
                        return;
                    }
                    AssetBarMuzickoLvl1.selected = this.gameObject;
                    this.backgroundColor.GetComponent<Image>().color = on;
                    if (deselektovan.GetComponent<BoxCollider>() != null) {
                        // While an entry is selected, the deselektovan collider is disabled;
                        // Deactivate and the toggle-off path turn it back on.
                        deselektovan.GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
    }

    /// <summary>
    /// Handles the drop in priority order: merge with an overlapped partner, otherwise hand the
    /// drop to the item's destination, otherwise send the item back to the bar if that is
    /// configured. In every case the entry snaps back into the bar and the drag flags are cleared.
    /// </summary>
    public void Relesed() {
        if (item.GetComponent<SpriteRenderer>() != null) {
            item.GetComponent<SpriteRenderer>().sortingOrder = sortingOrderItem;
        }
        if (this.connectWithOtherAsset.Length != 0 && this.enterToOtherAssetIndex != -1) {
            AssetBarMuzickoLvl1.MergeAssets(connectWithOtherAsset[enterToOtherAssetIndex].transform.gameObject, this.transform.gameObject, connectWithOtherAsset[enterToOtherAssetIndex+1]);
        }
        else if (item != null && item.GetComponent<AssetItemMouseControllerLvl1>().enterInDestination) {
            item.GetComponent<AssetItemMouseControllerLvl1>().Relesed();
        }
        else if (returnToAssetsOnRelese && showedOnScene) {
            Deactivate();
        }
        ResetPosition();
        if (item != null) {
            item.GetComponent<AssetItemMouseControllerLvl1>().setDraging(true);
        }
        // An item that stays on the scene is held at full size and kept left of 80% of maxRight.
        // For example, with maxRight 5 an item dropped at x 4.6 is moved to x 4.
        if (!returnToAssetsOnRelese && item != null) {
            item.transform.localScale = sceneScale;
            if (item.transform.position.x > maxRight * 0.8f) {
                item.transform.position = new Vector3(maxRight * 0.8f, item.transform.position.y, item.transform.position.z);
            }
        }
        draging = false;
        dragingInAssets = false;
        dragOut = false;
        // Setting stop ensures that an unfinished grow animation does not resume in a later
        // Update.
        this.stop = true;
        scale = 0;
        this.scaleUp = false;
    }

    /// <summary>
    /// Only a partner leaving the trigger clears the index; other colliders are ignored.
    /// </summary>
    void OnTriggerExit(Collider other) {
        for(int i = 0; i < this.connectWithOtherAsset.Length; i++) {
            if(this.connectWithOtherAsset[i] == other.gameObject) {
                this.enterToOtherAssetIndex = -1;
                return;
            }
        }
    }

    /// <summary>
    /// Stay and Enter both record the overlapped partner, so when several partners overlap, the
    /// latest callback wins.
    /// </summary>
    void OnTriggerStay(Collider other) {
        for (int i = 0; i < this.connectWithOtherAsset.Length; i++) {
            if (this.connectWithOtherAsset[i] == other.gameObject) {
                this.enterToOtherAssetIndex = i;
                return;
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        for (int i = 0; i < this.connectWithOtherAsset.Length; i++) {
            if (this.connectWithOtherAsset[i] == other.gameObject) {
                this.enterToOtherAssetIndex = i;
                return;
            }
        }
    }

    /// <summary>
    /// Shows the item at the pointer straight away at sceneScale, without the grow animation, and
    /// only if it is not already shown.
    /// </summary>
    public void SetActiveOnScene() {
        if (!showedOnScene) {
            Vector3 mouseWorldPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 8 - Camera.main.transform.position.z);
            Vector3 screenToWorldPoint = Camera.main.ScreenToWorldPoint(mouseWorldPosition);
            item.transform.localScale = sceneScale;
            item.transform.position = screenToWorldPoint;
            item.SetActive(true);
            showedOnScene = true;
            this.backgroundColor.GetComponent<Image>().color = on;
        }
    }

    /// <summary>
    /// A pointer left of maxRight drags the item on the scene; the first such move starts the grow
    /// animation through SetForDraging. A pointer right of maxRight moves the entry within the bar.
    /// At exactly maxRight nothing happens.
    /// </summary>
    public void DragOnScene() {
        if (dragEnabled) {
            Vector3 mouseWorldPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 8 - Camera.main.transform.position.z);
            Vector3 screenToWorldPoint = Camera.main.ScreenToWorldPoint(mouseWorldPosition);

            if (screenToWorldPoint.x < maxRight) {
                dragOut = true;
                if (item.GetComponent<FieldOfMove>() != null) {
                    Vector3 parent = item.transform.parent.InverseTransformPoint(screenToWorldPoint);
                    // The item follows the pointer only while the grow animation is not running,
                    // because Update moves it during growth.
                    if (item.GetComponent<FieldOfMove>().IsInTheFieldWithException(parent) && !scaleUp)
                        item.transform.position = screenToWorldPoint;
                } else {
                    if (!scaleUp) {
                        item.transform.position = screenToWorldPoint;
                    }
                }
                if (!draging) {
                    SetForDraging();
                }
            } else if (screenToWorldPoint.x > maxRight) {
                // A vertical threshold keeps small jitters from counting as a drag in the bar. For
                // example, after a press at y 1.0, the pointer must go above 1.3 or below 0.7.
                if (pressedPosition.y + pomerajGoreDole < screenToWorldPoint.y || pressedPosition.y - pomerajGoreDole > screenToWorldPoint.y) {
                    if (!dragingInAssets) {
                        SetForDragingInAsset();
                    }
                    // Once the item has been pulled onto the scene during this drag, the entry no
                    // longer follows the pointer in the bar.
                    if (!dragOut) {
                        Vector3 mouseWorldPosition1 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.transform.position.z - Camera.main.transform.position.z);
                        Vector3 screenToWorldPoint1 = Camera.main.ScreenToWorldPoint(mouseWorldPosition);
                        this.transform.position = new Vector3(this.transform.position.x, screenToWorldPoint1.y, this.transform.position.z);
                    }
                }
            }
        }
    }

    public void SetDragEnabled(bool b) {
        this.dragEnabled = b;
    }

    /// <summary>
    /// Deactivates whatever entry is selected, this one included, then selects this entry and
    /// starts the grow animation from scale 0 at the entry's own position.
    /// </summary>
    public void SetForDraging() {
        if (AssetBarMuzickoLvl1.selected != null) {
            AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().Deactivate();
        }
        ResetPosition();
        item.transform.position = this.transform.position;
        scale = 0;
        scaleUp = true;
        stop = false;
        showedOnScene = true;
        draging = true;
        dragingInAssets = false;
        AssetBarMuzickoLvl1.selected = this.gameObject;
        item.SetActive(true);
        item.GetComponent<AssetItemMouseControllerLvl1>().ShowWholeSpriteAndMasks(true);
        this.backgroundColor.GetComponent<Image>().color = on;
    }

    /// <summary>
    /// Selects this entry for moving inside the bar and hides its item.
    /// </summary>
    public void SetForDragingInAsset() {
        if (AssetBarMuzickoLvl1.selected != null) {
            AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().Deactivate();
        }
        ResetPosition();
        this.backgroundColor.GetComponent<Image>().color = on;
        showedOnScene = false;
        draging = false;
        dragingInAssets = true;
        item.SetActive(false);
        AssetBarMuzickoLvl1.selected = this.gameObject;
    }

    /// <summary>
    /// Clears the shared selection whichever entry holds it, stops growth, hides the item and
    /// restores the deselektovan collider.
    /// </summary>
    public void Deactivate() {
        if (deselektovan.GetComponent<BoxCollider>() != null) {
            deselektovan.GetComponent<BoxCollider>().enabled = true;
        }
        stop = true;
        scaleUp = false;
        AssetBarMuzickoLvl1.selected = null;
        draging = false;
        dragingInAssets = false;
        showedOnScene = false;
        this.backgroundColor.GetComponent<Image>().color = off;
        if (item != null) {
            item.SetActive(false);
        }
    }

    public void ResetPosition() {
        this.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Drops the item reference as well as the selection; Relesed and Deactivate check item for
    /// null, so they still run afterwards.
    /// </summary>
    public void DeactivateItem() {
        AssetBarMuzickoLvl1.selected = null;
        item = null;
    }

    public void SetItem(GameObject obj) {
        item = obj;
    }

    public void SetItemPosition(Vector3 position) {
        item.transform.localPosition = position;
    }

    public void SetStayOpenAfterDestinationRelese(bool b) {
        this.stayOpenAfterDestinationRelese = b;
    }

    /// <summary>
    /// Sets the two end points of the grow animation used in Update.
    /// </summary>
    public void SetSceneAndStartScale(Vector3 scene, Vector3 startOut) {
        this.sceneScale = scene;
        this.startOutScale = startOut;
    }
}
