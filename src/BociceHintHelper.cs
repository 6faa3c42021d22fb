/*
 * Walks the player through mixing two base colors into green, purple or orange by aiming a drag
 * pointer at one source and one destination. UseHintForColor picks the target mix. If a spine
 * animation object is active, it waits until that object turns off before calling
 * SetPointerPositions. SetPointerPositions tries four cases in turn: a mixed bottle ready for its
 * finished slot, a bottle holding one needed color that lacks its partner, an empty bottle for the
 * first color, and finally a surplus bottle to empty into the kazan. All colliders are switched
 * off first, and only the chosen pair is turned back on. cekajBrisanjeKazan marks the kazan case,
 * so that KazanUsed recomputes the hint 2.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BociceHintHelper : MonoBehaviour
{
    /// <summary>
    /// Pointer whose start and destination are set by every successful branch of
    /// SetPointerPositions; its PointerPokretHallper component receives the listener calls.
    /// </summary>
    public PointerAnim pointerDrag;
    public Transform osnovna_plava;
    public Transform osnovna_zuta;
    public Transform osnovna_crvena;
    /// <summary>
    /// The three work bottles are reached through these renderers: the parent transform is the
    /// bottle, a null sprite means it is empty, and the sprite name tells its color.
    /// </summary>
    public SpriteRenderer sprite_prazna_1;
    public SpriteRenderer sprite_prazna_2;
    public SpriteRenderer sprite_prazna_3;
    public Transform kazan;
    public GameObject gotova_zelena;
    public GameObject gotova_ljubicasta;
    public GameObject gotova_narandzasta;
    /// <summary>
    /// Mixed bottles are searched in array order by activeInHierarchy, and the first active one is
    /// the one hinted.
    /// </summary>
    public GameObject[] pomesane_zelene;
    public GameObject[] pomesane_ljubicaste;
    public GameObject[] pomesane_narandzaste;
    public GameObject[] spineObjects;

    /// <summary>
    /// Compared with Equals against sprite names, so these must match the sprite asset names
    /// exactly.
    /// </summary>
    string plava_boja_ime = "boja plava";
    string zuta_boja_ime = "boja zuta";
    string crvena_boja_ime = "boja crvena";

    public enum Boja { ZELENA, NARANDZASTA, LJUBICASTA }

    /// <summary>
    /// Stays ZELENA, the enum's default, until UseHintForColor sets it; an argument other than 0, 1
    /// or 2 keeps the previous value.
    /// </summary>
    private Boja boja_za_spajanje;

    /// <summary>
    /// True only while the hint points at the kazan; KazanUsed ignores calls otherwise.
    /// </summary>
    bool cekajBrisanjeKazan;

    public void UseHintForColor(int color)
    {
        // Mapping used by callers: 0 is green, 1 is purple, 2 is orange, which differs from the
        // enum's declaration order.
        if (color == 0)
        {
            boja_za_spajanje = Boja.ZELENA;
        }
        else if (color == 1)
        {
            boja_za_spajanje = Boja.LJUBICASTA;
        }
        else if (color == 2)
        {
            boja_za_spajanje = Boja.NARANDZASTA;
        }

        // Only the first active spine object is waited on; the pointer is placed once it turns
        // off.
        foreach (var item in spineObjects)
        {
            if (item.active)
            {
                // The object is activated first because Unity cannot start a coroutine on an
                // inactive GameObject.
                gameObject.SetActive(true);
                StartCoroutine(WaitWhileAnimationActive(item));
                return;
            }
        }


        SetPointerPositions(boja_za_spajanje);
    }

    IEnumerator WaitWhileAnimationActive(GameObject activeSpineObject)
    {
        // Polls every 0.2 seconds; the color is read from the field when the wait ends, not
        // captured at the start.
        while (activeSpineObject.active)
        {
            yield return new WaitForSeconds(.2f);
        }

        SetPointerPositions(boja_za_spajanje);
    }


    private void SetPointerPositions(Boja boja)
    {
        // Cleared up front so that only the kazan branch at the end can leave it set.
        cekajBrisanjeKazan = false;
        // Disables every collider so that only the source and destination enabled below can be
        // used.
        BocaHelper.instance.SetAllColliders(false);

        string color_1;
        string color_2;

        Transform source;
        Transform destination;

        // Base pairs: green is blue plus yellow, purple is blue plus red, orange is yellow plus
        // red. destination starts as the finished slot for the first case and is reassigned by
        // later cases.
        if (boja == Boja.ZELENA)
        {
            color_1 = plava_boja_ime;
            color_2 = zuta_boja_ime;
            destination = gotova_zelena.transform;
        }
        else if (boja == Boja.LJUBICASTA)
        {
            color_1 = plava_boja_ime;
            color_2 = crvena_boja_ime;
            destination = gotova_ljubicasta.transform;
        }
        else
        {
            color_1 = zuta_boja_ime;
            color_2 = crvena_boja_ime;
            destination = gotova_narandzasta.transform;
        }

        Debug.Log("da li je vec napravljena a nije prevucena");

        //da li je vec napravljena a nije prevucena
        source = CheckAlreadyMixed(boja);
        // Case 1: a mixed bottle of this color exists. The collider enabled is on the finished
        // slot's parent, not on the slot itself.
        if (source != null)
        {
            pointerDrag.SetStartTransform(source);
            pointerDrag.SetDestinationTransform(destination);

            source.GetComponent<Collider>().enabled = true;
            destination.parent.GetComponent<Collider>().enabled = true;
            return;
        }

        Debug.Log("da li je vec krenula da se mesa ta boja");

        //da li je vec krenula da se mesa ta boja
        destination = CheckSpriteNamesForColor(color_1, color_2);
        // Case 2: a work bottle already holds one of the two colors, so the base bottle of the
        // other color is dragged into it. For example, for green with a bottle showing yellow, the
        // source is osnovna_plava.
        if (destination != null)
        {
            source = CheckSpriteNameForMissingColor(destination, color_1, color_2);

            pointerDrag.SetStartTransform(source);
            pointerDrag.SetDestinationTransform(destination);

            source.GetComponent<Collider>().enabled = true;
            destination.GetComponent<Collider>().enabled = true;

            pointerDrag.GetComponent<PointerPokretHallper>().DeactivateListenerOnNextBoja(0);

            return;
        }

        Debug.Log("da li ima slobodne");

        //da li ima slobodne
        destination = CheckForFreeBottle();
        // Case 3: an empty bottle receives color_1 first, for example yellow for orange; case 2
        // then supplies the second color on a later call.
        if (destination != null)
        {
            source = UzmiOsnovnuBocicuZaBoju(color_1);

            pointerDrag.SetStartTransform(source);
            pointerDrag.SetDestinationTransform(destination);

            source.GetComponent<Collider>().enabled = true;
            destination.GetComponent<Collider>().enabled = true;

            pointerDrag.GetComponent<PointerPokretHallper>().ActivateListeneronNextBoja(0);

            return;
        }

        Debug.Log("provera za brisanje");

        //provera za brisanje
        source = CheckAlreadyFinished();
        // Case 4: with nothing surplus to remove, every collider is restored and no new pointer
        // targets are set.
        if (source == null)
        {
            BocaHelper.instance.SetAllColliders(true);
            return;
        }
        destination = kazan;

        pointerDrag.SetStartTransform(source);
        pointerDrag.SetDestinationTransform(destination);

        source.GetComponent<Collider>().enabled = true;
        destination.GetComponent<Collider>().enabled = true;
        cekajBrisanjeKazan = true;
    }

    /// <summary>
    /// Returns the first active mixed bottle for the given color, or null if none is active.
    /// </summary>
    Transform CheckAlreadyMixed(Boja boja)
    {
        if (boja == Boja.ZELENA)
        {
            for (int i = 0; i < pomesane_zelene.Length; i++)
            {
                if (pomesane_zelene[i].activeInHierarchy)
                {
                    return pomesane_zelene[i].transform;
                }
            }
        }
        else if (boja == Boja.LJUBICASTA)
        {
            for (int i = 0; i < pomesane_ljubicaste.Length; i++)
            {
                if (pomesane_ljubicaste[i].activeInHierarchy)
                {
                    return pomesane_ljubicaste[i].transform;
                }
            }

        }
        else
        {
            for (int i = 0; i < pomesane_narandzaste.Length; i++)
            {
                if (pomesane_narandzaste[i].activeInHierarchy)
                {
                    return pomesane_narandzaste[i].transform;
                }
            }
        }

        return null;
    }

    Transform CheckSpriteNamesForColor(string color_1, string color_2)
    {
        Debug.Log("CheckSpriteNamesForColor color_1=" + color_1 + " color_2=" + color_2);
        // Bottles are checked in the fixed order 1, 2, 3. A bottle counts only if its sprite
        // object is active and has a sprite whose name equals either color.
        if (sprite_prazna_1.gameObject.activeInHierarchy && sprite_prazna_1.sprite != null)
        {
            if (sprite_prazna_1.sprite.name.Equals(color_1) || sprite_prazna_1.sprite.name.Equals(color_2))
            {
                Debug.Log("CheckSpriteNamesForColor color_1=" + color_1 + " color_2=" + color_2, sprite_prazna_1);
                return sprite_prazna_1.transform.parent;
            }
        }

        if (sprite_prazna_2.gameObject.activeInHierarchy && sprite_prazna_2.sprite != null)
        {
            if (sprite_prazna_2.sprite.name.Equals(color_1) || sprite_prazna_2.sprite.name.Equals(color_2))
            {
                Debug.Log("CheckSpriteNamesForColor color_1=" + color_1 + " color_2=" + color_2, sprite_prazna_2);
                return sprite_prazna_2.transform.parent;
            }
        }

        if (sprite_prazna_3.gameObject.activeInHierarchy && sprite_prazna_3.sprite != null)
        {
            if (sprite_prazna_3.sprite.name.Equals(color_1) || sprite_prazna_3.sprite.name.Equals(color_2))
            {
                Debug.Log("CheckSpriteNamesForColor color_1=" + color_1 + " color_2=" + color_2, sprite_prazna_3);
                return sprite_prazna_3.transform.parent;
            }
        }
        return null;
    }
    /// <summary>
    /// Reads the sprite from the bottle's child at index 1. Whichever of the two names does not
    /// match that sprite is the missing one: a blue bottle with blue and yellow yields yellow.
    /// </summary>
    Transform CheckSpriteNameForMissingColor(Transform one_color_bottle, string boja_1, string boja_2)
    {
        string one_color_name = one_color_bottle.GetChild(1).GetComponent<SpriteRenderer>().sprite.name;
        Debug.Log("CheckSpriteNameForMissingColor boja_1=" + boja_1 + " boja_2=" + boja_2 + " one_color_name=" + one_color_name);
        string missing_color_name = one_color_name.Equals(boja_1) ? boja_2 : boja_1;
        Debug.Log("CheckSpriteNameForMissingColor missing_color_name=" + missing_color_name);

        return UzmiOsnovnuBocicuZaBoju(missing_color_name);
    }

    /// <summary>
    /// Any name other than blue or yellow falls through to the red base bottle.
    /// </summary>
    Transform UzmiOsnovnuBocicuZaBoju(string boja)
    {
        if (boja.Equals(plava_boja_ime))
        {
            Debug.Log("UzmiOsnovnuBocicuZaBoju za boju=" + boja, osnovna_plava);
            return osnovna_plava;
        }
        else if (boja.Equals(zuta_boja_ime))
        {
            Debug.Log("UzmiOsnovnuBocicuZaBoju za boju=" + boja, osnovna_zuta);
            return osnovna_zuta;
        }
        else
        {
            Debug.Log("UzmiOsnovnuBocicuZaBoju za boju=" + boja, osnovna_crvena);
            return osnovna_crvena;
        }

    }

    Transform CheckForFreeBottle()
    {
        // Unlike CheckSpriteNamesForColor, this checks the bottle (the parent) for activity; an
        // active bottle with no sprite is free.
        if (sprite_prazna_1.transform.parent.gameObject.activeInHierarchy)
        {
            if (sprite_prazna_1.sprite == null)
            {
                return sprite_prazna_1.transform.parent;
            }
        }

        if (sprite_prazna_2.transform.parent.gameObject.activeInHierarchy)
        {
            if (sprite_prazna_2.sprite == null)
            {
                return sprite_prazna_2.transform.parent;
            }
        }

        if (sprite_prazna_3.transform.parent.gameObject.activeInHierarchy)
        {
            if (sprite_prazna_3.sprite == null)
            {
                return sprite_prazna_3.transform.parent;
            }
        }
        return null;
    }

    /// <summary>
    /// Finds a bottle to empty into the kazan. For each mix, threshold 0 applies if its finished
    /// slot is active, otherwise 1 (one mixed bottle is still wanted). A mixed bottle is returned
    /// once the active count exceeds the threshold: with the green slot inactive and
    /// pomesane_zelene active at indices 1 and 2, index 2 is returned.
    /// </summary>
    Transform CheckAlreadyFinished()
    {
        Debug.Log("PROVERA DA LI NAM TREBA POMESANA BOJA I DA LI IMA VISE ISTIH POMESANIH");
        int count = 0;
        int numberForInit = gotova_zelena.activeInHierarchy ? 0 : 1;
        for (int i = 0; i < pomesane_zelene.Length; i++)
        {
            if (pomesane_zelene[i].activeInHierarchy)
            {
                count++;
            }

            if (count > numberForInit)
            {
                return pomesane_zelene[i].transform;
            }
        }


        count = 0;
        numberForInit = gotova_ljubicasta.activeInHierarchy ? 0 : 1;
        for (int i = 0; i < pomesane_ljubicaste.Length; i++)
        {
            if (pomesane_ljubicaste[i].activeInHierarchy)
            {
                count++;
            }

            if (count > numberForInit)
            {
                return pomesane_ljubicaste[i].transform;
            }
        }


        count = 0;
        numberForInit = gotova_narandzasta.activeInHierarchy ? 0 : 1;
        for (int i = 0; i < pomesane_narandzaste.Length; i++)
        {
            if (pomesane_narandzaste[i].activeInHierarchy)
            {
                count++;
            }

            if (count > numberForInit)
            {
                return pomesane_narandzaste[i].transform;
            }
        }

        Debug.Log("PROVERA DA LI NAM BOJA NE TREBA");

        // When two finished mixes are active, the base color they share is no longer needed, and a
        // work bottle holding it is returned.
        if (gotova_zelena.activeInHierarchy && gotova_ljubicasta.activeInHierarchy)
        {
            Debug.Log("PLAVA NE TREBA");
            return CheckSpriteNamesForColor(plava_boja_ime, "aaa");
        }
        else if (gotova_zelena.activeInHierarchy && gotova_narandzasta.activeInHierarchy)
        {
            Debug.Log("ZUTA NE TREBA");
            return CheckSpriteNamesForColor(zuta_boja_ime, "aaa");
        }
        else if (gotova_narandzasta.activeInHierarchy && gotova_ljubicasta.activeInHierarchy)
        {
            Debug.Log("CRVENA NE TREBA");
            return CheckSpriteNamesForColor(crvena_boja_ime, "aaa");
        }

        Debug.Log("da li ima vise istih sa jednom bojom");
        Transform temp = CheckNumberOfOneColorBottle();
        if (temp != null)
        {
            return temp;
        }

        return null;
    }

    /// <summary>
    /// Inactive bottles get distinct names so they never match each other. Returns bottle 1 if it
    /// duplicates bottle 2 or 3, else bottle 2 if bottles 2 and 3 match, else null.
    /// </summary>
    private Transform CheckNumberOfOneColorBottle()
    {
        string sprite_name_1 = sprite_prazna_1.transform.parent.gameObject.activeInHierarchy ? sprite_prazna_1.sprite.name : "1_neaktivna";
        string sprite_name_2 = sprite_prazna_2.transform.parent.gameObject.activeInHierarchy ? sprite_prazna_2.sprite.name : "2_neaktivna";
        string sprite_name_3 = sprite_prazna_3.transform.parent.gameObject.activeInHierarchy ? sprite_prazna_3.sprite.name : "3_neaktivna";

        if (sprite_name_1.Equals(sprite_name_2) || sprite_name_1.Equals(sprite_name_3))
        {
            return sprite_prazna_1.transform.parent;
        }
        else if (sprite_name_2.Equals(sprite_name_3))
        {
            return sprite_prazna_2.transform.parent;
        }

        return null;
    }

    /// <summary>
    /// Reacts only after a kazan hint. It hides the pointer and, 2.5 seconds later, recomputes the
    /// hint for the same target color.
    /// </summary>
    public void KazanUsed()
    {
        if (cekajBrisanjeKazan)
        {
            pointerDrag.gameObject.SetActive(false);
            StartCoroutine(DeleyAftarResetColor());
        }
    }

    IEnumerator DeleyAftarResetColor()
    {
        yield return new WaitForSeconds(2.5f);
        SetPointerPositions(boja_za_spajanje);
    }


}
