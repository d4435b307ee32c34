// Stand-in for the Unity engine (not rebuilt): only the members that the game's code calls.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public class SerializeField : System.Attribute
{
}

public class Object
{
    internal static readonly List<Object> destroyQueue = new List<Object>();
    internal bool destroyed;

    public string name;

    public static void Destroy(Object obj)
    {
        destroyQueue.Add(obj);
    }

    public static Object Instantiate(Object original)
    {
        // Unity copies the original's fields, and for a game object its components and children.
        // This stub builds a fresh default instance of the same type and copies only the name.
        Object copy = (Object)System.Activator.CreateInstance(original.GetType());
        copy.name = original.name + "(Clone)";
        return copy;
    }

    public static implicit operator bool(Object obj)
    {
        return obj != null && !obj.destroyed;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform
    {
        get
        {
            return gameObject.transform;
        }
    }
}

public class MonoBehaviour : Component
{
    internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();

    public MonoBehaviour()
    {
        all.Add(this);
    }
}

public class GameObject : Object
{
    public readonly Transform transform;
    public int layer;

    public GameObject()
    {
        transform = new Transform { gameObject = this };
        activeSelf = true;
    }

    public bool activeSelf { get; private set; }

    public void SetActive(bool value)
    {
        activeSelf = value;
    }

    public T AddComponent<T>() where T : Component
    {
        return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(System.Type type)
    {
        Component component = (Component)System.Activator.CreateInstance(type);
        component.gameObject = this;
        return component;
    }
}

public class Transform : Component
{
    private readonly List<Transform> _children = new List<Transform>();
    private Transform _parent;

    public Vector3 position;
    public Vector3 localPosition;
    public Vector3 localScale;
    public Quaternion localRotation;
    public Vector3 forward;

    public int childCount
    {
        get
        {
            return _children.Count;
        }
    }

    public Transform GetChild(int index)
    {
        return _children[index];
    }

    public void SetParent(Transform parent)
    {
        if (_parent != null)
        {
            _parent._children.Remove(this);
        }
        _parent = parent;
        if (parent != null)
        {
            parent._children.Add(this);
        }
    }

    public void LookAt(Vector3 target)
    {
        // Unity turns the rotation toward the target; this stub only sets forward.
        forward = (target - position).normalized;
    }
}

/// <summary>
/// One world unit is one pixel and the screen's origin is the camera; a ray leaves the camera
/// through the screen point, one unit ahead.
/// </summary>
public class Camera : MonoBehaviour
{
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        return position - transform.position;
    }

    public Ray ScreenPointToRay(Vector3 position)
    {
        return new Ray { direction = new Vector3(position.x, position.y, 1f).normalized };
    }
}

public struct Ray
{
    public Vector3 direction;
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
    public static readonly Vector3 one = new Vector3(1f, 1f, 1f);

    public Vector3 normalized
    {
        get
        {
            float length = (float)System.Math.Sqrt(x * x + y * y + z * z);
            return length > 0f ? this * (1f / length) : zero;
        }
    }

    public static Vector3 operator +(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 operator -(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static Vector3 operator *(Vector3 a, float d)
    {
        return new Vector3(a.x * d, a.y * d, a.z * d);
    }
}

public struct Quaternion
{
    public static readonly Quaternion identity = new Quaternion { w = 1f };

    public float w;
}

public class Texture : Object
{
}

public static class Time
{
    public static float time { get; internal set; }
}

public static class Debug
{
    public static void Log(object message, Object context = null)
    {
        System.Console.WriteLine(message);
    }

    public static void LogError(object message, Object context = null)
    {
        System.Console.WriteLine("Error: " + message);
    }
}

public static class Resources
{
    public static Object Load(string path, System.Type type)
    {
        // Unity loads from Resources folders by a path without extension. This stub needs a file
        // at exactly this path and returns a new empty object named after it.
        if (!File.Exists(Path.Combine(System.AppContext.BaseDirectory, "Resources", path)))
        {
            return null;
        }
        Object obj = (Object)System.Activator.CreateInstance(type ?? typeof(GameObject));
        obj.name = path;
        return obj;
    }
}
