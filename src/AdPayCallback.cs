/*
 * Receives result strings from native pay code and hands the third comma-separated field to a
 * one-shot callback set through SetCallback. The component keeps a static handle to itself and
 * survives scene loads.
 */
using UnityEngine;


public class AdPayCallback : MonoBehaviour
{
    private System.Action<string> callback;

    private static AdPayCallback mInstance;
    public static AdPayCallback Instance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// For "1,7,abc" the callback gets "abc" and is then cleared. A first field of "1" with fewer
    /// than three fields throws on indexing, and any other first field is ignored.
    /// </summary>
    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            string[] strs = result.Split(',');
            if (strs[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + strs[1]);
                Debug.Log("+++AdPayCallback payStr : " + strs[2]);
                if (callback != null)
                {
                    callback(strs[2]);
                    callback = null;
                }
            }
        }
    }

    public void SetCallback(System.Action<string> action)
    {
        callback = action;
    }
}
