// Stand-in for the Unity engine: Material and Shader. A material keeps its shader, colour and named values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        [SerializeField] private Color m_Color = Color.white;
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            if (source == null) return;
            m_Shader = source.m_Shader;
            m_Color = source.m_Color;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            name = source.name;
        }

        /// <summary>Keeps a float property of the shader (0 until set).</summary>
        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>Finds a shader by name; every name is known to the stand-in and gets one shader object.</summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s) || s == null)
            {
                s = new Shader { name = name };
                shaders[name] = s;
            }
            return s;
        }
    }
}
