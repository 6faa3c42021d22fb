/*
 * Plays a pliers snip on two child blades and, alongside it, swaps a wire to its cut look. Start
 * caches children 0 and 1 and their starting rotations, so PreseciZicu must not run before Start.
 * Each PreseciZicu call stops the previous snip, resets the blades and moves the pliers to the
 * given local position; the wire swap coroutine is not stopped, so an earlier wire still
 * completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KljestaSecenje : MonoBehaviour {
    private Transform deo1;
    private Transform deo2;
    private Vector3 startRot1;
    private Vector3 startRot2;
    private Coroutine coroutine;

    private void Start()
    {
        deo1 = transform.GetChild(0);
        deo2 = transform.GetChild(1);
        startRot1 = deo1.localRotation.eulerAngles;
        startRot2 = deo2.localRotation.eulerAngles;
       
    }

    public void PreseciZicu(Vector3 localPosZaKljesta, GameObject zicaZaSecenje)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        deo1.localRotation = Quaternion.Euler(startRot1);
        deo2.localRotation = Quaternion.Euler(startRot2);
        transform.localPosition = localPosZaKljesta;
        coroutine = StartCoroutine(PreseciZicuAnimacija(zicaZaSecenje));

        StartCoroutine(PromeniSlicicuZaZicu(zicaZaSecenje));
    }

    /// <summary>
    /// After 0.3 s the wire sprite is hidden, its first two children are raised to sorting order 8,
    /// and the wire's Kljesta.CheckZice judges completion.
    /// </summary>
    private IEnumerator PromeniSlicicuZaZicu(GameObject zicaZaSecenje)
    {
        yield return new WaitForSeconds(0.3f);
        zicaZaSecenje.GetComponent<SpriteRenderer>().enabled = false;
        zicaZaSecenje.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 8;
        zicaZaSecenje.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 8;
        zicaZaSecenje.GetComponent<Kljesta>().CheckZice();

    }

    private IEnumerator PreseciZicuAnimacija(GameObject zicaZaSecenje)
    {
        Vector3 rot1 = deo1.localRotation.eulerAngles;
        Vector3 rot2 = deo2.localRotation.eulerAngles;
        deo1.GetComponent<SpriteRenderer>().enabled = true;
        deo2.GetComponent<SpriteRenderer>().enabled = true;

        // Blades close in 15 one-degree steps in opposite z directions, then reopen by the same
        // steps, 0.02 s apart, about 0.6 s in all, ending at the start rotation and hidden.
        for (int i=0;i<15;i++)
        {
            rot1.z--;
            deo1.localRotation = Quaternion.Euler(rot1);
            rot2.z++;
            deo2.localRotation = Quaternion.Euler(rot2);
            yield return new WaitForSeconds(0.02f);
        }
        for (int i = 0; i < 15; i++)
        {
            rot1.z++;
            deo1.localRotation = Quaternion.Euler(rot1);
            rot2.z--;
            deo2.localRotation = Quaternion.Euler(rot2);
            yield return new WaitForSeconds(0.02f);
        }




        deo1.GetComponent<SpriteRenderer>().enabled = false;
        deo2.GetComponent<SpriteRenderer>().enabled = false;

       

    }
}
