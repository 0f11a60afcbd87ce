/*
 * Drives the plug-in through the stub engine and checks what it does by the native calls left in
 * AndroidJavaObject.Calls and by the text it logs. The static constructor captures the start-up
 * calls once. xUnit runs the instance constructor before each test: it resets the shared static
 * state, lets leftovers run out, clears the call list, and then sends console output to a log kept
 * for that test. Time moves only through UnityHost.Step, so delays and the pause timer are checked
 * against exact clock amounts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The plug-in and Unity keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Matches the stub's AdHelper class name plus a dot, so each expected call reads as Ad +
    /// method + "()".
    /// </summary>
    private const string Ad = "com.AdHelperProxy.UparpuADHelperProxy.";
    private static readonly List<string> StartCalls;
    private readonly StringWriter log = new StringWriter();
    /// <summary>
    /// The stub's static list is shared by every test, which is why each test's constructor clears
    /// it.
    /// </summary>
    private List<string> Calls { get { return AndroidJavaObject.Calls; } }

    static JobTests()
    {
        // C# runs this once, before the first test instance exists, so the start-up calls made
        // when Instance is first read can be copied before any constructor clears the list.
        Adunion4Unity ads = Adunion4Unity.Instance;
        StartCalls = new List<string>(AndroidJavaObject.Calls);
    }

    public JobTests()
    {
        TutorialManager.setIsInTut(false);
        Input.touchCount = 0;
        AdVedioCallBack.Instance.stopPauseTimer();
        AdVedioCallBack.Instance.SetCallback(null);
        AdPayCallback.Instance.SetCallback(null);
        UparpuAndroidBridge.getInstance.showRewardedVideo(); // plays a video left loaded, if any
        UnityHost.Step(1); // lets delayed ads still pending run out
        // The list is cleared and the console is redirected only after the resets, so neither the
        // calls nor the log lines from the resets reach a test's assertions.
        Calls.Clear();
        Console.SetOut(log);
    }

    [Fact]
    public void StartUpRegistersTheCallbackObjectsWithTheNativeSide()
    {
        // Activity prints as "android.app.Activity" because the stub's ToString returns its class
        // name. The stub keeps the second setHandleName argument, "AdVedioCallBack", as the target
        // for handleResult.
        Assert.Equal(new[] {
            "com.unity3d.player.UnityPlayer.currentActivity()",
            "com.sdkcall.UnityCall.init(android.app.Activity)",
            "com.payfunc.paysdk.PayCall.onCreate(android.app.Activity)",
            "android.app.Activity.getWindow()",
            "com.sdkcall.UnityCall.setHandleName(android.app.Activity, AdVedioCallBack)",
            "com.payfunc.paysdk.PayCall.setHandleName(PayCallback)" }, StartCalls);
        // UnityHost.SendMessage finds receivers by object name, so these names must match the
        // strings given to setHandleName.
        Assert.Equal("AdVedioCallBack", AdVedioCallBack.Instance.gameObject.name);
        Assert.Equal("PayCallback", AdPayCallback.Instance.gameObject.name);
    }

    [Fact]
    public void FullScreenAdIsRequestedAfterItsDelay()
    {
        Adunion4Unity.Instance.ShowFullScreenAd("3");
        UnityHost.Step(0.1f);
        Assert.Empty(Calls);
        // Nothing is called after 0.1 s, but a call appears by 0.25 s. The wait therefore lies
        // between these two amounts of clock time.
        UnityHost.Step(0.15f);
        Assert.Equal(new[] { Ad + "requestInterAd()" }, Calls);

        AdVedioCallBack.Instance.showDelayOver();
        UnityHost.Step(0.25f);
        Assert.Equal(2, Calls.Count);
        Assert.Contains("+++ ShowFullScreenAd: 12", log.ToString());
    }

    [Fact]
    public void RewardedVideoLoadsWhenNoneIsReadyThenShowsAndRewards()
    {
        int rewards = 0;
        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        Adunion4Unity.Instance.ShowVideoAd("1");
        // The stub reports the video as not ready, so a load is requested and requestVideoAd marks
        // it ready. No reward is given yet.
        Assert.Equal(new[] { Ad + "isVideoAdReady()", Ad + "requestVideoAd()", Ad + "requestInterAd()", Ad + "requestInterAd()" }, Calls);
        Assert.Equal(0, rewards);

        Calls.Clear();
        Adunion4Unity.Instance.ShowVideoAd("1");
        // This time the stub finds the video ready, clears the flag and sends handleResult "1",
        // which is expected to run the callback once.
        Assert.Equal(new[] { Ad + "isVideoAdReady()", Ad + "showVideoAd()" }, Calls);
        Assert.Equal(1, rewards);
    }

    [Fact]
    public void VideoResultRunsTheCallbackOnlyOnOneAndOnlyOnce()
    {
        int rewards = 0;
        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        UnityHost.SendMessage("AdVedioCallBack", "handleResult", "0");
        Assert.Equal(0, rewards);
        UnityHost.SendMessage("AdVedioCallBack", "handleResult", "1");
        // A repeated "1" must not run the callback a second time.
        UnityHost.SendMessage("AdVedioCallBack", "handleResult", "1");
        Assert.Equal(1, rewards);
    }

    [Fact]
    public void PauseAdShowsOnceAfterFiveIdleSeconds()
    {
        AdVedioCallBack.Instance.stratPauseTimer();
        UnityHost.Step(4.9f);
        Assert.Empty(Calls);
        // After 5.1 idle seconds exactly one interstitial is requested. The further 6 seconds add
        // none, so there is one ad per timer start.
        UnityHost.Step(0.2f);
        UnityHost.Step(6);
        Assert.Equal(new[] { Ad + "requestInterAd()" }, Calls);
        Assert.Contains("+++ ShowFullScreenAd: 11", log.ToString());
    }

    [Fact]
    public void PauseAdWaitsAgainAfterATouchAndNotAtAllWhenStopped()
    {
        AdVedioCallBack.Instance.stratPauseTimer();
        UnityHost.Step(3);
        Input.touchCount = 1;
        UnityHost.Step(1);
        Input.touchCount = 0;
        UnityHost.Step(2);
        Assert.Empty(Calls);
        // A frame with a touch restarts the idle count. The 2 + 3.1 = 5.1 touch-free seconds that
        // follow bring the first call, while the 6 seconds counted from the start did not.
        UnityHost.Step(3.1f);
        Assert.Single(Calls);

        AdVedioCallBack.Instance.stratPauseTimer();
        AdVedioCallBack.Instance.stopPauseTimer();
        // A timer that is started and then stopped requests nothing.
        UnityHost.Step(6);
        Assert.Single(Calls);
    }

    [Fact]
    public void VideoIconShowsAVideoAndHides()
    {
        Adunion4Unity.Instance.ShowVideoIcon();
        Assert.Equal(Ad + "isVideoAdReady()", Calls[0]);
        Calls.Clear();
        Adunion4Unity.Instance.HiddenVideoIcon();
        Assert.Equal(new[] { "com.sdkcall.UnityCall.hiddenVideoIcon()" }, Calls);
    }

    [Fact]
    public void NoAdOrVideoIconDuringTheTutorial()
    {
        TutorialManager.setIsInTut(true);
        Adunion4Unity.Instance.ShowFullScreenAd("3");
        Adunion4Unity.Instance.ShowVideoIcon();
        // The step outlasts the full-screen delay, so no call can be blamed on the clock.
        UnityHost.Step(1);
        Assert.Empty(Calls);
    }

    [Fact]
    public void ExtraVideoRewardShowsTheDialogAndAddsCoins()
    {
        int coins = GameDataManager.Instance.CoinNum;
        AdVedioCallBack.Instance.extraVideoCallback();
        Assert.Equal(coins + 1000, GameDataManager.Instance.CoinNum);
        // Reward.ShowReward logs the icon, then a space, then the text, so this checks the icon
        // and the start of the text.
        Assert.Contains("+++Reward ShowReward: luoshi +1000", log.ToString());
    }

    [Fact]
    public void PurchaseResultHandsOnThePayStringOnce()
    {
        List<string> paid = new List<string>();
        AdPayCallback.Instance.SetCallback(paid.Add);
        UnityHost.SendMessage("PayCallback", "handleResult", "1,7,gems");
        // Only the third comma-separated field is passed on. The repeated message is expected to
        // be ignored.
        UnityHost.SendMessage("PayCallback", "handleResult", "1,7,gems");
        Assert.Equal(new[] { "gems" }, paid);
    }

    [Fact]
    public void PurchaseResultWithAnotherStatusDoesNothing()
    {
        List<string> paid = new List<string>();
        AdPayCallback.Instance.SetCallback(paid.Add);
        UnityHost.SendMessage("PayCallback", "handleResult", "0,7,gems");
        Assert.Empty(paid);
    }

    [Fact]
    public void ExitGameReachesTheNativeSide()
    {
        Adunion4Unity.Instance.ExitGame();
        Assert.Equal(new[] { Ad + "exitGame()" }, Calls);
    }

    [Fact]
    public void MessagesAreLogged()
    {
        Adunion4Unity.Instance.ShowVideoRewardDlg(100, 5);
        Adunion4Unity.Instance.ShowVideoRewardDlg(100);
        Adunion4Unity.Instance.Toast("toast");
        Adunion4Unity.Instance.ShowToast("show");
        string text = log.ToString();
        // With both values given, the log shows each one doubled: 100 becomes 200 and 5 becomes
        // 10.
        Assert.Contains("Gold: 200, Cash: 10", text);
        // The newline right after the gold value proves that the one-argument form logs no Cash
        // part.
        Assert.Contains("Gold: 100" + Environment.NewLine, text);
        Assert.Contains("toast", text);
        Assert.Contains("show", text);
    }

    [Fact]
    public void FakeServerTimeIsSecondsSince1970ByTheLocalClock()
    {
        // The expected value is taken from the local clock, not UTC, and the two-second range
        // covers the time between the two readings.
        long expected = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
        Assert.InRange(Adunion4Unity.Instance.getFakeServerTime(), expected - 2, expected + 2);
    }

    [Fact]
    public void BridgeCallsReachTheNativeHelper()
    {
        UparpuAndroidBridge bridge = UparpuAndroidBridge.getInstance;
        bridge.requestVideoAd();
        bridge.showToastMsg();
        Assert.True(bridge.isInterstitialReady());
        bridge.showInterstitial();
        bridge.showRewardedVideo();
        bridge.exitGame();
        // isInterstitialReady is recorded as requestInterAd. Because requestVideoAd made a video
        // ready, showVideoAd also sends a result, which goes to the null callback the constructor
        // set.
        Assert.Equal(new[] { Ad + "requestVideoAd()", Ad + "showToastMsg()", Ad + "requestInterAd()", Ad + "showVideoAd()", Ad + "exitGame()" }, Calls);
    }
}
