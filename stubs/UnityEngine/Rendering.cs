// A plain stand-in of the game engine's rendering: nothing is drawn; each part keeps what it
// would show, for the host to print. Cameras turn screen pixels into rays for real.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Material
    {
        public string name;
        public Material(string name) { this.name = name; }
    }

    public class Sprite
    {
        public string name;
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Behaviour
    {
        public Material material;

        internal override string Describe()
        {
            string seen = Camera.Showing?.ScreenPoint(transform.position);
            return "renderer " + OnOff(enabled) + (material == null ? "" : " material " + material.name) + (seen == null ? "" : " on screen " + seen);
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        internal override string Describe() => "line " + OnOff(enabled) + " from " + points[0] + " to " + points[1];
    }

    public class Camera : Behaviour
    {
        /// <summary>The vertical field of view, in degrees.</summary>
        public float fieldOfView = 60;

        /// <summary>The enabled camera of an active object tagged "MainCamera".</summary>
        public static Camera main => Cameras().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        /// <summary>The camera whose picture the screen shows: the last enabled one.</summary>
        internal static Camera Showing => Cameras().LastOrDefault();

        static System.Collections.Generic.IEnumerable<Camera> Cameras() =>
            EngineHost.Objects.Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.isActiveAndEnabled);

        /// <summary>The tangent of half the field of view.</summary>
        float HalfTan => (float)Math.Tan(fieldOfView * Math.PI / 360);

        /// <summary>A perspective ray from the camera through the pixel (origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 pixel)
        {
            float half = Screen.height / 2f;
            Vector3 local = new Vector3((pixel.x - Screen.width / 2f) / half * HalfTan, (pixel.y - half) / half * HalfTan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        /// <summary>Where a world point lies on the screen, in pixels, or null behind the camera.</summary>
        internal string ScreenPoint(Vector3 world)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            if (p.z <= 0) return null;
            float scale = Screen.height / 2f / HalfTan / p.z;
            return new Vector2(Screen.width / 2f + p.x * scale, Screen.height / 2f + p.y * scale).ToString();
        }

        internal override string Describe() => "camera " + OnOff(enabled) + " field of view " + Num(fieldOfView);
    }
}
