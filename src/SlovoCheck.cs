/*
 * Routes the name of Slovo.selected or AnimalBox.selected to UnityEvents, and counts two groups of
 * names to mark hint steps done. CheckSlova feeds the countRim and countGrcka counters through
 * CheckCounter into hwa, and Wrong resets them. CheckBiology's ribica case sets a flag that Update
 * enforces each frame. CheckBoxCollider keeps the colliders of InBox objects in step with their
 * state.
 */
using UnityEngine;
using UnityEngine.Events;

public class SlovoCheck : MonoBehaviour
{
    public ChangePositionsDeley cpd;
    public HintWithAssets hwa;
    public UnityEvent Skorpija;
    public UnityEvent Kobra;
    public UnityEvent Tarantula;
    public UnityEvent[] Slova;
    public UnityEvent[] Animals;
    public UnityEvent OnWrong;
    bool ribica;
    private int countRim;
    private int countGrcka;
    public GameObject[] InBox;

    void Update()
    {
        // Once ribica has been chosen, cpd is forced inactive every frame until RibicaWrong clears
        // the flag.
        if(ribica && cpd != null)
            cpd.gameObject.SetActive(false);
    }
    public void CheckBiology()
    {
        string id = AnimalBox.selected.name;
        switch (id)
        {
            case "zmija":
                Animals[0].Invoke();
                break;
            case "ptica":
                Animals[1].Invoke();
                break;
            case "zaba":
                Animals[2].Invoke();
                break;
            case "Pacov":
                Animals[3].Invoke();
                break;
            case "ribica":
                Animals[4].Invoke();
                ribica = true;
                break;
            // Unknown names fire nothing here, unlike Check, which sends them to OnWrong.
            default:
                break;
        }
    }

    public void Check()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PUTTING_INTO_THE_BOX);

        switch (Slovo.selected.name)
        {
            case "Skorpija":
                Skorpija.Invoke();
                break;
            case "kobra":
                Kobra.Invoke();
                break;
            case "pauk tarantula":
                Tarantula.Invoke();
                break;
            default:
                OnWrong.Invoke();
                break;
        }
        
    }
    public void CheckSlova()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
        string id = Slovo.selected.name;
        switch (id)
        {
            case "eg1":
                Slova[0].Invoke();
                break;
            case "eg1 (1)":
                Slova[1].Invoke();
                break;
            case "eg1 (2)":
                Slova[2].Invoke();
                break;
            case "eg1 (3)":
                Slova[3].Invoke();
                break;
            case "gr1":
                countGrcka += 1;
                // The counter is checked before the Slova event fires, so listeners of that event
                // already see the step marked.
                CheckCounter();
                Slova[4].Invoke();
                break;
            case "gr1 (1)":
                countGrcka += 1;
                CheckCounter();
                Slova[5].Invoke();
                break;
            case "gr1 (2)":
                countGrcka += 1;
                CheckCounter();
                Slova[6].Invoke();
                break;
            case "gr1 (3)":
                countGrcka += 1;
                CheckCounter();
                Slova[7].Invoke();
                break;
            case "rim":
                countRim += 1;
                CheckCounter();
                Slova[8].Invoke();
                break;
            case "rim (1)":
                countRim += 1;
                CheckCounter();
                Slova[9].Invoke();
                break;
            case "rim (2)":
                countRim += 1;
                CheckCounter();
                Slova[10].Invoke();
                break;
            case "rim (3)":
                countRim += 1;
                CheckCounter();
                Slova[11].Invoke();
                break;
            default:
                break;
        }
    }

    void CheckCounter()
    {
        // The test is equality, not at-least, so the step is marked only on the fourth counted
        // name, and a fifth does not mark it again. Each call counts, even a repeat of the same
        // name: rim passed four times marks step 0.
        if (countRim == 4)
        {
            hwa.SetStepDone(0);
        }

        if (countGrcka == 4)
        {
            hwa.SetStepDone(1);
        }
    }

    public void Wrong()
    {
        // Clears both groups, so a later run needs four fresh counts to mark either step.
        countRim = 0;
        countGrcka = 0;
    }

    public void RibicaWrong()
    {
        ribica = false;
    }

    public void CheckBoxCollider()
    {
        Debug.Log("CheckBoxCollider");
        foreach (GameObject k in InBox)
        {
            if (k.GetComponent<Slovo>() != null)
            {
                // A collider stays usable only while its Slovo is not done.
                k.GetComponent<BoxCollider>().enabled = !k.GetComponent<Slovo>().done;
            }
            else
            {
                // Objects without Slovo lose their collider once their sprite interacts with a
                // mask; nothing here turns it back on.
                if(k.GetComponent<SpriteRenderer>().maskInteraction != SpriteMaskInteraction.None)
                    k.GetComponent<BoxCollider>().enabled = false;
            }
        }
        // Re-arms itself, so the pass keeps repeating about every 0.01 seconds rather than running
        // once like CheckBoxColliderNew.
        Invoke("CheckBoxCollider", 0.01f);
    }

    public void CheckBoxColliderNew()
    {
        Debug.Log("CheckBoxCollider");
        foreach (GameObject k in InBox)
        {
            if (k.GetComponent<Slovo>() != null)
            {
                k.GetComponent<BoxCollider>().enabled = !k.GetComponent<Slovo>().done;
            }
            else
            {
                if (k.GetComponent<SpriteRenderer>().maskInteraction != SpriteMaskInteraction.None)
                    k.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
}
