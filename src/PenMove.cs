/*
 * Reveals a drawing by raising the alpha of a sprite named WhiteBackground while the pen stays in
 * its trigger. The graphite sound plays from enter until exit or Release. Each stay call adds
 * 0.005 to alpha, and once alpha passes endOnAlphaPercent / 100 the sound stops and onAlphaPercent
 * is raised a single time.
 */
using UnityEngine;
using UnityEngine.Events;

public class PenMove : MonoBehaviour {

    float i=0;
    public UnityEvent onDrag;

    private bool eventTriggered;
    public float endOnAlphaPercent;
    public UnityEvent onAlphaPercent;

    private bool once;
    private void OnTriggerStay(Collider other)
    {
        if (other.name.Equals("WhiteBackground"))
        {
           
                    other.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, i);
                    // i is never reset, so progress carries over between contacts; with
                    // endOnAlphaPercent at 50, the event fires after about 101 stay calls, when i
                    // first exceeds 0.5.
                    i += 0.005f;
                    if (i > endOnAlphaPercent / 100 && !eventTriggered)
                    {
                        eventTriggered = true;
                        SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.GRAPHITE_PEN);
                        once = true;

                        onAlphaPercent.Invoke();

                    }
       }
    }
    

    private void OnTriggerEnter(Collider other)
    {
        if (other.name.Equals("WhiteBackground"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.GRAPHITE_PEN);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.name.Equals("WhiteBackground"))
        {
            SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.GRAPHITE_PEN);
            once = false;
        }
       
    }

    public void Release()
    {
        SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.GRAPHITE_PEN);
        once = false;
    }
}
