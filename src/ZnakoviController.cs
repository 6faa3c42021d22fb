/*
 * Keeps a static reference to itself and checks whether every Znak_nov in znakovi sits on its
 * tacnaPozicija. ProveriTacnostPozicija updates each tacno flag that changes and passes the change
 * to SetujTacnostNaPoziciju. That method marks a hint step for the child's name and finishes the
 * level when every flag is true.
 */
using System;
using UnityEngine;

public class ZnakoviController : MonoBehaviour
{
    // Singleton
    public static ZnakoviController instance;

    // Svi znakovi sadrze jednu jedinu komponentu Znak_nov
    public Znak_nov[] znakovi;

    private void Awake()
    {
        // Each Awake overwrites instance, so the last one to wake is the one referenced.
        instance = this; // referenca na current instancu
    }

    public void VratiSveNaPocetnoMesto()
    {
        foreach (Znak_nov znak in znakovi)
        {
            znak.VratiNaPocetnoMesto();
        }
    }

    public void IsprazniPozicijuZaZnak(int i)
    {
        // Skloni current znak sa te pozicije
        DeselektujSelektovani();
        znakovi[i].tacnaPozicija.SkloniTrenutniZnak();
    }

    public void DeselektujSelektovani()
    {
        if (Znak_nov.selected != null)
        {
            Znak_nov.selected.Deselect();
        }
    }

    // metoda koja proverava da li se podudaraju tacne pozicije za prosledjene znakove.
    public void ProveriTacnostPozicija()
    {
        for (int i = 0; i < znakovi.Length; i++)
        {
            // Proveri jednakost pozicija
            bool tacanZnakNaPoziciji = (znakovi[i].current == znakovi[i].tacnaPozicija);
            // Only changes are passed on, so a sign that stays right or stays wrong does not
            // repeat its hint update.
            if (tacanZnakNaPoziciji != znakovi[i].tacno)
            {
                Debug.Log("Pozicija ProveriTacneZnake pozicija " + i + " promenila tacnost na " + tacanZnakNaPoziciji);
                znakovi[i].tacno = tacanZnakNaPoziciji;
                SetujTacnostNaPoziciju(znakovi[i].transform.GetChild(0).name, tacanZnakNaPoziciji);
            }
        }
    }

    public void SetujTacnostNaPoziciju(string znakIme, bool tacanZnakNaPoziciji)
    {
        Debug.Log("Pozicija SetujTacnostNaPoziciju znakIme=" + znakIme);
        int hintStepIndex = 0;
        // The first child's name picks the hint step: plus 1, jednako 2, minus 3. Any other name
        // returns here, before the all-correct test, so that change cannot finish the level.
        if (znakIme.Equals("plus"))
            hintStepIndex = 1;
        else if (znakIme.Equals("jednako"))
            hintStepIndex = 2;
        else if (znakIme.Equals("minus"))
            hintStepIndex = 3;
        else
            return;

        if (tacanZnakNaPoziciji)
        {
            HintWithAssets.instance.SetStepDone(hintStepIndex);
        }
        else
        {
            HintWithAssets.instance.SetStepNotDone(hintStepIndex);
        }
        
        bool tacnostNaPoziciji = true;
        foreach (Znak_nov znak in znakovi)
        {
            if (!(znak.tacno))
            {
                tacnostNaPoziciji = false;
                break;
            }
        }

        // Front is turned off at once and the level finishes 0.5 s later through Finish, which
        // Invoke finds by name.
        if(tacnostNaPoziciji)
        {
            Level.instance.GetComponent<Animator>().SetBool("Front", false);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
            Invoke("Finish", 0.5f);
        }
        
    }

    private void Finish()
    {
        Level.instance.FinishLevel();
    }
}
