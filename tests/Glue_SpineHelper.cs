// Glue used by the level puzzles: SpineHelper starts a Spine animation from a frame, switches it and fades it out.
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class Glue_SpineHelper : World
{
    [Fact]
    public void SpineHelper_PlaysFromFrame_SwitchesAndFadesOut()
    {
        var go = Obj("Girl");
        var sa = Add<SkeletonAnimation>(go);
        // Sets the serialized animation field directly, as the inspector would, so SpineHelper
        // finds 'idle' when it enables.
        typeof(SkeletonAnimation).GetField("_animationName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sa, "idle");
        var sh = Add<SpineHelper>(go);
        sh.playOnEnable = true; sh.loop = true; sh.fromFrame = 45;
        sh.fadeOutOnEnable = true; sh.fadeOutDelay = 1; sh.fadeOutSpeed = 0.05f;
        go.SetActive(true);
        var track = sa.AnimationState.GetCurrent(0);
        Assert.Equal("idle", sa.AnimationName);
        Assert.True(track.Loop);
        Assert.InRange(track.TrackTime, 1.5f, 1.6f);          // frame 45 at 30 frames a second
        Engine.Frame();
        // After one frame the asset's default mix is zero, so later animation switches cut without
        // blending.
        Assert.Equal(0f, sa.skeletonDataAsset.defaultMix);

        sh.SetSkin("winter");
        sh.SetAnimationState("wave");
        Assert.Equal("winter", sa.Skeleton.Skin.Name);
        Assert.Equal("wave", sa.AnimationName);

        // Past the one-second fadeOutDelay the skeleton's alpha has begun to drop while the object
        // is still on; a second later the fade is over and the object is switched off.
        Engine.Seconds(1.1f);
        Assert.True(go.activeSelf);
        Assert.True(sa.skeleton.A < 1);
        Engine.Seconds(1);
        Assert.False(go.activeSelf);
        Assert.Empty(Debug.errors);
    }
}
