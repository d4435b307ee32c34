/// <summary>
/// Singleton of the player's profile and dragon; dragonData starts null.
/// </summary>
public class PlayerData
{
    public static readonly PlayerData inst = new PlayerData();

    public UserData userData = new UserData();
    public DB.DragonData dragonData;
}
