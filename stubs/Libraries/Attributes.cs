// Stand-ins for Odin Inspector (Sirenix) and NaughtyAttributes: an inspector base class and
// attributes, which change nothing at run time.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedMonoBehaviour : MonoBehaviour
    {
    }

    public class ShowInInspectorAttribute : Attribute
    {
    }
}

namespace Sirenix.Serialization
{
    public class OdinSerializeAttribute : Attribute
    {
    }
}

namespace NaughtyAttributes
{
    public class ButtonAttribute : Attribute
    {
    }
}
