/// <summary>
/// A singleton that passes asset loads straight to Resources.Load with the requested type.
/// </summary>
public class AssetManager
{
    public static readonly AssetManager Instance = new AssetManager();

    public UnityEngine.Object Load(string path, System.Type type)
    {
        return UnityEngine.Resources.Load(path, type);
    }
}
