/*
 * Runs a one-shot reward callback when native code reports a video result, shows full-screen ads
 * after short coroutine delays, and runs a touch-reset pause timer in Update that requests a
 * full-screen ad. Each frame it also polls Adunion4Unity's icon-area check, and if that reports
 * true it shows a video ad with the coin reward as callback. Adunion4Unity adds this component in
 * its Init, and Awake sets the static Instance that other code uses to reach it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour
{
    private System.Action callback;

    private static AdVedioCallBack mInstance;
    public static AdVedioCallBack Instance
    {
        get
        {
            return mInstance;
        }
    }

    private float normalDelay = 0.2f;
    private float overDelay = 0.2f;

    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            // int.Parse throws on non-numeric text. Only the value 1 runs the callback, which is
            // then cleared, so it fires at most once per SetCallback.
            int value = int.Parse(result);
            if (value == 1)
            {
                Debug.Log("+++AdVedioCallBack");
                if (callback != null)
                {
                    callback();
                    callback = null;
                }
            }
        }
    }

    public void SetCallback(System.Action action)
    {
        callback = action;
    }

    private IEnumerator delayNomal(string index)
    {
        Debug.Log("+++ Ready To Show Nomal Delay");
        yield return new WaitForSeconds(normalDelay);
        Adunion4Unity.Instance.AndroidFullAd(index);
    }

    private IEnumerator delayOver()
    {
        Debug.Log("+++ Ready To Show Over Delay");
        yield return new WaitForSeconds(overDelay);
        Adunion4Unity.Instance.AndroidFullAd("12");
    }

    public void showDelayFull(string index)
    {
        // The coroutine is started by its name as a string, so renaming delayNomal means updating
        // this call too. The index reaches AndroidFullAd after normalDelay, which is 0.2 s.
        StartCoroutine("delayNomal", index);
    }

    public void showDelayOver()
    {
        StartCoroutine("delayOver");
    }

    // PauseAd Support
    private bool isPause = false;
    private float timeAtPauseStart = 0;
    public void stratPauseTimer()
    {
        Debug.Log("+++ PauseAd Timer Started!");
        timeAtPauseStart = Time.realtimeSinceStartup;
        isPause = true;
    }

    public void stopPauseTimer()
    {
        Debug.Log("+++ PauseAd Timer Stoped!");
        isPause = false;
    }

    void Update()
    {
        // Real time is used, so the countdown keeps running when timeScale is 0. isPause is
        // cleared before the ad call, so the ad fires once and stratPauseTimer must be called
        // again to rearm it.
        if (isPause && Time.realtimeSinceStartup - timeAtPauseStart > 5.0f)
        {
            isPause = false;
            Adunion4Unity.Instance.AndroidFullAd("11");
        }

        // Any touch moves the start forward, so the ad comes only after more than 5 s with no
        // touch.
        if (isPause && (Input.touchCount > 0))
        {
            Debug.Log("+++ PauseAd Timer Restarted!");
            timeAtPauseStart = Time.realtimeSinceStartup;
        }

        if(Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            Adunion4Unity.Instance.ShowVideoAd("14");
            SetCallback(extraVideoCallback);
        }
    }

    // VideoAd Support extra reward
    private int rewardCoinNum = 1000;
    public void extraVideoCallback()
    {
        ((Reward)VideoAdsManager.Instance.RewardDlg).ShowReward(false, "luoshi", "+" + rewardCoinNum);
        // The reward dialog is shown first, and then rewardCoinNum (1000) coins are added.
        GameDataManager.Instance.CoinNum += rewardCoinNum;
    }
}
