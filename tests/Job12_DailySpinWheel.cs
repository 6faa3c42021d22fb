/*
 * Checks the daily spin wheel and its cooldown Timer. NewTimer builds a Timer with its spin
 * button, notification and countdown label and keeps references in fields for the assertions. The
 * wheel test spins and stops a wheel of eight trigger pins, finds the pin under the stopper,
 * expects the coins Reward lists for it, then rebuilds the Timer to show the stored cooldown still
 * holds. The pause test checks that the stored start time moves once per played second.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job12_DailySpinWheel : World
{
    /// <summary>
    /// Indexed by pin: pin i is the wheel's i-th child, so a stop with pin 4 under the stopper
    /// means a total of 100 + 500 = 600.
    /// </summary>
    static readonly int[] Reward = { 40, 50, 60, 50, 500, 0, 0, 0 };   // polje .. polje (7)
    Timer timer; GameObject spin, moreRewards; Text timeLeft;

    Timer NewTimer()
    {
        var go = Obj("Timer");
        timer = Add<Timer>(go); timer.hoursBetweenSpins = 24;
        timer.spin = spin = Obj("Spin", go.transform); spin.AddComponent<Button>();
        timer.moreRewards = moreRewards = Obj("MoreRewards", go.transform);
        timer.notification = Obj("Notif", go.transform); Add<Image>(timer.notification);
        Add<NotifHelper>(timer.notification).btn = spin.GetComponent<Button>();
        Add<Text>(Obj("Badge", timer.notification.transform));
        timer.timeLeftText = Add<Text>(Obj("TimeLeft", go.transform)); timeLeft = timer.timeLeftText;
        timer.notification.SetActive(true); timer.timeLeftText.gameObject.SetActive(true);
        go.SetActive(true);
        return timer;
    }

    [Fact]
    public void Job12_DailySpinWheel_GrantsTheCoinsOfTheSegmentItStopsOn_AndKeepsTheCooldown()
    {
        // A fixed seed makes any use of Unity's random generator repeat, so the wheel stops at the
        // same place on every run.
        UnityEngine.Random.InitState(7);
        Timer.freeSpinText = "Next spin X*X";
        var ppc = Obj("PPC"); PlayerPrefsController.instance = Add<PlayerPrefsController>(ppc);
        PlayerPrefsController.instance.coins = Add<Text>(Obj("Coins", ppc.transform));
        PlayerPrefsX.SetLong("coins", 100);
        NewTimer();

        // Screen/Panel/SpinButton/{.., .., StopBtn/Inner}, the wheel with eight pins, the stopper on top.
        var panel = Obj("Panel", Obj("Screen", Obj("Canvas").transform).transform);
        var spinBtn = Obj("SpinButton", panel.transform); spinBtn.AddComponent<Button>();
        Obj("a", spinBtn.transform); Obj("b", spinBtn.transform);
        var stopBtn = Obj("StopBtn", spinBtn.transform); stopBtn.AddComponent<Button>();
        var inner = Obj("Inner", stopBtn.transform); inner.AddComponent<Button>();
        Add<onPressButton>(inner).objForActivation = new GameObject[0];
        var wheelGo = Obj("Wheel");
        var wheel = Add<SpinTheWheel>(wheelGo);
        wheel.speed = 400; wheel.delay = 1; wheel.timer = timer; wheel.spinButton = spinBtn; wheel.backBtn = Obj("Back");
        var pins = Enumerable.Range(0, 8).Select(i =>
        {
            // Pin i sits at 45·i degrees on a circle of radius 3, so pin 2 starts at (0, 3, 0),
            // where the stopper is placed.
            var p = Obj(i == 0 ? "polje" : "polje (" + i + ")", wheelGo.transform); p.tag = "pair";
            float a = i * 45f * Mathf.Deg2Rad;
            p.transform.localPosition = new Vector3(3 * Mathf.Cos(a), 3 * Mathf.Sin(a), 0);
            var c = Add<BoxCollider>(p); c.size = Vector3.one * 1.2f; c.isTrigger = true;
            p.SetActive(true); return c;
        }).ToList();
        var stoperGo = Obj("Stoper"); stoperGo.transform.position = new Vector3(0, 3, 0);
        wheel.stop = Add<Stoper>(stoperGo); var stopCol = Add<BoxCollider>(stoperGo); stopCol.size = Vector3.one * 0.3f;
        spinBtn.GetComponent<Button>().onClick.AddPersistentListener(wheel, "StartSpinning");
        stopBtn.GetComponent<Button>().onClick.AddPersistentListener(wheel, "StopSpinning");
        foreach (var t in panel.transform.root.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true);
        stoperGo.SetActive(true); wheelGo.SetActive(true);
        Engine.Frame();
        Assert.True(spin.activeSelf);

        Press(spinBtn);
        Engine.Seconds(1.3f);
        Press(stopBtn);
        // RunUntil must report that the speed reached zero; the extra second passes before the
        // coins are checked.
        Assert.True(Engine.RunUntil(() => wheel.speed <= 0));
        Engine.Seconds(1);

        // Single fails the test unless exactly one pin's bounds meet the stopper's bounds.
        var under = pins.Single(p => p.bounds.Intersects(stopCol.bounds));
        int segment = pins.IndexOf(under);
        Assert.Equal(100 + Reward[segment], PlayerPrefsX.GetLong("coins"));
        Assert.Equal((100 + Reward[segment]).ToString(), PlayerPrefsController.instance.coins.text);
        Assert.False(spin.activeSelf); Assert.True(moreRewards.activeSelf);
        Assert.StartsWith("Next spin 23:59:", timeLeft.text);

        // Next session (a real second later: a full interval left counts as not started): the stored cooldown still holds the wheel back.
        System.Threading.Thread.Sleep(1100);
        // Destroying and rebuilding the Timer acts as a new session: only what the first Timer
        // stored carries over.
        UnityEngine.Object.Destroy(timer.gameObject); Engine.Frame();
        NewTimer(); Engine.Frames(2);
        Assert.False(spin.activeSelf); Assert.True(moreRewards.activeSelf);
        Assert.StartsWith("Next spin 23:59:", timeLeft.text);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Timer_PauseAndResume_CountsThePlayedSecondsOnce()
    {
        Add<CommunicationController>(Obj("Comm"));
        Timer.freeSpinText = "X*X";
        NewTimer(); Engine.Frame();
        timer.StartCounting();
        long start = PlayerPrefsX.GetLong("timeStart");
        Engine.Seconds(10.5f);
        // 10.5 played seconds move timeStart by 10, whole seconds only; the pause and resume leave
        // it there, so no time is counted twice.
        Assert.Equal(start + 10, PlayerPrefsX.GetLong("timeStart"));
        Application.Pause(true); Application.Pause(false); Engine.Frame();
        Assert.Equal(start + 10, PlayerPrefsX.GetLong("timeStart"));
        Assert.StartsWith("23:59:5", timeLeft.text);
    }
}
