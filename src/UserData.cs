/// <summary>
/// Player profile: a portrait number and a custom icon path. Portrait 1 gives
/// "Portrait/player_portrait_1".
/// </summary>
public class UserData
{
    public long portrait;
    public string Icon = string.Empty;

    public string PortraitIconPath
    {
        get
        {
            return "Portrait/player_portrait_" + portrait;
        }
    }
}
