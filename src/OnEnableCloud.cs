/*
 * Shows and hides a hint overlay by stepping alpha each frame. The Call* methods activate the
 * object and set flags. Update's FadeIn then raises the background toward 0.7 and the children
 * toward 1, and FadeBack lowers them until the overlay deactivates itself. CallFadeIn also
 * schedules EnabledCanEnd, after which a mouse press fires onEnd and starts the fade out. The once
 * and second flags make the non-Repeat entry points act only on their first call, while the Repeat
 * variants ignore those guards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class OnEnableCloud : MonoBehaviour
{
    public UnityEvent onEnd;
    public float fadeSpeed;
    public GameObject objectForFade;
    private Image[] sprites;
    public Image background;
    private int step = 55;
    public Text tapToContinueField;
    private Text[] txt;
    public bool fading;
    bool back;
    bool fadeIn; bool fadeOut; bool notDone;
    bool canEnd;
    bool playSoundOnAwake;
    bool once;
    bool second;

    void Awake()
    {
        txt = objectForFade.transform.GetComponentsInChildren<Text>();
        // Only an object named TurnOnSound stays silent when enabled; every other instance plays
        // the hint sound in OnEnable.
        playSoundOnAwake = !gameObject.name.Equals("TurnOnSound");
    }
    void Start()
    {
        // The images are collected once here, so ones added under objectForFade later are not
        // faded. Images and texts all start fully transparent, so the first fade in starts from
        // zero.
        sprites = objectForFade.transform.GetComponentsInChildren<Image>();
        txt = objectForFade.transform.GetComponentsInChildren<Text>();
        foreach (Image k in sprites)
        {
            var temp = k.color;
            temp.a = 0;
            k.color = temp;
        }
        foreach (Text k in txt)
        {
            Color temp = k.color;
            temp.a = 0;
            k.color = temp;
        }

    }
    void OnEnable()
    {
        if (playSoundOnAwake)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HINT_EFFECT);
        }
        if (tapToContinueField != null)
            tapToContinueField.enabled = false;
    }
    void EnabledCanEnd()
    {
        if (tapToContinueField != null)
            tapToContinueField.enabled = true;
        canEnd = true;
    }
    void Update()
    {
       
        // GetMouseButton is true while the button is held, so clearing canEnd here keeps onEnd
        // from firing again on following frames.
        if (Input.GetMouseButton(0) && canEnd)
        {
            Debug.Log("TEST");
            onEnd.Invoke();
            fadeOut = true;
            canEnd = false;
        }
        FadeIn();
        FadeBack();
    }
    public void CloudDestroy()
    {
        HintWithAssets.instance.SetHintBtnInteractive(false);
        Destroy(gameObject);
    }
    public void FadeOutHintEnd()
    {
        // once blocks every later call, even after the overlay is shown again.
        if (!once && gameObject.activeSelf)
        {
            fadeOut = true;
            onEnd.Invoke();
            canEnd = false;
            fadeIn = false;
            back = false;
            once = true;
        }
    }
    public void FadeOutHintEndRepeat()
    {
        if (gameObject.activeSelf)
        {
            fadeOut = true;
            onEnd.Invoke();
            canEnd = false;
            fadeIn = false;
            back = false;
            once = true;
        }
    }
    public void CallFadeIn(float Delay)
    {
        // Cancels any pending Invoke on this component, including a queued EnabledCanEnd or
        // CallFadeInNoEndDelay, so only the newest delay counts.
        CancelInvoke();
        Debug.Log("<color=red>CallFadeIn</color>");
        Invoke("EnabledCanEnd", Delay);
        fadeOut = false;
        fading = true;
        gameObject.SetActive(true);
        back = true;
        fadeIn = true;
    }
    public void CallFadeInNoEnd()
    {
        // After step 3 is done this entry point does nothing, except on level id 113.
        if (HintWithAssets.instance.stepsDone[3] && Level.instance.id != 113)
        {
            return;
        }

        if (!second)
        {
            fading = true;
            gameObject.SetActive(true);
            back = true;
            fadeIn = true;
            second = true;
        }
    }
    public void CallFadeInNoEndRepeat()
    {
        fading = true;
        gameObject.SetActive(true);
        back = true;
        fadeIn = true;
        second = true;
    }
    public void CallFadeInNormal()
    {
        if (!second)
        {
            fading = true;
            gameObject.SetActive(true);
            back = true;
            fadeIn = true;
            second = true;
        }
    }
    public void CallFadeInNoEndDelay()
    {
        // Deferred by 0.7 seconds; a CallFadeIn in between cancels it.
        Invoke("CallFadeInNoEnd", 0.7f);
    }
    public void ZoomFadeOut()
    {
        // Unlike the FadeOutHintEnd methods, this starts the fade out without invoking onEnd.
        fadeOut = true;
        canEnd = false;
    }
    void FadeIn()
    {
        if (back)
        {
            var temp = background.color;
            temp.a += fadeSpeed;
            background.color = temp;
            // The background stops at 0.7 alpha; with fadeSpeed 0.05 that takes about 14 frames.
            if (temp.a >= 0.7f)
            {
                back = false;
            }
        }
        if (fadeIn)
        {
            foreach (Image k in sprites)
            {
                if (k != background)
                {
                    Color temp = k.color;
                    temp.a += fadeSpeed;
                    k.color = temp;
                    // Fading in ends as soon as any one element reaches full alpha; they all rise
                    // by the same step each frame.
                    if (temp.a >= 1)
                    {
                        fadeIn = false;
                    }
                }
            }
            foreach (Text k in txt)
            {
                Color temp = k.color;
                temp.a += fadeSpeed;
                k.color = temp;
                if (temp.a >= 1)
                {
                    fadeIn = false;
                }
            }
        }
    }
    public void AddText(Text asd)
    {
        // Replaces the first collected text, so txt must be non-empty, which needs at least one
        // Text under objectForFade.
        txt[0] = asd;
    }
    void FadeBack()
    {
        if (fadeOut)
        {

            SpriteRenderer[] spriteRenderers = objectForFade.transform.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer k in spriteRenderers)
            {
                if (k != background)
                {
                    Debug.Log("fade out sprite");
                    if (k.GetComponent<Animator>())
                        k.GetComponent<Animator>().enabled = false;
                    Color temp = k.color;
                    temp.a -= fadeSpeed;
                    k.color = temp;
                    // The first element to reach zero deactivates the object, which stops Update
                    // and so the fade.
                    if (temp.a <= 0)
                    {
                        fadeOut = false;
                        fading = false;
                        gameObject.SetActive(false);
                    }
                }
            }
            foreach (Image k in sprites)
            {
                if (k != background)
                {
                    Color temp = k.color;
                    temp.a -= fadeSpeed;
                    k.color = temp;
                    if (temp.a <= 0)
                    {
                        fadeOut = false;
                        fading = false;
                        gameObject.SetActive(false);
                    }
                }
            }
            foreach (Text k in txt)
            {
                Color temp = k.color;
                temp.a -= fadeSpeed;
                k.color = temp;
                if (temp.a <= 0)
                {
                    fadeOut = false;
                    fading = false;
                    gameObject.SetActive(false);
                }
            }
            // The background is lowered by the same step. After a full fade in it starts from 0.7,
            // so it reaches zero before the children that end the fade.
            var tempas = background.color;
            tempas.a -= fadeSpeed;
            background.color = tempas;
        }
    }
}
