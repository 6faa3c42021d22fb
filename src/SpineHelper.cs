/*
 * Wraps a Spine SkeletonAnimation on the same object with helpers for starting from a frame, time
 * scale, skins, mask interaction and a per-frame alpha fade. OnEnable fetches the component and,
 * depending on playOnEnable and fadeOutOnEnable, restarts the animation and schedules a fade.
 * FadeOut only sets a flag, and Update then lowers the skeleton alpha each frame until it reaches
 * zero. Several helpers run through Invoke by method name, and the CancelInvoke calls in
 * PlaySpineAnimation and PlayFromStart drop every pending invoke on this component.
 */
using UnityEngine;
using Spine.Unity;

public class SpineHelper : MonoBehaviour
{
    private SkeletonAnimation skeletonAnimation;
    public bool loop;

    public bool playOnEnable;

    public bool fadeOutOnEnable;
    public float fadeOutDelay;
    public float fromFrame;
    private bool fadeOut = false;
    public bool dontDiactivateOnFadeOut = false;
    public float fadeOutSpeed = 0.02f;

    private bool canPlay = false;
    private void OnEnable()
    {
        fadeOut = false;
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        PlaySpineAnimation();
        // Updating and late-updating by hand applies the new pose on the enabling frame instead of
        // waiting for the next frame.
        skeletonAnimation.Update(Time.deltaTime);
        skeletonAnimation.LateUpdate();
    }

    public void SetTimeScale(float x)
    {
        skeletonAnimation.timeScale = x;
    }

    public void SetTimeScaleDelayZero(float delay)
    {
        // Freezes the animation after the delay by setting its time scale to zero.
        Invoke("SetTimeScaleZero", delay);
    }

    private void SetTimeScaleZero()
    {
        skeletonAnimation.timeScale = 0.0f;
    }
    void Start()
    {
        // Sets the data asset's default mix to zero, so animation changes switch without a
        // crossfade.
        skeletonAnimation.skeletonDataAsset.defaultMix = 0;
    }

    public void PlaySpineAnimation()
    {
        if (playOnEnable)
        {
            if (skeletonAnimation != null)
            {
                StartFromFrame(fromFrame);
                skeletonAnimation.timeScale = 1;
            }
        }
        if (fadeOutOnEnable)
        {
            CancelInvoke();
            Invoke("FadeOut", fadeOutDelay);
        }
    }

    public void StartFromFrame(float frame)
    {
        Spine.Skeleton s = skeletonAnimation.skeleton;
        if (s != null)
        {
            float f = s.A;
            f = 1;
            s.A = f;

            // TrackTime is in seconds and frames are counted at 30 per second, so frame 45 starts
            // at 1.5 s.
            skeletonAnimation.AnimationState.SetAnimation(0, skeletonAnimation.AnimationState.ToString(), loop).TrackTime = frame / 30;
        }
    }
    public void PlayFromStart(float timeScale)
    {
        if (skeletonAnimation != null)
        {
            skeletonAnimation.Initialize(false);
            skeletonAnimation.timeScale = timeScale;
        }
        if (fadeOutOnEnable)
        {
            // This cancels every pending invoke on this component, not only an earlier FadeOut.
            CancelInvoke();
            Invoke("FadeOut", fadeOutDelay);
        }
    }

    public void FadeOut()
    {

        if (skeletonAnimation != null)
        {
            Spine.Skeleton s = skeletonAnimation.skeleton;
            float f = s.A;
            f = 1;

            s.A = f;
            fadeOut = true;
        }
    }

    public void FadeOutDelay(float delay)
    {
        Invoke("FadeOut", delay);
    }

    public void SetAnimationState(string s)
    {
        skeletonAnimation.AnimationState.SetAnimation(0, s, loop);
        Invoke("IdleLoop", 1.0f);
    }

    private void IdleLoop()
    {
        // Reschedules itself every second until a CancelInvoke call stops it.
        Invoke("IdleLoop", 1.0f);
    }

    public void PlayAnimationEvery(float seconds)
    {
        // Restarts from frame 0 at most once per window. With seconds set to 2, calls at 0 s, 1 s
        // and 2.5 s play at 0 s and at 2.5 s.
        if (!canPlay)
        {
            StartFromFrame(0);
            canPlay = true;
            Invoke("ReturnBool", seconds);
        }
    }

    private void ReturnBool()
    {
        canPlay = false;
    }


    // Update is called once per frame
    void Update()
    {
        // Alpha drops by fadeOutSpeed per frame, not per second. Starting from 1 at the default
        // 0.02, it reaches 0 after about 50 frames, and then the object is deactivated unless
        // dontDiactivateOnFadeOut is set.
        if (fadeOut)
        {
            Spine.Skeleton s = skeletonAnimation.skeleton;
            float f = s.A;
            f -= fadeOutSpeed;

            s.A = f;
            if (f <= 0)
            {
                fadeOut = false;
                if (!dontDiactivateOnFadeOut)
                {
                    gameObject.SetActive(false);
                }
            }

        }
    }

    public void SetSkin(string s)
    {
        // Resetting the slots to the setup pose and reapplying the animation state shows the new
        // skin's attachments right away.
        GetComponent<SkeletonAnimation>().Skeleton.SetSkin(s);
        GetComponent<SkeletonAnimation>().Skeleton.SetSlotsToSetupPose();
        GetComponent<SkeletonAnimation>().AnimationState.Apply(GetComponent<SkeletonAnimation>().skeleton);
    }

    public void SetMaskVisibleOutsideMask()
    {
        Material[] temp = GetComponent<MeshRenderer>().materials;
        GetComponent<SkeletonAnimation>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
        GetComponent<MeshRenderer>().materials = temp;

        Debug.Log("Outside");
    }

    public void SetMaskVisibleInsideMask()
    {
        Material[] temp = GetComponent<MeshRenderer>().materials;
        GetComponent<SkeletonAnimation>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
        GetComponent<MeshRenderer>().materials = temp;
    }

    public void SetMaskNone()
    {
        GetComponent<SkeletonAnimation>().maskInteraction = SpriteMaskInteraction.None;
        Debug.Log("None");
    }

    public void SetLoopBool(bool b)
    {
        loop = b;
    }
}
