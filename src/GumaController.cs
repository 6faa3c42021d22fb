/*
 * Plays the "tocak" animation and fires onTilt once the device tilts left past −0.8 on x, at most
 * once per object. The K key does the same without the once check. GumaFall shows gumaPod and
 * fades this sprite.
 */
using UnityEngine;
using UnityEngine.Events;

public class GumaController : MonoBehaviour
{
    bool once;
    public UnityEvent onTilt;
    public GameObject gumaPod;
    private void Update()
    {
        if (Input.acceleration.x < -.8f && !once)
        {
            Debug.Log("Play animation");
            GetComponent<Animator>().Play("tocak");
            onTilt.Invoke();
            once = true;
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            Debug.Log("Play animation");
            GetComponent<Animator>().Play("tocak");
            onTilt.Invoke();
            once = true;
        }
    }

    public void GumaFall()
    {
        gumaPod.SetActive(true);
        GetComponent<FadeInSprite>().FadeOut();
    }
}
