// Sustituto de la biblioteca netDxf (no disponible en el registro de paquetes):
// lee y escribe DXF ASCII (código de página 1252) con las capas, los estilos de texto
// y las entidades que usa ePlanos; las demás entidades y secciones se pasan por alto.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using netDxf.Collections;
using netDxf.Entities;
using netDxf.Tables;

namespace netDxf
{
    public class DxfDocument
    {
        private readonly List<EntityObject> m_Entities = new List<EntityObject>();
        private readonly List<TextStyle> m_Styles = new List<TextStyle>();

        public DxfDocument()
        {
            Layers = new Layers();
        }

        public Layers Layers { get; private set; }

        public IEnumerable<Point> Points { get { return m_Entities.OfType<Point>(); } }
        public IEnumerable<Text> Texts { get { return m_Entities.OfType<Text>(); } }
        public IEnumerable<MText> MTexts { get { return m_Entities.OfType<MText>(); } }
        public IEnumerable<Line> Lines { get { return m_Entities.OfType<Line>(); } }
        public IEnumerable<Polyline> Polylines { get { return m_Entities.OfType<Polyline>().Where(P => !(P is LwPolyline)); } }
        public IEnumerable<LwPolyline> LwPolylines { get { return m_Entities.OfType<LwPolyline>(); } }

        public void AddEntity(EntityObject Entity)
        {
            Entity.Layer = Layers.Add(Entity.Layer);
            m_Entities.Add(Entity);
        }

        #region Lectura

        /// <summary>
        /// This stub reads only ASCII DXF and always decodes it as code page 1252. netDxf also
        /// reads binary DXF and chooses the text encoding from the file's header and version.
        /// </summary>
        public static DxfDocument Load(string FileName)
        {
            // Pares código de grupo / valor:
            string[] Lines = File.ReadAllLines(FileName, Encoding.GetEncoding(1252));
            List<int> Codes = new List<int>();
            List<string> Values = new List<string>();
            int i, nCode;
            for (i = 0; i + 1 < Lines.Length; i += 2)
            {
                if (!Int32.TryParse(Lines[i].Trim(), out nCode))
                    throw new FormatException("El archivo no es un DXF ASCII: código de grupo inválido en la línea " + (i + 1) + ".");
                Codes.Add(nCode);
                Values.Add(Lines[i + 1]);
            }

            DxfDocument Doc = new DxfDocument();
            bool bSection = false;
            int n = Codes.Count;
            i = 0;
            while (i < n)
            {
                if (!(Codes[i] == 0 && Values[i].Trim() == "SECTION" && i + 1 < n && Codes[i + 1] == 2))
                {
                    i++;
                    continue;
                }

                bSection = true;
                string sSection = Values[i + 1].Trim();
                i += 2;
                while (i < n && !(Codes[i] == 0 && Values[i].Trim() == "ENDSEC"))
                {
                    if (Codes[i] != 0)
                    {
                        i++;
                        continue;
                    }

                    string sType = Values[i].Trim();
                    int nEnd = NextRecord(Codes, i + 1);
                    if (sSection == "TABLES")
                        Doc.ReadTableEntry(sType, Codes, Values, i + 1, nEnd);
                    else if (sSection == "ENTITIES")
                        nEnd = Doc.ReadEntity(sType, Codes, Values, i + 1, nEnd);
                    i = nEnd;
                }
            }

            if (!bSection)
                throw new FormatException("El archivo no es un DXF: no contiene secciones.");
            return Doc;
        }

        private static int NextRecord(List<int> Codes, int From)
        {
            while (From < Codes.Count && Codes[From] != 0)
                From++;
            return From;
        }

        private static double Num(string Value)
        {
            return Double.Parse(Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static string Find(List<int> Codes, List<string> Values, int From, int To, int Code, string Default)
        {
            for (int i = From; i < To; i++)
            {
                if (Codes[i] == Code)
                    return Values[i];
            }
            return Default;
        }

        private static Vector3 FindPoint(List<int> Codes, List<string> Values, int From, int To, int CodeX)
        {
            return new Vector3(Num(Find(Codes, Values, From, To, CodeX, "0")), Num(Find(Codes, Values, From, To, CodeX + 10, "0")),
                Num(Find(Codes, Values, From, To, CodeX + 20, "0")));
        }

        private void ReadTableEntry(string Type, List<int> Codes, List<string> Values, int From, int To)
        {
            string sName = Find(Codes, Values, From, To, 2, "");
            if (Type == "LAYER")
                Layers.Add(new Layer(sName)).Color = new AciColor(Math.Abs((short)Num(Find(Codes, Values, From, To, 62, "7"))));
            else if (Type == "STYLE" && GetStyle(sName, false) == null)
                m_Styles.Add(new TextStyle(sName, Find(Codes, Values, From, To, 3, "")));
        }

        private TextStyle GetStyle(string Name, bool Create)
        {
            TextStyle Style = m_Styles.Find(S => String.Equals(S.Name, Name, StringComparison.OrdinalIgnoreCase));
            if (Style == null && Create)
            {
                Style = new TextStyle(Name, "simplex.shx");
                m_Styles.Add(Style);
            }
            return Style;
        }

        // Lee la entidad de los grupos [From, To); devuelve dónde sigue la lectura:
        private int ReadEntity(string Type, List<int> Codes, List<string> Values, int From, int To)
        {
            EntityObject Entity;
            int nNext = To;
            int i;

            switch (Type)
            {
                case "POINT":
                    Entity = new Point { Location = FindPoint(Codes, Values, From, To, 10) };
                    break;

                case "LINE":
                    Entity = new Line { StartPoint = FindPoint(Codes, Values, From, To, 10), EndPoint = FindPoint(Codes, Values, From, To, 11) };
                    break;

                case "TEXT":
                    int nH = (int)Num(Find(Codes, Values, From, To, 72, "0"));
                    int nV = (int)Num(Find(Codes, Values, From, To, 73, "0"));
                    bool bAligned = (nH != 0 || nV != 0) && Find(Codes, Values, From, To, 11, null) != null;
                    Entity = new Text
                    {
                        Position = FindPoint(Codes, Values, From, To, bAligned ? 11 : 10),
                        Value = Find(Codes, Values, From, To, 1, ""),
                        Height = Num(Find(Codes, Values, From, To, 40, "1")),
                        Rotation = Num(Find(Codes, Values, From, To, 50, "0")),
                        WidthFactor = Num(Find(Codes, Values, From, To, 41, "1")),
                        Style = GetStyle(Find(Codes, Values, From, To, 7, "Standard"), true),
                        Alignment = (TextAlignment)(nH >= 3 ? 9 + nH : (3 - nV) * 3 + nH)
                    };
                    break;

                case "MTEXT":
                    StringBuilder sbText = new StringBuilder();
                    for (i = From; i < To; i++)
                    {
                        if (Codes[i] == 3 || Codes[i] == 1)
                            sbText.Append(Values[i]);
                    }
                    Entity = new MText
                    {
                        Position = FindPoint(Codes, Values, From, To, 10),
                        Value = sbText.ToString(),
                        Height = Num(Find(Codes, Values, From, To, 40, "1")),
                        RectangleWidth = Num(Find(Codes, Values, From, To, 41, "0")),
                        // El giro viene en radianes (50) o como vector de dirección (11, 21):
                        Rotation = Find(Codes, Values, From, To, 50, null) != null ? Num(Find(Codes, Values, From, To, 50, "0")) * 180 / Math.PI :
                            Math.Atan2(Num(Find(Codes, Values, From, To, 21, "0")), Num(Find(Codes, Values, From, To, 11, "1"))) * 180 / Math.PI,
                        AttachmentPoint = (MTextAttachmentPoint)(int)Num(Find(Codes, Values, From, To, 71, "1")),
                        Style = GetStyle(Find(Codes, Values, From, To, 7, "Standard"), true)
                    };
                    break;

                case "LWPOLYLINE":
                    LwPolyline LwPoly = new LwPolyline();
                    double nElev = Num(Find(Codes, Values, From, To, 38, "0"));
                    for (i = From; i < To; i++)
                    {
                        if (Codes[i] == 10)
                            LwPoly.Vertexes.Add(new PolylineVertex { Location = new Vector3(Num(Values[i]), 0, nElev) });
                        else if (Codes[i] == 20 && LwPoly.Vertexes.Count > 0)
                            LwPoly.Vertexes[LwPoly.Vertexes.Count - 1].Location.Y = Num(Values[i]);
                    }
                    Entity = LwPoly;
                    break;

                case "POLYLINE":
                    Polyline Poly = new Polyline();
                    // Los vértices siguen como entidades VERTEX hasta el SEQEND:
                    while (nNext < Codes.Count && Values[nNext].Trim() == "VERTEX")
                    {
                        int nVertexEnd = NextRecord(Codes, nNext + 1);
                        Poly.Vertexes.Add(new PolylineVertex { Location = FindPoint(Codes, Values, nNext + 1, nVertexEnd, 10) });
                        nNext = nVertexEnd;
                    }
                    if (nNext < Codes.Count && Values[nNext].Trim() == "SEQEND")
                        nNext = NextRecord(Codes, nNext + 1);
                    Entity = Poly;
                    break;

                default:
                    return nNext;
            }

            Polyline AnyPoly = Entity as Polyline;
            if (AnyPoly != null)
                AnyPoly.IsClosed = ((int)Num(Find(Codes, Values, From, To, 70, "0")) & 1) != 0;
            Entity.Layer = Layers.Add(new Layer(Find(Codes, Values, From, To, 8, "0")));
            Entity.Color = new AciColor((short)Num(Find(Codes, Values, From, To, 62, "256")));
            m_Entities.Add(Entity);
            return nNext;
        }

        #endregion

        #region Escritura

        // Escribe un DXF ASCII; empieza con un comentario 999 de dos líneas.
        public void Save(string FileName, bool IsBinary)
        {
            List<TextStyle> Styles = new List<TextStyle>();
            foreach (EntityObject Entity in m_Entities)
            {
                TextStyle Style = (Entity is Text) ? ((Text)Entity).Style : (Entity is MText) ? ((MText)Entity).Style : null;
                if (Style != null && !Styles.Contains(Style))
                    Styles.Add(Style);
            }

            using (StreamWriter w = new StreamWriter(FileName, false, Encoding.GetEncoding(1252)))
            {
                Write(w, 999, "ePlanos DXF");
                Write(w, 0, "SECTION");
                Write(w, 2, "TABLES");
                Write(w, 0, "TABLE");
                Write(w, 2, "LAYER");
                Write(w, 70, Layers.Count);
                foreach (Layer L in Layers)
                {
                    Write(w, 0, "LAYER");
                    Write(w, 2, L.Name);
                    Write(w, 70, 0);
                    Write(w, 62, L.Color.Index);
                    // Every layer is written with the CONTINUOUS linetype in this stub; netDxf
                    // writes each layer's own linetype.
                    Write(w, 6, "CONTINUOUS");
                }
                Write(w, 0, "ENDTAB");
                Write(w, 0, "TABLE");
                Write(w, 2, "STYLE");
                Write(w, 70, Styles.Count);
                foreach (TextStyle S in Styles)
                {
                    Write(w, 0, "STYLE");
                    Write(w, 2, S.Name);
                    Write(w, 70, 0);
                    Write(w, 3, S.FontFile);
                }
                Write(w, 0, "ENDTAB");
                Write(w, 0, "ENDSEC");

                Write(w, 0, "SECTION");
                Write(w, 2, "ENTITIES");
                foreach (EntityObject Entity in m_Entities)
                    WriteEntity(w, Entity);
                Write(w, 0, "ENDSEC");
                Write(w, 0, "EOF");
            }
        }

        private static void Write(StreamWriter w, int Code, object Value)
        {
            w.WriteLine(Code.ToString().PadLeft(3));
            w.WriteLine(Convert.ToString(Value is double ? ((double)Value).ToString("R", CultureInfo.InvariantCulture) : Value,
                CultureInfo.InvariantCulture));
        }

        private static void WritePoint(StreamWriter w, int CodeX, Vector3 P)
        {
            Write(w, CodeX, P.X);
            Write(w, CodeX + 10, P.Y);
            Write(w, CodeX + 20, P.Z);
        }

        private static void WriteEntity(StreamWriter w, EntityObject Entity)
        {
            string sType = (Entity is Point) ? "POINT" : (Entity is Line) ? "LINE" : (Entity is Text) ? "TEXT" :
                (Entity is MText) ? "MTEXT" : (Entity is LwPolyline) ? "LWPOLYLINE" : "POLYLINE";
            Write(w, 0, sType);
            Write(w, 8, Entity.Layer.Name);
            if (!Entity.Color.IsByLayer)
                Write(w, 62, Entity.Color.Index);

            switch (sType)
            {
                case "POINT":
                    WritePoint(w, 10, ((Point)Entity).Location);
                    break;

                case "LINE":
                    WritePoint(w, 10, ((Line)Entity).StartPoint);
                    WritePoint(w, 11, ((Line)Entity).EndPoint);
                    break;

                case "TEXT":
                    Text T = (Text)Entity;
                    int nAlign = (int)T.Alignment;
                    WritePoint(w, 10, T.Position);
                    Write(w, 40, T.Height);
                    Write(w, 1, T.Value);
                    Write(w, 50, T.Rotation);
                    Write(w, 41, T.WidthFactor);
                    Write(w, 7, T.Style.Name);
                    Write(w, 72, nAlign >= 12 ? nAlign - 9 : nAlign % 3);
                    WritePoint(w, 11, T.Position);
                    Write(w, 73, nAlign >= 12 ? 0 : 3 - nAlign / 3);
                    break;

                case "MTEXT":
                    MText M = (MText)Entity;
                    WritePoint(w, 10, M.Position);
                    Write(w, 40, M.Height);
                    Write(w, 41, M.RectangleWidth);
                    Write(w, 71, (int)M.AttachmentPoint);
                    // El texto va en trozos de 250 caracteres: los primeros con el código 3 y el último con el 1.
                    string sText = M.Value;
                    for (; sText.Length > 250; sText = sText.Substring(250))
                        Write(w, 3, sText.Substring(0, 250));
                    Write(w, 1, sText);
                    Write(w, 7, M.Style.Name);
                    Write(w, 50, M.Rotation * Math.PI / 180);
                    break;

                case "LWPOLYLINE":
                    LwPolyline LwPoly = (LwPolyline)Entity;
                    Write(w, 90, LwPoly.Vertexes.Count);
                    Write(w, 70, LwPoly.IsClosed ? 1 : 0);
                    Write(w, 38, LwPoly.Vertexes.Count > 0 ? LwPoly.Vertexes[0].Location.Z : 0.0);
                    foreach (PolylineVertex V in LwPoly.Vertexes)
                    {
                        Write(w, 10, V.Location.X);
                        Write(w, 20, V.Location.Y);
                    }
                    break;

                default:
                    Polyline Poly = (Polyline)Entity;
                    Write(w, 66, 1);
                    Write(w, 70, Poly.IsClosed ? 1 : 0);
                    WritePoint(w, 10, new Vector3(0, 0, 0));
                    foreach (PolylineVertex V in Poly.Vertexes)
                    {
                        Write(w, 0, "VERTEX");
                        Write(w, 8, Entity.Layer.Name);
                        WritePoint(w, 10, V.Location);
                    }
                    Write(w, 0, "SEQEND");
                    Write(w, 8, Entity.Layer.Name);
                    break;
            }
        }

        #endregion
    }
}
