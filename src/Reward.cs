using UnityEngine;

/// <summary>
/// The reward dialog; with no renderer here, it logs what it shows.
/// </summary>
public class Reward : MonoBehaviour
{
    public void ShowReward(bool isDouble, string icon, string text)
    {
        Debug.Log("+++Reward ShowReward: " + icon + " " + text + ", double: " + isDouble);
    }
}
