/*
 * Finishes the level once every row below reports correct and no row changes during the first
 * second of waiting.
 */
using System.Collections;
using UnityEngine;

public class FieldCheck : MonoBehaviour
{
    public static FieldCheck instance;
    private int changed;

    // Start is called before the first frame update
    void Start()
    {
        changed = 0;
        instance = this;
    }

    public void CheckFields()
    {
        // Generation number: a coroutine started with 5 gives up if another rotation makes it 6
        // before its first second ends.
        changed++;
        // Only active children are found; with none, the loop passes and the level finishes.
        LineCorrect[] fields = GetComponentsInChildren<LineCorrect>();
        foreach (LineCorrect l in fields)
        {
            if (l.correct == false)
            {
                return;
            }
        }

        StartCoroutine(Finish(changed));
        return;
    }

    private IEnumerator Finish(int change)
    {
        yield return new WaitForSeconds(1f);
        if (change == changed)
        {
            yield return new WaitForSeconds(1f);
            transform.parent.parent.GetComponent<Level>().FinishLevel();
            gameObject.SetActive(false);
        }


    }


}
