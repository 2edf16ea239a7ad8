// Stand-in for Unity's Instantiate: clones a GameObject hierarchy with fresh components, copies
// their serialized fields, points references inside the hierarchy at the clone's counterparts and
// copies [Serializable] plain objects and lists by value; references outside stay shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var root = CloneObject(source, map);
            root.transform.SetParent(parent, false);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                foreach (var field in SerializedFields(pair.Key.GetType()))
                {
                    field.SetValue(pair.Value, Copy(field.GetValue(pair.Key), map));
                }
            }
            foreach (var g in root.SelfAndDescendants().Where(g => g.activeInHierarchy).ToList())
            {
                g.components.OfType<MonoBehaviour>().ToList().ForEach(Engine.Activate);
            }
            return root;
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                layer = source.layer,
                tag = source.tag
            };
            clone.SetActive(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect) ((RectTransform)clone.transform).anchoredPosition = rect.anchoredPosition;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var copy = clone.Attach((Component)Activator.CreateInstance(component.GetType(), true));
                map[component] = copy;
                if (component is Behaviour behaviour) ((Behaviour)copy).enabled = behaviour.enabled;
                if (component is Collider collider) ((Collider)copy).enabled = collider.enabled;
            }
            foreach (var child in source.transform.children)
            {
                CloneObject(child.gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized && !field.IsInitOnly
                        && IsSerializable(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        internal static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(type.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsGenericType) return false;
            return type.IsValueType ? type.Namespace == "UnityEngine" || type.IsSerializable : type.IsSerializable && !type.IsAbstract;
        }

        internal static object Create(Type type) =>
            type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null [Serializable] plain object stays null in the clone here, while Unity's
                // serializer keeps no null for such fields and gives the clone a new default
                // instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) newList.Add(Copy(item, map));
                    return newList;
            }
            var type = value.GetType();
            // Structs are returned as they are, so a reference inside a struct to an object in the
            // hierarchy still points at the source's object, and a list inside the struct is
            // shared, while Unity remaps and copies these as well.
            if (type.IsPrimitive || type.IsEnum || type.IsValueType) return value;
            var clone = Create(type);
            foreach (var field in SerializedFields(type)) field.SetValue(clone, Copy(field.GetValue(value), map));
            return clone;
        }
    }
}
