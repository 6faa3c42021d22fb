/*
 * Aims and fires an arrow while the asset named "Samostrel" is selected and arrows are equipped. A
 * press fades the crossbow in and spawns an arrow at the first child, holding turns the crossbow
 * toward the mouse, and a release fires the arrow or discards it. Children 1 and 2 are swapped on
 * press and release and copy the root sprite's color every frame.
 */
using UnityEngine;

public class Crossbow : MonoBehaviour
{
    private bool fadeIn = false;
    private bool fadeOut = false;

    public bool arrows = false;

    public GameObject arrowPrefab;

    private bool spawn = false;
    private GameObject currentArrow;

    public GameObject rope;

    public GameObject[] walls;

    private bool canShoot = false;

    /// <summary>
    /// Destroys every wall and every child from index 1 on, keeping the first (the arrow spawn
    /// point), then hides the crossbow.
    /// </summary>
    public void ClearWalls()
    {
        for (int i = 0; i < walls.Length; i++)
            Destroy(walls[i].gameObject);

        for (int i = 1; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns on shooting, marks hint step 37 done and shows the walls.
    /// </summary>
    public void EquipArrows()
    {
        arrows = true;
        HintWithAssets.instance.SetStepDone(37);

        for (int i = 0; i < walls.Length; i++)
            walls[i].gameObject.SetActive(true);
    }

    public void SetSpriteMask(GameObject obj)
    {
        obj.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
    }

    private void Update()
    {
        Vector3 mousePos = Camera.main.ScreenToViewportPoint(Input.mousePosition);

        // Spawns only when no arrow is held; a destroyed arrow compares equal to null, so after a
        // discard the next press can spawn again.
        if (Input.GetMouseButtonDown(0) && AssetBar.selected != null && AssetBar.selected.name.Equals("Samostrel") && arrows && currentArrow == null)
        {
            FadeIn();

            spawn = true;

            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(false);


            currentArrow = Instantiate(arrowPrefab, transform.GetChild(0).transform.position, transform.GetChild(0).transform.rotation, transform);
            currentArrow.GetComponent<Arrow>().cb = this;

            canShoot = AssetBar.selected.name.Equals("Samostrel");

            currentArrow.GetComponent<Arrow>().wallWood = rope;
        }

        if (Input.GetMouseButton(0) && AssetBar.selected != null && AssetBar.selected.name.Equals("Samostrel") && arrows && canShoot)
        {
            Vector3 mousePosInWorldSpace = Input.mousePosition;
            mousePosInWorldSpace.z = 5.23f;

            Vector3 screenPos2 = Camera.main.WorldToScreenPoint(transform.position);

            mousePosInWorldSpace.x = mousePosInWorldSpace.x - screenPos2.x;
            mousePosInWorldSpace.y = mousePosInWorldSpace.y - screenPos2.y;

            // Angle of the mouse seen from the crossbow's screen position. Between -40 and 50
            // degrees it is used as is; above 130 or below -140 it is mirrored to 180 - angle, so
            // 150 gives 30. Other angles leave the rotation unchanged.
            float angle = Mathf.Atan2(mousePosInWorldSpace.y, mousePosInWorldSpace.x) * Mathf.Rad2Deg;

            if (angle < 50 && angle > -40)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
            else if (angle < -140 || angle > 130)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, -angle + 180));
            }
        }

        // Fires only on a release left of 90% of the viewport width. The arrow is reparented to
        // the crossbow's parent, so later aiming no longer turns it; any other release destroys
        // the spawned arrow.
        if (Input.GetMouseButtonUp(0) && AssetBar.selected != null && AssetBar.selected.name.Equals("Samostrel") && spawn && arrows && mousePos.x < 0.9f)
        {
            currentArrow.GetComponent<Arrow>().Fire();
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(true);

            currentArrow.transform.parent = transform.parent;

            currentArrow = null;

            FadeOut();

            spawn = false;
        }
        else if (Input.GetMouseButtonUp(0) && spawn)
        {
            Destroy(currentArrow);
            FadeOut();

            spawn = false;
        }

        // Hint step 38 is undone when nothing is selected while step 39 is still open.
        if(!HintWithAssets.instance.stepsDone[39] && HintWithAssets.instance.stepsDone[38] && AssetBar.selected == null)
        {
            HintWithAssets.instance.SetStepNotDone(38);
        }

        // Each fade moves alpha by 0.04 per frame, taking about 25 frames between 0 and 1.
        if (fadeIn)
        {
            Color c = GetComponent<SpriteRenderer>().color;
            c.a += 0.04f;
            GetComponent<SpriteRenderer>().color = c;

            if (c.a >= 1f)
            {
                fadeIn = false;
            }
        }

        if (fadeOut)
        {

            Color c = GetComponent<SpriteRenderer>().color;
            c.a -= 0.04f;
            GetComponent<SpriteRenderer>().color = c;

            if (c.a <= 0f)
            {
                fadeOut = false;
            }
        }

        // Both child sprites follow the root's fading alpha.
        transform.GetChild(1).GetComponent<SpriteRenderer>().color = GetComponent<SpriteRenderer>().color;
        transform.GetChild(2).GetComponent<SpriteRenderer>().color = GetComponent<SpriteRenderer>().color;
    }

    public void FadeIn()
    {
        fadeIn = true;
        fadeOut = false;

        Color c = GetComponent<SpriteRenderer>().color;
        c.a = 0f;
        GetComponent<SpriteRenderer>().color = c;
        gameObject.SetActive(true);
    }

    public void FadeOut()
    {
        fadeIn = false;
        fadeOut = true;

        Color c = GetComponent<SpriteRenderer>().color;
        c.a = 1;
        GetComponent<SpriteRenderer>().color = c;
        gameObject.SetActive(true);
    }
}
