// Stand-in for the Unity engine (UnityEngine): the built-in components, GUI drawing and the raycast
// that finds the clicked collider. Nothing is rendered and no physics is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public bool useGravity = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    /// <summary>The stand-in's ray keeps the screen point it was cast through.</summary>
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public class Camera : Behaviour
    {
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(position, new Vector3(0, 0, 1));
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the active object whose enabled BoxCollider box, around the object's position, holds the
        /// ray's screen point; of several, the nearest (smallest z).
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject gameObject in Engine.objects)
            {
                BoxCollider box = gameObject.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 center = gameObject.transform.position + box.center;
                if (Mathf.Abs(ray.origin.x - center.x) <= box.size.x / 2 && Mathf.Abs(ray.origin.y - center.y) <= box.size.y / 2 && center.z < nearest)
                {
                    nearest = center.z;
                    hitInfo.transform = gameObject.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;

        public bool HitTest(Vector3 screenPosition)
        {
            return pixelInset.Contains(screenPosition);
        }
    }

    /// <summary>Each draw is kept with the matrix it was drawn under, for the host to read back.</summary>
    public static class GUI
    {
        public struct Draw
        {
            public Rect rect;
            public Texture texture;
            public Matrix4x4 matrix;
        }

        public static readonly List<Draw> draws = new List<Draw>();

        public static Matrix4x4 matrix { get; set; }

        static GUI()
        {
            matrix = Matrix4x4.identity;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            draws.Add(new Draw { rect = position, texture = image, matrix = matrix });
        }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            GUI.matrix = Matrix4x4.Translate(pivotPoint) * Matrix4x4.RotateZ(angle) * Matrix4x4.Translate(-pivotPoint) * GUI.matrix;
        }
    }
}
