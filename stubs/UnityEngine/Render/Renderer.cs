// Stand-in for UnityEngine.Renderer and MeshRenderer (Unity is not available here): which materials an object is
// drawn with; reading material(s) first makes this renderer's own copies named "<name> (Instance)", as Unity does.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0], own = new Material[0];

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public Material sharedMaterial
        {
            set => shared = Put(shared, 0, value);
        }

        public Material material
        {
            get => shared.Length > 0 ? Own(0) : null;
            set { shared = Put(shared, 0, value); own = Put(own, 0, value); }
        }

        public Material[] materials
        {
            get { for (int i = 0; i < shared.Length; i++) Own(i); return (Material[])shared.Clone(); }
        }

        Material Own(int i)
        {
            var m = shared[i];
            if (m is null || i < own.Length && ReferenceEquals(own[i], m)) return m;
            m = new Material(m) { name = m.name + " (Instance)" };
            shared = Put(shared, i, m);
            own = Put(own, i, m);
            return m;
        }

        static Material[] Put(Material[] a, int i, Material m)
        {
            var r = new Material[Math.Max(a.Length, i + 1)];
            a.CopyTo(r, 0);
            r[i] = m;
            return r;
        }
    }

    public class MeshRenderer : Renderer { }
}
