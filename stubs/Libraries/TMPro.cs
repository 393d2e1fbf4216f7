// Stand-in for TextMesh Pro (TMPro): a text holder.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text;
    }
}
