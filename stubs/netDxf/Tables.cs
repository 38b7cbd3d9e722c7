// Sustituto de la biblioteca netDxf (no disponible en el registro de paquetes):
// las tablas de capas y estilos de texto que usa ePlanos.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using netDxf.Tables;

namespace netDxf.Tables
{
    public class Layer
    {
        /// <summary>
        /// Unlike netDxf, which throws on a null, blank or invalid layer name, this stub accepts
        /// any name.
        /// </summary>
        public Layer(string Name)
        {
            this.Name = Name;
            Color = new AciColor(7);
        }

        public string Name { get; private set; }
        public AciColor Color { get; set; }
    }

    public class TextStyle
    {
        public TextStyle(string Name, string FontFile)
        {
            this.Name = Name;
            this.FontFile = FontFile;
        }

        public string Name { get; private set; }
        public string FontFile { get; private set; }

        public string FontNameWithoutExtension
        {
            get { return Path.GetFileNameWithoutExtension(FontFile); }
        }
    }
}

namespace netDxf.Collections
{
    // Capas del documento, en orden de alta; los nombres no distinguen mayúsculas (como en AutoCAD).
    public class Layers : IEnumerable<Layer>
    {
        private readonly List<Layer> m_Layers = new List<Layer>();

        public int Count
        {
            get { return m_Layers.Count; }
        }

        public Layer this[string Name]
        {
            get { return m_Layers.Find(L => String.Equals(L.Name, Name, StringComparison.OrdinalIgnoreCase)); }
        }

        public Layer Add(Layer L)
        {
            Layer Found = this[L.Name];
            if (Found != null)
                return Found;
            m_Layers.Add(L);
            return L;
        }

        public IEnumerator<Layer> GetEnumerator()
        {
            return m_Layers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
