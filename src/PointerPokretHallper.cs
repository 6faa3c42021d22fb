/*
 * Steps a PointerAnim component around a list of transforms, one hop per call, and enables the
 * colliders at both ends of each hop. The index current persists between calls and wraps to 0. The
 * Boja methods pass an index on to the BocaController of the PointerAnim's
 * destinationPositionTransform.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointerPokretHallper : MonoBehaviour {
    public List<Transform> instanciraniObjekti = new List<Transform>();
    /// <summary>
    /// Index of the transform used as the start of the next hop.
    /// </summary>
    int current;
    /// <summary>
    /// Example with three transforms and current at 2: item 2 becomes the start, current wraps from
    /// 3 to 0, and item 0 becomes the destination. An empty list throws on the first index.
    /// </summary>
    public void PointerToNext() {
        GetComponent<PointerAnim>().SetStartTransform(instanciraniObjekti[current]);
        instanciraniObjekti[current].GetComponent<Collider>().enabled = true;
        current++;
        if (current == instanciraniObjekti.Count)
            current = 0;
        GetComponent<PointerAnim>().SetDestinationTransform(instanciraniObjekti[current]);
        instanciraniObjekti[current].GetComponent<Collider>().enabled = true;
    }
    public void ActivateListeneronNextBoja(int index) {
        GetComponent<PointerAnim>().destinationPositionTransform.GetComponent<BocaController>().ActivateListeneronNextBoja(index);
    }
    public void DeactivateListenerOnNextBoja(int index) {
        GetComponent<PointerAnim>().destinationPositionTransform.GetComponent<BocaController>().DeactivateListeneronNextBoja(index);
    }
    public void DelayPointToNext(float delay) {
        // Invoke reaches the private method delay by name after the given number of seconds; it
        // repeats the PointerToNext steps.
        Invoke("delay", delay);
    }

    void delay() {
        GetComponent<PointerAnim>().SetStartTransform(instanciraniObjekti[current]);
        instanciraniObjekti[current].GetComponent<Collider>().enabled = true;
        current++;
        if (current == instanciraniObjekti.Count)
            current = 0;
        GetComponent<PointerAnim>().SetDestinationTransform(instanciraniObjekti[current]);
        instanciraniObjekti[current].GetComponent<Collider>().enabled = true;
    }
}
