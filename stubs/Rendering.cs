// Stand-in for Unity's rendering types: Camera, Renderer (with OnBecameInvisible), MaterialPropertyBlock,
// Shader property ids, Sprite and ParticleSystem. Nothing is drawn; art is a blank placeholder with a name.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public float orthographicSize = 5f;
        public Camera() { all.Add(this); }

        /// <summary>The active camera on an object tagged "MainCamera", else the first active camera.</summary>
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                var on = all.Where(c => c.isActiveAndEnabled).ToList();
                return on.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? on.FirstOrDefault();
            }
        }

        // The view of the orthographic camera: x ± size·width/height, y ± size around it.
        internal bool Sees(Vector3 p)
        {
            Vector3 c = transform.position;
            return Mathf.Abs(p.x - c.x) <= orthographicSize * Screen.width / Screen.height && Mathf.Abs(p.y - c.y) <= orthographicSize;
        }
    }

    /// <summary>
    /// After each frame's update, a renderer whose position was in the main camera's view and has left it
    /// sends OnBecameInvisible to its object's scripts.
    /// </summary>
    public class Renderer : Component
    {
        static readonly List<Renderer> all = new List<Renderer>();
        public bool enabled = true;
        bool seen;

        static Renderer() { Engine.AfterUpdate += CheckViews; }
        public Renderer() { all.Add(this); }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { }

        static void CheckViews()
        {
            all.RemoveAll(r => r.destroyed);
            Camera cam = Camera.main;
            foreach (var r in all.ToList())
            {
                if (!r.enabled || r.destroyed || !r.gameObject.activeInHierarchy) { r.seen = false; continue; }
                if (cam == null) continue;
                bool inView = cam.Sees(r.transform.position);
                if (r.seen && !inView) { r.seen = false; Engine.SendMessage(r.gameObject, "OnBecameInvisible", null); }
                else r.seen = inView;
            }
        }
    }

    /// <summary>Takes the colours a script sets; nothing is drawn, so it keeps none.</summary>
    public sealed class MaterialPropertyBlock
    {
        public void SetColor(int nameID, Color value) { }
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        /// <summary>The same number for the same name, for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    /// <summary>A blank picture with a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>No particles.</summary>
    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }
}
