/// <summary>
/// Holds the player's coins.
/// </summary>
public class GameDataManager
{
    private static GameDataManager mInstance;
    /// <summary>
    /// Made on first read and kept for the whole run, so every caller adds to the same coin count.
    /// </summary>
    public static GameDataManager Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new GameDataManager();
            return mInstance;
        }
    }

    public int CoinNum;
}
