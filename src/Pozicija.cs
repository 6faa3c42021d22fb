/*
 * A slot that holds at most one Znak_nov piece. PostaviZnak first clears the incoming piece from
 * the other slots in pozicije and sends any different occupant home, then links piece and slot
 * both ways.
 */
using UnityEngine;

public class Pozicija : MonoBehaviour
{
    public Pozicija[] pozicije;
    private Znak_nov current;
     
    public void PostaviZnak(GameObject znakObj)
    {
        foreach (var item in pozicije)
        {
            if(item != this)
            {
                if (item.current != null && item.current.gameObject == znakObj)
                {
                    item.current = null;
                }
            }
        }

        if(current != null && current.gameObject != znakObj)
        {
            current.VratiNaPocetnoMesto();
        }

        current = znakObj.GetComponent<Znak_nov>();
        current.Deselect();

        current.current = this;
        current.transform.position = transform.position;
    }

    public void SkloniTrenutniZnak()
    {
        if(current != null)
        {
            current.VratiNaPocetnoMesto();
            current = null;
        }
    }

    /// <summary>
    /// Tapping a slot places the selected piece, if there is one, and then always asks
    /// ZnakoviController to recheck the slots.
    /// </summary>
    public void onClick()
    {
        if(Znak_nov.selected != null)
        {
            PostaviZnak(Znak_nov.selected.gameObject);
        }

        ZnakoviController.instance.ProveriTacnostPozicija();
    }
}
