// Stand-in for UnityEngine.Material (Unity is not available here): a named set of color properties, no pixels.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };

        public Material(Shader shader) { name = shader.name; }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : default;
        public void SetColor(string property, Color value) { colors[property] = value; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// This is never null here, while Unity returns null for a shader name it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
}
