// Stand-in for the Unity engine (UnityEngine): Instantiate, copying what Unity would serialize.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// Nested serializable classes are copied seven levels deep in this stub, while Unity's
        /// serializer stops at ten.
        /// </summary>
        private const int MaxDepth = 7;
        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static T Instantiate<T>(T original) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>();
            if (original is GameObject || original is Component)
            {
                GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
                GameObject root = Build(source, null, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map, 0);
                    }
                }
                root.isPrefab = false;
                Engine.SyncTree(root);
                return (T)map[original];
            }
            var copy = (Object)New(original.GetType());
            CopyFields(original, copy, map, 0);
            copy.name = original.name + "(Clone)";
            return (T)copy;
        }

        // Makes the object tree and blank components; the root stays out of the scene until done.
        private static GameObject Build(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = src.tr is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            if (parent == null)
            {
                g.isPrefab = true;
            }
            else
            {
                g.tr.Link(parent);
            }
            g.active = src.active;
            g.layer = src.layer;
            g.tag = src.tag;
            g.tr.lp = src.tr.lp;
            g.tr.lr = src.tr.lr;
            g.tr.ls = src.tr.ls;
            map[src] = g;
            map[src.tr] = g.tr;
            foreach (Component c in src.components)
            {
                if (!(c is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    g.Attach(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in src.tr.children)
            {
                Build(child.go, g.tr, map);
            }
            return g;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
            }
        }

        // Unity's rules: public or [SerializeField], not static/readonly/[NonSerialized], of a
        // serializable type. Public fields of the engine's own classes are copied too.
        private static List<FieldInfo> SerializedFields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out List<FieldInfo> list))
            {
                list = new List<FieldInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(flags))
                    {
                        bool marked = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                        bool engine = f.IsPublic && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                        if (marked && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (engine || Serializable(f.FieldType)))
                        {
                            list.Add(f);
                        }
                    }
                }
                fieldCache[type] = list;
            }
            return list;
        }

        private static bool Serializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Element(t.GetElementType());
            }
            if (IsList(t))
            {
                return Element(t.GetGenericArguments()[0]);
            }
            return Element(t);
        }

        private static bool Element(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            return IsCustom(t);
        }

        private static bool IsCustom(Type t)
        {
            bool system = t.Namespace != null && t.Namespace.StartsWith("System");
            return !system && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null)
            {
                // After a copy Unity never has null strings, arrays, lists or serializable classes.
                if (declared == typeof(string))
                {
                    return "";
                }
                if (declared.IsArray && Serializable(declared))
                {
                    return Array.CreateInstance(declared.GetElementType(), 0);
                }
                if (IsList(declared) && Serializable(declared))
                {
                    return Activator.CreateInstance(declared);
                }
                if (IsCustom(declared) && depth < MaxDepth)
                {
                    object fresh = New(declared);
                    CopyFields(fresh, fresh, map, depth + 1);
                    return fresh;
                }
                return null;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Namespace == "UnityEngine"))
            {
                return v;
            }
            if (v is Array array)
            {
                Type element = t.GetElementType();
                Array result = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(CopyValue(array.GetValue(i), element, map, depth), i);
                }
                return result;
            }
            if (IsList(t))
            {
                Type element = t.GetGenericArguments()[0];
                var result = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    result.Add(CopyValue(item, element, map, depth));
                }
                return result;
            }
            if (v is IDictionary dictionary)
            {
                var result = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry entry in dictionary)
                {
                    result[entry.Key] = entry.Value;
                }
                return result;
            }
            if (!IsCustom(t) && !IsCustom(declared))
            {
                return v;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            object copy = New(IsCustom(declared) ? declared : t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        // Like Unity, a class without a parameterless constructor is made without running one.
        private static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
