/*
 * Sets the texture from the custom icon path when one is given, else from the portrait path.
 * useCache is ignored, and a missing asset leaves the texture null.
 */
using UnityEngine;

public class CustomIconLoader
{
    public static readonly CustomIconLoader Instance = new CustomIconLoader();

    public void requestCustomIcon(UITexture texture, string portraitPath, string icon, bool useCache)
    {
        string path = string.IsNullOrEmpty(icon) ? portraitPath : icon;
        texture.mainTexture = AssetManager.Instance.Load(path, typeof(Texture)) as Texture;
    }
}
