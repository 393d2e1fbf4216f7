// Stand-in for the Unity engine (UnityEngine): the base Object, plain assets and attributes.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        // A destroyed object compares equal to null, as in Unity.
        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original);
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        /// <summary>
        /// Does nothing in this stub. In Unity it keeps the target's root object alive when a new
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static T FindObjectOfType<T>() => (T)(object)FindObjectOfType(typeof(T), false);
        public static T FindObjectOfType<T>(bool includeInactive) => (T)(object)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    Component c = go.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Only the constructor runs here. Unity's CreateInstance also calls the new object's Awake
        /// and OnEnable.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) => this.text = text;
        public string text { get; private set; }
    }

    // Placeholder art: a sprite is only a name here.
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) => this.name = name;
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class CreateAssetMenuAttribute : Attribute { }
}
