// Stand-in for Unity's Instantiate: copies a GameObject hierarchy (or a data object) with the fields Unity would serialize.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Assembly stubs = typeof(Object).Assembly;

        internal static Object Clone(Object original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (original is GameObject go)
            {
                return CloneHierarchy(go, map);
            }
            if (original is Component component)
            {
                CloneHierarchy(component.gameObject, map);
                return map[component];
            }
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // New objects and components first (so references can be remapped), then fields, then Awake/OnEnable on a live copy.
        private static GameObject CloneHierarchy(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject root = CreateObjects(original, null, map);
            root.name = original.name + "(Clone)";
            if (original.transform.parent != null)
            {
                root.transform.position = original.transform.position;
                root.transform.rotation = original.transform.rotation;
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Behaviour behaviour)
                {
                    ((Behaviour)pair.Value).enabledValue = behaviour.enabledValue;
                }
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            EngineLoop.RefreshHierarchy(root);
            return root;
        }

        private static GameObject CreateObjects(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            bool isRect = original.transform is RectTransform;
            GameObject copy = new GameObject(original.name, isRect ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = original.tag;
            copy.layer = original.layer;
            if (!original.activeSelf)
            {
                copy.SetActive(false);
            }
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.CopyFrom(original.transform);
            if (isRect)
            {
                ((RectTransform)copy.transform).sizeDelta = ((RectTransform)original.transform).sizeDelta;
            }
            copy.transform.Attach(parent);
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
                }
            }
            foreach (Transform child in original.transform.children)
            {
                CreateObjects(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// Copies the serialized fields declared below the engine's base classes: in stand-in classes every field not
        /// marked [NonSerialized]; in the game's classes the fields Unity serializes.
        /// </summary>
        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsCopied(field))
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source), map));
                    }
                }
            }
        }

        private static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        private static bool IsCopied(FieldInfo field)
        {
            if (field.IsDefined(typeof(NonSerializedAttribute)))
            {
                return false;
            }
            if (field.DeclaringType.Assembly == stubs)
            {
                return true;
            }
            return (field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && IsSerializable(field.FieldType);
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type);
        }

        // Object references into the copied hierarchy go to the copy; arrays, lists and [Serializable] classes are copied deeply.
        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null value stays null in the copy. Unity's serializer instead gives a
                // serialized array or List an empty one, and a [Serializable] class field a new
                // default instance, so after a real Instantiate such fields are not null.
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object copy) ? copy : obj;
                // A delegate is copied here with each listener whose target lies in the copied
                // hierarchy bound to that target's copy. Unity's serializer copies no delegate, so
                // a real Instantiate carries no delegate-held listener into the clone.
                case Delegate d:
                    return Rebind(d, map);
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return newArray;
            }
            Type type = value.GetType();
            if (type.IsValueType || type == typeof(string))
            {
                return value;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                bool hasDefault = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
                object newObject = hasDefault ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, newObject, map);
                return newObject;
            }
            return value;
        }

        // A listener on a copied object is bound again to its copy.
        private static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                Delegate bound = single.Target is Object target && map.TryGetValue(target, out Object copy)
                    ? Delegate.CreateDelegate(single.GetType(), copy, single.Method)
                    : single;
                result = Delegate.Combine(result, bound);
            }
            return result;
        }
    }
}
