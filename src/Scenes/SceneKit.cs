using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Helpers the scene and prefab builders use to set objects up as a scene file holds them.
/// </summary>
public static class SceneKit
{
    private const BindingFlags InstanceFields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

    public static GameObject Node(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    public static GameObject UiNode(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>A new UI child holding T.</summary>
    public static T Ui<T>(string name, Transform parent) where T : Component
    {
        return UiNode(name, parent).AddComponent<T>();
    }

    /// <summary>A new UI child holding T, with its serialized references filled.</summary>
    public static T Part<T>(string name, Transform parent) where T : Component
    {
        T part = Ui<T>(name, parent);
        Fill(part);
        return part;
    }

    public static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>Sets a field by name, public or serialized private, declared on the type or a base.</summary>
    public static void Set(object target, string field, object value)
    {
        FindField(target.GetType(), field).SetValue(target, value);
    }

    public static T Get<T>(object target, string field)
    {
        return (T)FindField(target.GetType(), field).GetValue(target);
    }

    public static Animator AddAnimator(GameObject go, string controllerPath)
    {
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(controllerPath);
        return animator;
    }

    /// <summary>
    /// Fills what the serializer fills: each empty serialized field of an engine component or GameObject type gets a
    /// child object named after the field; empty serializable classes, lists and arrays get new empty ones.
    /// Fields of the game's own component types are left to the builder.
    /// </summary>
    public static void Fill(Component component)
    {
        for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(InstanceFields))
            {
                if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField))) || field.IsInitOnly || field.GetValue(component) != null)
                {
                    continue;
                }
                object value = NewValue(field.FieldType, field.Name, component.transform);
                if (value != null)
                {
                    field.SetValue(component, value);
                }
            }
        }
    }

    private static object NewValue(Type type, string name, Transform parent)
    {
        bool engineType = type.Assembly == typeof(GameObject).Assembly;
        if (type == typeof(GameObject))
        {
            return UiNode(name, parent);
        }
        if (typeof(Component).IsAssignableFrom(type) && engineType && !type.IsAbstract)
        {
            GameObject child = UiNode(name, parent);
            return type == typeof(Transform) || type == typeof(RectTransform) ? child.transform : child.AddComponent(type);
        }
        if (type.IsArray)
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type == typeof(string) || typeof(Delegate).IsAssignableFrom(type))
        {
            return null;
        }
        if (typeof(IList).IsAssignableFrom(type) || (type.Attributes & TypeAttributes.Serializable) != 0)
        {
            return Activator.CreateInstance(type, true);
        }
        return null;
    }

    private static FieldInfo FindField(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, InstanceFields);
            if (field != null)
            {
                return field;
            }
        }
        throw new ArgumentException(type.Name + " has no field " + name);
    }
}
