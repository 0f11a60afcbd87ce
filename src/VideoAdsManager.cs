using UnityEngine;

/// <summary>
/// Holds the dialog that shows a video reward; it puts its own Reward on a GameObject, so no scene
/// is needed.
/// </summary>
public class VideoAdsManager
{
    private static VideoAdsManager mInstance;
    public static VideoAdsManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new VideoAdsManager();
                mInstance.Init();
            }
            return mInstance;
        }
    }

    public MonoBehaviour RewardDlg;

    private void Init()
    {
        GameObject rewardGameObj = new GameObject();
        rewardGameObj.name = "Reward";
        RewardDlg = rewardGameObj.AddComponent<Reward>();
    }
}
