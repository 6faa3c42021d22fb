/*
 * Plays each effect in order: the effect is switched off, waits its matching turnOnDeley entry,
 * then switches on. One second later, all effects are switched off. turnOnDeley needs an entry for
 * every effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectActivator : MonoBehaviour
{
    bool once;
    public GameObject[] effects;
    public float[] turnOnDeley;

    public void SetOnce(bool b)
    {
        once = b;
    }

    public void StartEffects()
    {
        if (!once)
        {
            StartCoroutine(Efects());
        }
    }

    IEnumerator Efects()
    {
        // Set before the first wait, so StartEffects does nothing until SetOnce(false) is called.
        once = true;
        for (int i = 0; i < effects.Length; i++)
        {
            effects[i].SetActive(false);
            yield return new WaitForSeconds(turnOnDeley[i]);
            effects[i].SetActive(true);
        }

        yield return new WaitForSeconds(1f);

        foreach (var item in effects)
        {
            item.SetActive(false);
        }
    }
}
