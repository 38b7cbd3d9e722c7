// Sustituto de la biblioteca netDxf (no disponible en el registro de paquetes):
// sólo las entidades y miembros que usa ePlanos, escritos a partir de sus llamadas.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using netDxf.Tables;

namespace netDxf
{
    // Coordenadas de un punto del dibujo:
    public struct Vector3
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3(double X, double Y, double Z)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
        }
    }

    // Color por índice de AutoCAD (ACI): 0 = por bloque, 256 = por capa.
    public class AciColor
    {
        private static readonly int[] ACI_BASIC = { 0xFFFFFF, 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF,
            0xFF00FF, 0xFFFFFF, 0x808080, 0xC0C0C0 };
        private static readonly double[] ACI_VALUE = { 1.0, 0.8, 0.6, 0.5, 0.3 };

        public AciColor(short Index)
        {
            this.Index = Index;
        }

        public short Index { get; private set; }

        public bool IsByLayer
        {
            get { return Index == 256; }
        }

        /// <summary>
        /// This stub works the RGB value out by a formula from the index, while netDxf takes it
        /// from a fixed table of the AutoCAD palette, so some shades may not match.
        /// </summary>
        public Color ToColor()
        {
            if (Index <= 9)
                return Color.FromArgb(255, Color.FromArgb(ACI_BASIC[Index]));
            if (Index >= 250)
            {
                int nGray = Math.Min(255, 51 + (Index - 250) * 41);
                return Color.FromArgb(nGray, nGray, nGray);
            }

            // 10 a 249: tono cada 15 grados, brillo según el par, y los impares más pálidos:
            double nHue = (Index / 10 - 1) * 15.0;
            double nVal = ACI_VALUE[(Index % 10) / 2];
            double nSat = (Index % 2 == 0) ? 1.0 : 0.5;
            return Color.FromArgb(HsvChannel(5, nHue, nVal, nSat), HsvChannel(3, nHue, nVal, nSat), HsvChannel(1, nHue, nVal, nSat));
        }

        private static int HsvChannel(int N, double Hue, double Val, double Sat)
        {
            double k = (N + Hue / 60) % 6;
            return (int)Math.Round(255 * Val * (1 - Sat * Math.Max(0, Math.Min(Math.Min(k, 4 - k), 1))));
        }
    }
}

namespace netDxf.Entities
{
    public enum TextAlignment
    {
        TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight,
        BottomLeft, BottomCenter, BottomRight, BaselineLeft, BaselineCenter, BaselineRight,
        Aligned, Middle, Fit
    }

    public enum MTextAttachmentPoint
    {
        TopLeft = 1, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight
    }

    // Entidad base: capa, color y copia.
    public abstract class EntityObject
    {
        protected EntityObject()
        {
            Color = new AciColor(256);
        }

        /// <summary>
        /// Layer starts out null in this stub, whereas netDxf puts a new entity on the default
        /// layer "0".
        /// </summary>
        public Layer Layer { get; set; }
        public AciColor Color { get; set; }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class Point : EntityObject
    {
        public Vector3 Location;
    }

    public class Line : EntityObject
    {
        public Vector3 StartPoint;
        public Vector3 EndPoint;
    }

    public class Text : EntityObject
    {
        public Text()
        {
            Value = "";
            Height = 1;
            WidthFactor = 1;
            Alignment = TextAlignment.BaselineLeft;
        }

        public Vector3 Position;
        public string Value { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }
        public double WidthFactor { get; set; }
        public TextStyle Style { get; set; }
        public TextAlignment Alignment { get; set; }
    }

    public class MText : EntityObject
    {
        public MText()
        {
            Value = "";
            Height = 1;
            AttachmentPoint = MTextAttachmentPoint.TopLeft;
        }

        public Vector3 Position;
        public string Value { get; set; }       // Texto con sus códigos de formato.
        public double Height { get; set; }
        public double Rotation { get; set; }
        public double RectangleWidth { get; set; }
        public TextStyle Style { get; set; }
        public MTextAttachmentPoint AttachmentPoint { get; set; }

        // El texto sin códigos de formato; \P es un salto de línea:
        public string PlainText()
        {
            StringBuilder sb = new StringBuilder();
            string s = Value;
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (c == '{' || c == '}')
                {
                    i++;
                    continue;
                }
                if (c != '\\' || i + 1 >= s.Length)
                {
                    sb.Append(c);
                    i++;
                    continue;
                }

                char cCode = s[i + 1];
                i += 2;
                if (cCode == 'P')
                    sb.Append(Environment.NewLine);
                else if (cCode == '~')
                    sb.Append(' ');
                else if (cCode == '\\' || cCode == '{' || cCode == '}')
                    sb.Append(cCode);
                else if ("fFHWQTACcpS".IndexOf(cCode) >= 0)
                {
                    // Código con argumento terminado en ';' (en \S, el apilado "a^b" queda como "a/b"):
                    int nEnd = s.IndexOf(';', i);
                    if (nEnd < 0)
                        nEnd = s.Length;
                    if (cCode == 'S')
                        sb.Append(s.Substring(i, nEnd - i).Replace('^', '/').Replace('#', '/'));
                    i = nEnd + 1;
                }
                // Los demás (\L, \l, \O, \o, \K, \k...) sólo cambian el estilo y se omiten.
            }
            return sb.ToString();
        }
    }

    public class PolylineVertex
    {
        public Vector3 Location;
    }

    public class Polyline : EntityObject
    {
        public Polyline()
        {
            Vertexes = new List<PolylineVertex>();
        }

        public List<PolylineVertex> Vertexes { get; private set; }
        public bool IsClosed { get; set; }

        public override object Clone()
        {
            Polyline Copy = (Polyline)MemberwiseClone();
            Copy.Vertexes = new List<PolylineVertex>(Vertexes);
            return Copy;
        }
    }

    /// <summary>
    /// In netDxf, LwPolyline is a separate entity with 2D vertices that carry bulge values; here it
    /// just inherits the 3D vertex list and closing flag of Polyline.
    /// </summary>
    public class LwPolyline : Polyline
    {
    }
}
