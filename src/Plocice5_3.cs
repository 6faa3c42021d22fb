/*
 * Holds one pile of books as six slots filled from the bottom, with each slot's height taken from
 * positionsY. Books call PlaceBookToNextPlace to drop onto the first empty slot, which succeeds
 * only on an empty pile or on top of a smaller book. They call GetLastBook and RemoveLastBook to
 * read and clear the top slot. The pile marked glavnaPloca finishes the level once its slots hold
 * sizes 1 to 6 in order. Start copies the slots so Restart can put them back, but book positions
 * are restored by Book5_3.
 */
using UnityEngine;
using UnityEngine.UI;

public class Plocice5_3 : MonoBehaviour
{
    public float positionXForLocalBooks;

    public GameObject[] positionsTaken = new GameObject[6];
    /// <summary>
    /// Seven heights for six slots, so GetNextPosition's index i + 1 stays in range even when the
    /// last slot is the first empty one.
    /// </summary>
    public static float[] positionsY = { -2.596f, -2.183f, -1.8f, -1.451f, -1.132f, -0.850f, -0.350f };

    private GameObject[] positionsTakenRestart = new GameObject[6];

    public bool glavnaPloca;

    public UnityEngine.Events.UnityEvent onFinish;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < positionsTaken.Length; i++)
        {
            positionsTakenRestart[i] = positionsTaken[i];
        }
    }

    public void Restart()
    {
        for (int i = 0; i < positionsTakenRestart.Length; i++)
        {
            positionsTaken[i] = positionsTakenRestart[i];
        }
    }

    /// <summary>
    /// Only the first empty slot is considered. Example: slots holding sizes 1 and 3 accept a size
    /// 5 book into slot 2 but reject a size 2 book. A full pile returns null.
    /// </summary>
    public GameObject PlaceBookToNextPlace(GameObject obj)
    {
        for (int i = 0; i < positionsTaken.Length; i++)
        {
            if (i == 0 && positionsTaken[i] == null)
            {
                positionsTaken[i] = obj;
                obj.transform.localPosition = new Vector3(positionXForLocalBooks, positionsY[i], obj.transform.localPosition.z);
                // The finish check runs after every accepted placement.
                CheckOrder();
                return this.gameObject;
            }
            else if (i > 0 && positionsTaken[i] == null)
            {
                if (positionsTaken[i - 1].GetComponent<Book5_3>().velicina < obj.GetComponent<Book5_3>().velicina)
                {
                    positionsTaken[i] = obj;
                    obj.transform.localPosition = new Vector3(positionXForLocalBooks, positionsY[i], obj.transform.localPosition.z);
                    CheckOrder();
                    return this.gameObject;
                }
                else
                {
                    return null;
                }
            }
            if (i == positionsTaken.Length - 1) // last check
            {
                return null;
            }
        }

        return null;
    }


    /// <summary>
    /// Returns the pointer target: the pile's X, the height one slot above the first empty slot,
    /// and z 8. Returns Vector3.zero when the pile is full.
    /// </summary>
    public Vector3 GetNextPosition()
    {
        float xPosBook = positionXForLocalBooks;
        for (int i = 0; i < positionsTaken.Length; i++)
        {
            if (positionsTaken[i] == null)
            {
                return new Vector3(xPosBook, positionsY[i + 1],8);
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Scans like GetLastBook: returns the highest occupied slot, or null for an empty pile.
    /// </summary>
    public GameObject GetTopPosition()
    {
        for (int i = positionsTaken.Length - 1; i >= 0; i--)
        {
            if (positionsTaken[i] != null)
            {
                return positionsTaken[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Applies to the main pile only. Every slot must be filled and slot i must hold velicina i +
    /// 1; any gap or mismatch returns without finishing.
    /// </summary>
    void CheckOrder()
    {
        if (glavnaPloca)
        {
            for (int i = 0; i < positionsTaken.Length; i++)
            {
                if (positionsTaken[i] == null || positionsTaken[i].GetComponent<Book5_3>().velicina != (i + 1))
                {
                    return;
                }
            }
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
            onFinish.Invoke();
            this.transform.parent.parent.parent.GetComponent<Level>().FinishLevel();
        }
    }

    public GameObject GetLastBook()
    {
        for (int i = positionsTaken.Length - 1; i >= 0; i--)
        {
            if (positionsTaken[i] != null)
            {
                return positionsTaken[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Clears only the highest occupied slot; an empty pile is left as it is.
    /// </summary>
    public void RemoveLastBook()
    {

        for (int i = positionsTaken.Length - 1; i >= 0; i--)
        {
            if (positionsTaken[i] != null)
            {
                positionsTaken[i] = null;
                return;
            }
        }
    }
}
