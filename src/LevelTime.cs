/// <summary>
/// Serializable record of a level's time as minutes, seconds and a sub-second part, read by the
/// level select screen.
/// </summary>
[System.Serializable]
public class LevelTime
{
    public int milliseconds;
    public int seconds;
    public int minutes;

    public LevelTime(int mil, int sec, int min)
    {
        milliseconds = mil;
        seconds = sec;
        minutes = min;
    }
}
