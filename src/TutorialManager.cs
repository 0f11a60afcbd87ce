using UnityEngine;

/// <summary>
/// Tells whether the tutorial is running; no ad or video icon shows while it is.
/// </summary>
public class TutorialManager
{
    private static bool isInTut = false;

    public static bool getIsInTut()
    {
        return isInTut;
    }

    public static void setIsInTut(bool inTut)
    {
        Debug.Log("+++TutorialManager isInTut: " + inTut);
        isInTut = inTut;
    }
}
