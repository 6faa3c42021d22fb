/*
 * A piece that is dragged or tapped into a Pozicija slot. The static selected field keeps at most
 * one piece selected at a time. OnRelese treats the release as a tap, a drop onto the overlapped
 * slot or a return home, then asks ZnakoviController to recheck.
 */
using UnityEngine;

public class Znak_nov : MonoBehaviour
{
    public static Znak_nov selected;
    private Vector3 startPosition;
    private Vector3 pressedPosition;
    /// <summary>
    /// A release closer than this many local units to the press point counts as a tap. For example,
    /// a 0.1 move selects the piece instead of dropping it.
    /// </summary>
    static float distanceForMove= 0.17f;

    public Pozicija current;
    public Pozicija tacnaPozicija;

    public bool tacno;

    private void Start()
    {
        startPosition = transform.localPosition;
    }

    public void OnPressed()
    {
        pressedPosition = transform.localPosition;

        if(selected != null && selected != this && current == null)
        {
            selected.Deselect();
        }

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);
    }

    public void OnRelese()
    {
        // Releasing a piece that sits over a slot while another piece is selected puts the
        // selected piece into that slot. PostaviZnak then sends this piece home if the slot held
        // it.
        if (selected != null && selected != this && current != null)
        {
            current.PostaviZnak(selected.gameObject);
        }
        else
        if (Vector3.Distance(transform.localPosition, pressedPosition) < distanceForMove)
        {
            transform.localPosition = pressedPosition;
            Select();
        }
        else
        if(current != null)
        {
            Deselect();
            current.PostaviZnak(gameObject);
        }
        else
        {
            Deselect();
            VratiNaPocetnoMesto();
        }

        ZnakoviController.instance.ProveriTacnostPozicija();

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
        
    }

    public void OnMove()
    {
        // The depth is the piece's distance from the camera along z, so the cursor maps onto the
        // piece's own plane. For example, a piece at 0 and a camera at -10 give 10.
        Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
            transform.position.z - Camera.main.transform.position.z);
        Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint(mousePosition);

        transform.position = mouseWorldPosition;
    }

    public void VratiNaPocetnoMesto()
    {
        transform.localPosition = startPosition;
        current = null;
    }

    public void Select()
    {
        if (selected != null && selected != this)
        {
            selected.Deselect();
        }
        selected = this;
        GetComponent<Animator>().SetBool("play", true);
    }

    public void Deselect()
    {
        // Clears the shared selection only if it points at this piece, so deselecting never drops
        // another piece's selection.
        selected = selected == this ? null : selected;
        GetComponent<Animator>().SetBool("play", false);
       
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Pozicija>() != null)
        {
            current = other.GetComponent<Pozicija>();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (current != null && 
            other.gameObject == current.gameObject)
        {
            current = null;
        }
    }
}
