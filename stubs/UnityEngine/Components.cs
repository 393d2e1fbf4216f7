// Stand-in for the Unity engine (UnityEngine): Camera, Animator, renderers and CanvasGroup.
using System.Collections.Generic;

namespace UnityEngine
{
    // Orthographic: the screen centre is the camera's x,y and the screen height spans
    // 2 * orthographicSize world units; screen z is the distance from the camera.
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public float orthographicSize = 5f;

        public Camera() => all.Add(this);

        // The first active, enabled scene camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                return all.Find(c => c.go != null && c.enabled && c.go.Live && c.go.tag == "MainCamera");
            }
        }

        private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * u, c.y + (p.y - Screen.height / 2f) * u, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3((p.x - c.x) / u + Screen.width / 2f, (p.y - c.y) / u + Screen.height / 2f, p.z - c.z);
        }
    }

    // Records the played state. The host maps state names to the message that the end of their
    // clip sends (an animation event); it is sent as soon as the state is played.
    public class Animator : Behaviour
    {
        public Dictionary<string, string> clipEndMessages = new Dictionary<string, string>();

        public string currentState { get; private set; }

        public void Play(string stateName)
        {
            currentState = stateName;
            if (stateName != null && clipEndMessages.TryGetValue(stateName, out string message))
            {
                gameObject.SendMessage(message);
            }
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}
