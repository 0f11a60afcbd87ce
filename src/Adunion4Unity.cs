/*
 * Lazily created singleton that links the game to Java classes for ads and payment. On first
 * access it loads the Java classes, gets the current activity from UnityPlayer and initialises
 * both Java sides with it. It also creates the two callback GameObjects and passes their names to
 * the Java side so results can come back. Ad requests go to UparpuAndroidBridge, and full-screen
 * ads can go through AdVedioCallBack's delay coroutines first. The banner, pay, toast, more-games
 * and mask methods only log, return or do nothing.
 */
using System;
using UnityEngine;

public class Adunion4Unity
{
    private static Adunion4Unity mInstance;
    private readonly string AndroidAdClassName = "com.sdkcall.UnityCall";
    private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
    private AndroidJavaClass mAndroidAdClass;
    private readonly string AndroidPayClassName = "com.payfunc.paysdk.PayCall";
    private AndroidJavaClass mAndroidPayClass;
    private AndroidJavaObject mAndroidGameObj;
    private AndroidJavaObject mActivity;
    private AndroidJavaObject mWindow;
    private bool isShowMask;
    private bool isShowVideoIcon;

    public static Adunion4Unity Instance
    {
        get
        {
            // mInstance is never reset here, so Init and its side effects run only on the first
            // access: the Java init calls and the two new GameObjects.
            if (mInstance == null)
            {
                mInstance = new Adunion4Unity();
                mInstance.Init();
            }
            return mInstance;
        }
    }

    private void Init()
    {
        if (mAndroidAdClass == null)
            mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
        if (mAndroidPayClass == null)
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);

        if (mActivity == null)
        { 
            // The using block disposes only the UnityPlayer class handle. The activity object it
            // returns stays held in mActivity.
            using (AndroidJavaClass jc = new AndroidJavaClass(UnityPlayerName))
                mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        if (mAndroidAdClass != null && mActivity != null) 
            mAndroidAdClass.CallStatic("init", mActivity);
        if (mAndroidPayClass != null && mActivity != null)
            mAndroidPayClass.CallStatic("onCreate", mActivity);
        if (mWindow == null && mActivity != null) 
            mWindow = mActivity.Call<AndroidJavaObject>("getWindow");
        // Adding AdVedioCallBack runs its Awake, which sets AdVedioCallBack.Instance.
        // ShowFullScreenAd and the pause-timer ads depend on that instance.
        GameObject vedioCallGameObj = new GameObject();
        vedioCallGameObj.name = "AdVedioCallBack";
        SetHandleName(vedioCallGameObj.name);
        vedioCallGameObj.AddComponent<AdVedioCallBack>();
        GameObject payCallbackGameObj = new GameObject();
        payCallbackGameObj.name = "PayCallback";
        if (mAndroidPayClass != null) 
            mAndroidPayClass.CallStatic("setHandleName", payCallbackGameObj.name);
        payCallbackGameObj.AddComponent<AdPayCallback>();
    }

    private void SetHandleName(string name)
    {
        // The ad class gets the activity together with the object name, whereas the pay class in
        // Init gets only the name.
        mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }

    public void ShowBanner(string position)
    {
        Debug.Log("+++ ShowBanner: " + position);
    }

    public void CloseBanner()
    {
        Debug.Log("+++ Close banner");
    }

    public void ShowFullScreenAd(string type)
    {
        // Nothing is shown during the tutorial. Otherwise the request goes to AdVedioCallBack,
        // which calls AndroidFullAd after its delay.
        if (!TutorialManager.getIsInTut())
            AdVedioCallBack.Instance.showDelayFull(type);
    }

    public void AndroidFullAd(string type)
    {
        Debug.Log("+++ ShowFullScreenAd: " + type);
        UparpuAndroidBridge.getInstance.showInterstitial();
    }

    public void ShowVideoAd(string type)
    {
        Debug.Log("+++ ShowVideoAd: " + type);
        // A rewarded video is used when one is ready. If none is ready, the check also asks for
        // one to load, and the interstitial calls below run instead.
        if (UparpuAndroidBridge.getInstance.isRewardedVideoAvailable())
        {
            UparpuAndroidBridge.getInstance.showRewardedVideo();
            return;
        }
        UparpuAndroidBridge.getInstance.showInterstitial();
        UparpuAndroidBridge.getInstance.showInterstitial();
    }

    public void MoreGame()
    {
        Debug.Log("+++ show Fake MoreGames");
    }

    public void ExitGame()
    {
        UparpuAndroidBridge.getInstance.exitGame();
    }

    public void ShowMaskLogo()
    {
        return;
    }

    private void ShowMask()
    {

    }

    private void HideMask()
    {

    }

    public void CloseMaskLogo()
    {

    }

    public void Pay(int payid)
    {
        Debug.Log("+++ pay id: " + payid);
    }
    public void Pay(int payid,string payStr)
    {
        Debug.Log("+++ pay id: " + payid);

    }

    public void ShowToast(string s)
    {
        Debug.Log("+++Show Tosat：" + s);
    }

    public long getFakeServerTime()
    {
        DateTime epoch = new DateTime(1970, 1, 1);
        TimeSpan diff = DateTime.Now - epoch;

        // Integer division keeps whole seconds, so 25,000,000 ticks (2.5 s) gives 2. DateTime.Now
        // is local time, so the count follows the device's time zone.
        return diff.Ticks / TimeSpan.TicksPerSecond;
    }

    public void Toast(string msg)
    {
        Debug.Log("+++ Show Toast:" + msg);
    }

    public void ShowVideoRewardDlg(int gold, int cash)
    {
        // Both amounts are doubled in the text, so gold 50 and cash 3 show as 100 and 6. The
        // one-argument overload shows gold unchanged.
        string msg = string.Format("Congratulations! Get a double rewards, Gold: {0}, Cash: {1}", gold * 2, cash * 2);
        Toast(msg);
    }

    public void ShowVideoRewardDlg(int gold)
    {
        string msg = string.Format("Congratulations! Get a double rewards, Gold: {0}", gold);
        Toast(msg);
    }

    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        // The image, position, size and animation arguments are ignored. The call only sets the
        // flag and shows a video ad with an empty type.
        isShowVideoIcon = true;
        this.ShowVideoAd("");
    }

    public void HiddenVideoIcon()
    {
        isShowVideoIcon = false;
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }

    public void ShowVideoIcon()
    {
        if (!TutorialManager.getIsInTut())
            ShowVideoIcon("doublereward_icon", "14", 102, 47, 226, 165, false);
    }

    public bool CheckInVideoIconArea()
    {
        // Returns false on every call, and AdVedioCallBack polls it every frame.
        return false;
    }
}
