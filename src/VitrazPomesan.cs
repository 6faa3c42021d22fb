/*
 * Counts pieces placed into a picture by activating matching child objects and marking hint steps
 * done; when the count hits four, onAllPieces fires. Pieces arrive either by index through
 * AddPiece or from the asset bar's selected item through AddPieceClick.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VitrazPomesan : MonoBehaviour
{
    private int pieces;

    public UnityEvent onAllPieces;
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static VitrazPomesan instance;

    public GameObject ceo;
    public AssetBar ab;
    public GameObject background;
    public GameObject pointerPokret;
    public GameObject pointerKlik;

    void Awake()
    {
        instance = this;
    }

    public void AddPiece(int index)
    {
        transform.GetChild(index).gameObject.SetActive(true);
        pieces++;

        // Equality means the event fires only on the fourth piece, not on later ones.
        if (pieces == 4)
        {
            onAllPieces.Invoke();
        }

        // Child index maps to hint step: 0 to 9, 1 to 7, 2 to 8, 3 to 6.
        switch (index)
        {
            case 0:
                HintWithAssets.instance.SetStepDone(9);
                break;
            case 1:
                HintWithAssets.instance.SetStepDone(7);
                break;
            case 2:
                HintWithAssets.instance.SetStepDone(8);
                break;
            case 3:
                HintWithAssets.instance.SetStepDone(6);
                break;
            default:
                break;
        }
    }

    public void AddPieceClick()
    {
        if (AssetBar.selected != null)
        {
            // Counted before the name check, so an unrecognised asset still adds to the total.
            pieces++;

            switch (AssetBar.selected.name)
            {
                case "14.6.AB-vitraz-deo7":
                    transform.GetChild(0).gameObject.SetActive(true);
                    HintWithAssets.instance.SetStepDone(9);
                    break;
                case "14.6.AB-vitraz-deo15":
                    transform.GetChild(2).gameObject.SetActive(true);
                    HintWithAssets.instance.SetStepDone(8);
                    break;
                case "14.6.AB-vitraz-deo10":
                    transform.GetChild(1).gameObject.SetActive(true);
                    HintWithAssets.instance.SetStepDone(7);
                    break;
                case "14.6.AB-vitraz-deo4":
                    transform.GetChild(3).gameObject.SetActive(true);
                    HintWithAssets.instance.SetStepDone(6);
                    break;
                default:
                    Debug.Log("Error");
                    break;
            }

            // Removes the selected item's parent from the asset bar, whatever its name.
            ab.RemoveFromAssets(AssetBar.selected.transform.parent.gameObject);

            pointerPokret.SetActive(false);

            if (pieces == 4)
            {
                onAllPieces.Invoke();
            }
        }
    }
}
