// Stand-in for NGUI, the UI library of the Unity engine: only the members that the game's code calls.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UIButton : MonoBehaviour
{
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public static class NGUITools
{
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            SetLayer(go.transform.GetChild(i).gameObject, layer);
        }
    }
}
