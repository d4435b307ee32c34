/// <summary>
/// Records only the last requested sound name; no audio is played here.
/// </summary>
public class AudioManager
{
    public static readonly AudioManager Instance = new AudioManager();

    public string playingSound;

    public void StopAndPlaySound(string soundName)
    {
        playingSound = soundName;
    }
}
