/*
 * Lets the player drag a book between three piles (ploca1 to ploca3, each with a Plocice5_3 slot
 * stack) and drop it on the pile whose X is nearest. Only the top book of its current pile can
 * move. On release, the target pile's PlaceBookToNextPlace decides whether the book fits. If it
 * does, the book leaves its old pile and its current pile changes; if not, it snaps back. The pile
 * X values and the hint target mogucaPloca are static, so all books share them. PlayHintStart
 * enables only the top book of the chosen pile, and PlayHintEnd records the one pile that a drop
 * must reach to count.
 */
using UnityEngine;
using UnityEngine.UI;

public class Book5_3 : MonoBehaviour
{
    /// <summary>
    /// Raised on every release of a dragged book, whether the drop is accepted or not.
    /// </summary>
    public UnityEngine.Events.UnityEvent OnBookRelease;

    /// <summary>
    /// Size rank read by Plocice5_3: a book may only sit on a smaller one, and the main pile
    /// finishes when slot i holds size i + 1.
    /// </summary>
    public int velicina;



    public GameObject ploca1;
    public GameObject ploca2;
    public GameObject ploca3;

    public GameObject currnetPloca;

    /// <summary>
    /// Static, so every book reads the values last written in any book's Start.
    /// </summary>
    public static float ploca1_X;
    public static float ploca2_X;
    public static float ploca3_X;

    public static float minLocalY = -2.61f;

    private bool draging = false;
    /// <summary>
    /// Local position the book returns to when a drop is rejected; it changes only after an
    /// accepted placement.
    /// </summary>
    Vector3 oldPosition;

    public ObjectClickEvents[] allBooksIEvents;

    /// <summary>
    /// Starting pile and position captured in Start and put back by Restart.
    /// </summary>
    GameObject currentPlocaReset;
    Vector3 oldPositionReset;

    // Start is called before the first frame update
    void Start()
    {
        oldPosition = this.transform.localPosition;
        ploca1_X = ploca1.GetComponent<Plocice5_3>().positionXForLocalBooks;
        ploca2_X = ploca2.GetComponent<Plocice5_3>().positionXForLocalBooks;
        ploca3_X = ploca3.GetComponent<Plocice5_3>().positionXForLocalBooks;

        currentPlocaReset = currnetPloca;
        oldPositionReset = oldPosition;
    }

    /// <summary>
    /// Resets every book in allBooksIEvents (each must carry a Book5_3), then the three piles' slot
    /// arrays, so book positions and pile contents match again.
    /// </summary>
    public void RestartAll()
    {
        foreach(ObjectClickEvents obj in allBooksIEvents)
        {
            obj.transform.GetComponent<Book5_3>().Restart();
        }
        ploca1.GetComponent<Plocice5_3>().Restart();
        ploca2.GetComponent<Plocice5_3>().Restart();
        ploca3.GetComponent<Plocice5_3>().Restart();
    }
    
    void Restart()
    {
        oldPosition = oldPositionReset;
        this.transform.localPosition = oldPositionReset;
        currnetPloca = currentPlocaReset;
    }
    public void Drag()
    {
        // Only the top book of the pile it sits on can be dragged, because GetLastBook returns the
        // highest occupied slot.
        if (currnetPloca.GetComponent<Plocice5_3>().GetLastBook() == this.gameObject)
        {
            // Draws the dragged book above the others; MouseUp sets the order back to 1.
            this.GetComponent<SpriteRenderer>().sortingOrder = 2;
            draging = true;

            // The z value is the camera-to-book distance, so ScreenToWorldPoint lands on the
            // book's plane and the book keeps its depth.
            Vector3 point = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
            Vector3 vacnetPosition = Camera.main.ScreenToWorldPoint(point);

            //Konkretna promena pozicije objekta
            transform.position = vacnetPosition;
        }
    }

    public void Press()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
    }

    public void MouseUp()
    {
        // draging is set only by an accepted Drag, so releasing a lower book does nothing.
        if (draging)
        {
            draging = false;
            this.GetComponent<SpriteRenderer>().sortingOrder = 1;
            Vector3 thisLocalPos = transform.localPosition;
            // Distances are in local X, and the nearest pile wins, with ties going to the
            // lower-numbered pile. A drop nearest the book's own pile normally matches no branch,
            // so the book snaps back. Example: piles at -2, 0 and 2 with a release at 0.9 give
            // 2.9, 0.9 and 1.1, so pile 2 is chosen.
            float diffPloca1 = Mathf.Abs(ploca1_X - thisLocalPos.x);
            float diffPloca2 = Mathf.Abs(ploca2_X - thisLocalPos.x);
            float diffPloca3 = Mathf.Abs(ploca3_X - thisLocalPos.x);

            GameObject ploca = null;

            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.POZICIONIRANJE_KNJIGE);
            OnBookRelease.Invoke();

            if (diffPloca1 <= diffPloca2 && diffPloca1 <= diffPloca3 && currnetPloca != ploca1)
            {
                // While a hint target is set, only a drop on that pile is tried, and any other
                // drop leaves ploca null so the book returns. A hinted success marks the hint step
                // done and clears the target.
                if (mogucaPloca != null)
                {
                    if (mogucaPloca == ploca1)
                    {
                        ploca = ploca1.GetComponent<Plocice5_3>().PlaceBookToNextPlace(this.gameObject);
                        HintWihtAssetLIST.instance.SetNextStepDone();
                        mogucaPloca = null;
                    }
                }
                else
                {
                    ploca = ploca1.GetComponent<Plocice5_3>().PlaceBookToNextPlace(this.gameObject);
                }
            }
            else if (diffPloca2 <= diffPloca1 && diffPloca2 <= diffPloca3 && currnetPloca != ploca2)
            {
                if (mogucaPloca != null)
                {
                    if (mogucaPloca == ploca2)
                    {
                        ploca = ploca2.GetComponent<Plocice5_3>().PlaceBookToNextPlace(this.gameObject);
                        HintWihtAssetLIST.instance.SetNextStepDone();
                        mogucaPloca = null;
                    }
                }
                else
                {
                    ploca = ploca2.GetComponent<Plocice5_3>().PlaceBookToNextPlace(this.gameObject);
                }
            }
            else if (diffPloca3 <= diffPloca1 && diffPloca3 <= diffPloca2 && currnetPloca != ploca3)
            {
                if (mogucaPloca != null)
                {
                    if (mogucaPloca == ploca3)
                    {
                        ploca = ploca3.GetComponent<Plocice5_3>().PlaceBookToNextPlace(this.gameObject);
                        HintWihtAssetLIST.instance.SetNextStepDone();
                        mogucaPloca = null;
                    }
                }
                else
                {
                    ploca = ploca3.GetComponent<Plocice5_3>().PlaceBookToNextPlace(this.gameObject);
                }
            }


            // The old pile's top entry, which is this book, is removed only when the new pile
            // accepted it.
            if (ploca != null)
            {
                oldPosition = transform.localPosition;
                currnetPloca.GetComponent<Plocice5_3>().RemoveLastBook();
                currnetPloca = ploca;
            }
            else
            {
                this.transform.localPosition = oldPosition;
            }
        }
    }
   /// <summary>
   /// Static hint target shared by all books; null means any pile may be tried.
   /// </summary>
   static GameObject mogucaPloca;
    public PointerAnim pointerMove;
    /// <summary>
    /// idPloce 1 and 2 pick those piles, and any other value picks pile 3. Only the top book of
    /// that pile keeps its click events enabled, and the pointer animation starts from it.
    /// </summary>
    public void PlayHintStart(int idPloce)
    {
       
        Transform start;
        if (idPloce == 1)
        {
            start = ploca1.GetComponent<Plocice5_3>().GetTopPosition().transform;
        }
        else if (idPloce == 2)
        {
            start = ploca2.GetComponent<Plocice5_3>().GetTopPosition().transform;
        }
        else
        {
            start = ploca3.GetComponent<Plocice5_3>().GetTopPosition().transform;
        }
        foreach (ObjectClickEvents c in allBooksIEvents)
        {
            if (c.transform == start)
            {
                c.EnableAll();
            }
            else
            {
                c.DisableAll();
            }
        }
        pointerMove.SetStartTransform(start);

    }
    
    /// <summary>
    /// Uses the same pile choice as PlayHintStart. Stores that pile as the only accepted target for
    /// the next drop and aims the pointer at its next slot position.
    /// </summary>
    public void PlayHintEnd(int idPloce)
    {
        if (idPloce == 1)
        {
            mogucaPloca = ploca1;
            pointerMove.SetDestinationVector(ploca1.GetComponent<Plocice5_3>().GetNextPosition());
        }
        else if (idPloce == 2)
        {
            mogucaPloca = ploca2;
            pointerMove.SetDestinationVector(ploca2.GetComponent<Plocice5_3>().GetNextPosition());
        }
        else
        {
            
            mogucaPloca = ploca3;
            pointerMove.SetDestinationVector(ploca3.GetComponent<Plocice5_3>().GetNextPosition());
        }

    }
}
