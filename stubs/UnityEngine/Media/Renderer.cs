// Stand-in for the Unity engine: Renderer and SpriteRenderer (state only, nothing is drawn).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [NonSerialized] private Material _instance;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (_instance == null)
                {
                    Material source = sharedMaterial != null ? sharedMaterial : new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" };
                    _instance = new Material(source) { name = source.name + " (Instance)" };
                    sharedMaterial = _instance;
                }
                return _instance;
            }
            set
            {
                _instance = value;
                sharedMaterial = value;
            }
        }

        public int sortingOrder { get; set; }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        /// <summary>The sprite's box scaled by the transform, around the transform position.</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return base.bounds;
                }
                Bounds local = sprite.bounds;
                Vector3 scale = transform.lossyScale;
                Vector3 absScale = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
                return new Bounds(transform.position + Vector3.Scale(local.center, scale), Vector3.Scale(local.size, absScale));
            }
        }
    }
}
