/*
 * A trigger on a ball's child that reacts to colliders by name or tag. Boards and the hoop play
 * sounds and fire onHit. "pod" and "Stepenik" play a bounce sound cut off after 0.2 seconds. A
 * "wall"-tagged collider stops dragging and fires the parent's onRelesedEvent. "Kos" scores a
 * point and removes the parent ball.
 */
using UnityEngine;
using UnityEngine.Events;

public class callParentBall : MonoBehaviour {

    public UnityEvent onBallBounce;
    public UnityEvent onHit;
    public UnityEvent onPoint;

    public GameObject mrezica;

    public GameObject pointer;

    /// <summary>
    /// Guards the "Kos" branch so each ball scores at most once.
    /// </summary>
    bool pogodak;

    // Use this for initialization
    void Start () {
        // mrezica is looked up by tag in both Awake and Start; an object tagged "mrezica" with an
        // Animator must exist.
        mrezica = GameObject.FindGameObjectWithTag("mrezica");
    }

    private void Awake()
    {
        mrezica = GameObject.FindGameObjectWithTag("mrezica");
    }

    void StopBounceSound()
    {
        SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.ODSKAKANJE_LOPTE);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Equals("Tabla (2)") || other.gameObject.name.Equals("Tabla (3)") || other.gameObject.name.Equals("Mreza (8)"))
        {
            if (other.gameObject.name.Equals("Mreza (8)"))
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OBRUC);

            if (other.gameObject.name.Equals("Tabla (2)") || other.gameObject.name.Equals("Tabla (3)"))
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.TABLA_KOSARKA);

            onHit.Invoke();
        }

        if (other.gameObject.name.Equals("pod"))
        {
            onBallBounce.Invoke();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ODSKAKANJE_LOPTE);
            // StopBounceSound stops this sound by its id, capping it at 0.2 seconds.
            Invoke("StopBounceSound", 0.2f);
        }

        if (other.gameObject.name.Equals("Stepenik") || other.gameObject.name.Equals("Stepenik (1)"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ODSKAKANJE_LOPTE);
            Invoke("StopBounceSound", 0.2f);
        }

        // Because this is an if/else chain, a "wall" tag is checked before "Kos".
        if (other.gameObject.tag.Equals("wall"))
        {
            onBallBounce.Invoke();
            Ball7_5.move = false;
            transform.parent.GetComponent<ObjectClickEvents>().onRelesedEvent.Invoke();
        }
        else if (other.gameObject.name.Equals("Kos") && !pogodak)
        {
            // Hides the parent and disables both SphereColliders so the ball triggers nothing
            // more.
            transform.parent.GetComponent<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<SphereCollider>().enabled = false;
            transform.parent.GetComponent<SphereCollider>().enabled = false;

            mrezica.GetComponent<Animator>().Play("pogodak");
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MREZICA);
            onPoint.Invoke();
            pogodak = true;
            PointCounter7_5.currentPoints += 1;
            // The first point marks hint step 0 done and hides pointer, which must be assigned.
            if (PointCounter7_5.currentPoints == 1)
            {
                HintWithAssets.instance.SetStepDone(0);
                pointer.SetActive(false);
            }
            // The parent stays, hidden, for 0.5 seconds before it is destroyed.
            Destroy(transform.parent.gameObject, 0.5f);
        }



    }
}
