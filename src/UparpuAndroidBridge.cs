 /*
  * Lazily created singleton that forwards ad requests to static methods of one Java class. That
  * class is loaded on first use and kept in a static field. Each public method logs and makes one
  * static call, except isRewardedVideoAvailable, which may make a second call, and
  * isInterstitialReady, which makes none.
  */
 using UnityEngine;
 
 public class UparpuAndroidBridge
 {
	private static readonly string AndroidBridgeClassName = "com.AdHelperProxy.UparpuADHelperProxy";
	public static UparpuAndroidBridge _instance = null;
	private static AndroidJavaClass _bridgeClass = null;
 
	public UparpuAndroidBridge ()
	{
        Debug.Log("uparpu create");
	}
 
	public void showRewardedVideo()
	{
		Debug.Log("uparpu showRewardedVideo");
		getBridge().CallStatic("showVideoAd");
	}
 
	public bool isRewardedVideoAvailable()
	{
		Debug.Log("uparpu isRewardedVideoAvailable");
        // When no video is ready, this also asks the Java side to load one, so a later check may
        // succeed. The value returned is still the false that was read first.
        bool video = getBridge().CallStatic<bool>("isVideoAdReady");
        if (!video)
        {
            getBridge().CallStatic("requestVideoAd");
        }
        return video;
	}
 
	public void showInterstitial()
	{
		Debug.Log("uparpu showInterstitial");
		// Only the request method on the Java side is called here, and no readiness check is made
		// first.
		getBridge().CallStatic("requestInterAd");
	}
 
	public bool isInterstitialReady()
	{
		Debug.Log("uparpu isInterstitialReady");
		// Returns true without calling the Java side.
		return true;
	}
 
	public static UparpuAndroidBridge getInstance
	{ 
		get
		{
			if (_instance == null)
				_instance = new UparpuAndroidBridge ();
			return _instance;
		}
	}

    public void requestVideoAd()
    {
        Debug.Log("uparpu requestVideoAd");
        getBridge().CallStatic("requestVideoAd");
    }
	
	private AndroidJavaClass getBridge()
	{
		// Loaded once and shared through the static field, so every instance uses the same class
		// handle.
		if (_bridgeClass == null)
			_bridgeClass = new AndroidJavaClass (AndroidBridgeClassName);
 
		return _bridgeClass;
	}

    public void exitGame()
    {
        Debug.Log("uparpu exitGame");
        getBridge().CallStatic("exitGame");
    }

    public void showToastMsg()
    {
        Debug.Log("uparpu showToastMsg");
        getBridge().CallStatic("showToastMsg");
    }
 }
