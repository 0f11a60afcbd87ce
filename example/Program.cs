// Plays Unity's part and a game script's calls, and no more: it starts the plug-in, asks for ads as
// a game would, and runs frames of the stand-in in stubs/UnityEngine.
using UnityEngine;

Adunion4Unity ads = Adunion4Unity.Instance;
ads.ShowFullScreenAd("3");
AdVedioCallBack.Instance.SetCallback(AdVedioCallBack.Instance.extraVideoCallback);
ads.ShowVideoAd("1"); // none is ready yet: starts the load
ads.ShowVideoAd("1"); // shows it, and the reward comes back
AdVedioCallBack.Instance.stratPauseTimer();
for (int frame = 0; frame < 60; frame++)
    UnityHost.Step(0.1f);
Debug.Log("+++ Coins: " + GameDataManager.Instance.CoinNum);
