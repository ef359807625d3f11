/// <summary>
/// Sound switches of game 12000100, a plain singleton beside the static GameSet. A volume of 0 in the
/// settings is "off"; the game's background music and sounds play at full volume when on.
/// </summary>
public class GameStation_12000100
{
    private static GameStation_12000100 instance;

    public static GameStation_12000100 Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameStation_12000100();
            }
            return instance;
        }
    }

    public bool IsBgMusicOpen = true;
    public bool IsMusicOpen = true;

    /// <summary>
    /// Game start: the switches follow the saved volumes.
    /// </summary>
    public void Reset()
    {
        IsBgMusicOpen = GameSet.BGMusicVolume > 0;
        IsMusicOpen = GameSet.GameMusicVolume > 0;
    }

    /// <summary>
    /// Game end: both switches back on.
    /// </summary>
    public void ResumeMusic()
    {
        IsBgMusicOpen = true;
        IsMusicOpen = true;
    }
}
