/*
 * Runs the transition screen between levels. Enabling it blocks the back key, shows a dimmed
 * overlay, unloads unused assets and then has LevelController remove the current level. EndLoading
 * starts ShowNextLvl. That coroutine creates the next level, plays the parent's NextLevel
 * animation, fires onFadeOut and fades the overlay. It then deactivates this object and restores
 * the back key and zoom. Zoom is forced off every frame while the object is active.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;



public class LoadNextLevel : MonoBehaviour
{
    private LoadNextLevel instance;

    public float toInterstitialDeley;
    public float changeLvlAfter, fadeOutAfter;

    public UnityEvent onFadeOut;


    public LoadNextLevel()
    {
        instance = this;
    }

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {

        
        BackButton.listenEscape = false;
        Color s = transform.GetChild(0).GetComponent<Image>().color;
        // 0.784 is the opacity that ShowNextLvl later fades from.
        s.a = 0.784f;
        transform.GetChild(0).GetComponent<Image>().color = s;
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
        StartCoroutine(ObrisiResurse());

    }
    IEnumerator ObrisiResurse()
    {
        AsyncOperation async = Resources.UnloadUnusedAssets();

        // Polls each frame until the unload completes, then calls ToInterstitial after
        // toInterstitialDeley seconds.
        while (!async.isDone)
        {
            yield return null;
        }

        Invoke("ToInterstitial", toInterstitialDeley);
    }
    void ToInterstitial()
    {
        LevelController.instance.DestroyCurrentNextDeactiveLvl();

    }

    public void EndLoading()
    {
        Debug.Log("_______ EndLoading");



        // Zoom is switched off for the hint object named 99(Clone) here and before the first wait;
        // after the next level is created, 0(Clone) gets the same treatment.
        if (HintWithAssets.instance != null && HintWithAssets.instance.gameObject.name == "99(Clone)")
        {
            TouchController.instance.SetZoomEnabled(false);
        }



        StartCoroutine(ShowNextLvl());
    }
    IEnumerator ShowNextLvl()
    {

        Debug.Log("_______ ShowNextLvl");


        if (HintWithAssets.instance != null && HintWithAssets.instance.gameObject.name == "99(Clone)")
        {
            TouchController.instance.SetZoomEnabled(false);
        }
        yield return new WaitForSeconds(changeLvlAfter);
        LevelController.instance.InstantiateNextLvl();

        if (HintWithAssets.instance != null && HintWithAssets.instance.gameObject.name == "0(Clone)")
        {
            TouchController.instance.SetZoomEnabled(false);
        }
        yield return new WaitForSeconds(fadeOutAfter);

        gameObject.transform.parent.GetComponent<Animator>().Play("NextLevel");
        transform.GetChild(1).gameObject.SetActive(false);
        onFadeOut.Invoke();

        if (HintWithAssets.instance != null && HintWithAssets.instance.gameObject.name == "0(Clone)")
        {
            TouchController.instance.SetZoomEnabled(false);
            // For 0(Clone), the parent also plays exit, starting at 37% of its length.
            transform.parent.GetComponent<Animator>().Play("exit", -1, 0.37f);
        }

        float time = 0;
        Color s = transform.GetChild(0).GetComponent<Image>().color;
        // Linear fade with alpha = 0.784 - 1.568 * time, so alpha is 0.392 at 0.25 s. In 0.02 s
        // steps the last value set is at 0.48 s, about 0.031, and the object is then deactivated.
        while (time < 0.5f)
        {
            s.a = -1.568f * time + 0.784f;

            transform.GetChild(0).GetComponent<Image>().color = s;
            time += 0.02f;
            yield return new WaitForSeconds(0.02f);
        }

        BackButton.listenEscape = true;
        gameObject.SetActive(false);
        TouchController.zoomEnabled = true;
    }

    private void Update()
    {
        // Overrides any other writer each frame while active; ShowNextLvl sets it true once the
        // transition ends.
        TouchController.zoomEnabled = false;
    }

    void onDisable()
    {
        TouchController.zoomEnabled = true;
    }
}
