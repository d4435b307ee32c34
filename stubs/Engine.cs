// Stand-in for the host's own part of the Unity engine: running frames, building a component as its
// prefab would, and reading a serialized field as the inspector does.
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Frame(float seconds)
    {
        Time.time += seconds;
        foreach (MonoBehaviour behaviour in MonoBehaviour.all.ToArray())
        {
            MethodInfo update = behaviour.GetType().GetMethod("Update", Fields);
            // Unity calls Update only on enabled behaviours whose object is active in the
            // hierarchy. This stub checks only the behaviour's own object's activeSelf, so a child
            // under an inactive parent still updates.
            if (update != null && behaviour.gameObject.activeSelf)
            {
                update.Invoke(behaviour, null);
            }
        }
        foreach (Object obj in Object.destroyQueue)
        {
            obj.destroyed = true;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.SetParent(null);
            }
        }
        Object.destroyQueue.Clear();
    }

    public static T Build<T>() where T : Component
    {
        T component = new GameObject { name = typeof(T).Name }.AddComponent<T>();
        Fill(component);
        return component;
    }

    public static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, Fields).GetValue(owner);
    }

    private static void Fill(Component component)
    {
        foreach (FieldInfo field in component.GetType().GetFields(Fields))
        {
            if (field.IsDefined(typeof(SerializeField), false) && field.GetValue(component) == null)
            {
                GameObject go = new GameObject { name = field.Name };
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(component, go);
                }
                else
                {
                    Component part = field.FieldType == typeof(Transform) ? go.transform : go.AddComponent(field.FieldType);
                    field.SetValue(component, part);
                    Fill(part);
                }
            }
        }
    }
}
