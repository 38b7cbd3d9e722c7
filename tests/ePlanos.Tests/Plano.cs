/*
 * Test helpers that build a disposable working directory, write a small DXF drawing and open it
 * the way the application does. NewWorkDir prepares the directory and makes it current; Write
 * produces the drawing through DxfText, whose coordinates are all shifted by X0 and Y0. Open loads
 * that file and hands it to a DXFRenderer, using a CfgMgr from OpenCfg, which must be called after
 * NewWorkDir. Call, Get, Set and AnsweringBoxes reach into form internals and answer message boxes
 * during a test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using netDxf;
using netDxf.Tables;

namespace ePlanos.Tests
{
    // Ayudas de las pruebas: un directorio de trabajo con el ePlanos.cfg de distribución
    // (y sin ePlanos.pol), un plano de prueba y la apertura tal como la hace MainF.DoOpen.
    static class Plano
    {
        /// <summary>
        /// DxfText adds X0 and Y0 to every coordinate it writes, so the drawings below use small
        /// local coordinates that land far from the origin.
        /// </summary>
        public const double X0 = 500000;
        public const double Y0 = 2100000;

        /// <summary>
        /// The order here defines the indices returned by Idx and ReqLayers, and it is also the
        /// order in which End writes the layer table.
        /// </summary>
        public static readonly string[] LAYERS = { "0", "PREDIOS", "PREDIOS_ID", "MANZANAS", "MANZANAS_ID", "CALLES", "CALLES_ID", "COTAS" };

        public static string NewWorkDir()
        {
            // A GUID suffix gives each test its own directory, so parallel or repeated runs never
            // share a configuration.
            string sDir = Path.Combine(Path.GetTempPath(), "ePlanosTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            string sBin = Path.GetDirectoryName(typeof(Plano).Assembly.Location);
            File.Copy(Path.Combine(sBin, "ePlanos.cfg"), Path.Combine(sDir, "ePlanos.cfg"));
            // Changing the current directory affects the whole process, so every later relative
            // path resolves inside the new directory.
            Directory.SetCurrentDirectory(sDir);
            return sDir;
        }

        // Dos manzanas de dos predios cada una, con una calle entre ellas y otra al sur;
        // el predio 2 de MZ-B tiene la esquina noreste redondeada (radio 8, seis lados) y,
        // con WithAllPredIDs falso, un ID en blanco.
        public static string Write(string Dir, bool WithAllPredIDs = true)
        {
            DxfText d = new DxfText();
            // The boundary starts at the north-west corner (80,20) and runs east to (92,20), where
            // the rounded corner begins.
            List<double> Round = new List<double> { 80, 20, 92, 20 };
            for (int i = 1; i <= 6; i++)
            {
                // Angles step from 75° down to 0° in 15° steps around the centre (92,12). For
                // example, i=1 gives about (94.07,19.73) and i=6 gives (100,12), which closes the
                // arc at the east side.
                double a = Math.PI / 2 - i * Math.PI / 12;
                Round.Add(92 + 8 * Math.Cos(a));
                Round.Add(12 + 8 * Math.Sin(a));
            }
            Round.AddRange(new double[] { 100, 0, 80, 0 });

            d.LwPoly("PREDIOS", true, 0, 0, 20, 0, 20, 20, 0, 20);
            d.LwPoly("PREDIOS", true, 20, 0, 40, 0, 40, 20, 20, 20);
            d.LwPoly("PREDIOS", true, 60, 0, 80, 0, 80, 20, 60, 20);
            d.LwPoly("PREDIOS", true, Round.ToArray());
            d.Text("PREDIOS_ID", 10, 10, "1");
            d.Text("PREDIOS_ID", 30, 10, "2");
            d.Text("PREDIOS_ID", 70, 10, "1");
            d.Text("PREDIOS_ID", 88, 8, WithAllPredIDs ? "2" : " ");
            d.LwPoly("MANZANAS", true, 0, 0, 40, 0, 40, 20, 0, 20);
            // The predio outline is reused for the manzana: the leading (80,20) is replaced by
            // (60,0),(60,20), and the trailing (80,0) is dropped, so the block spans x 60..100
            // with the same rounded corner.
            Round.RemoveRange(0, 2);
            Round.InsertRange(0, new double[] { 60, 0, 60, 20 });
            Round.RemoveRange(Round.Count - 2, 2);
            d.LwPoly("MANZANAS", true, Round.ToArray());
            d.Text("MANZANAS_ID", 5, 15, "MZ-A");
            d.Text("MANZANAS_ID", 65, 15, "MZ-B");
            d.Line("CALLES", 50, -10, 50, 30);
            d.LwPoly("CALLES", false, -10, -10, 110, -10);
            d.Text("CALLES_ID", 50.5, 10, "CALLE JUAREZ");
            d.Text("CALLES_ID", 30, -9.5, "AV. HIDALGO");
            d.Line("COTAS", 0, 22, 40, 22);
            d.Text("COTAS", 20, 23, "40.00");

            string sFile = Path.Combine(Dir, "plano.dxf");
            // Code page 1252 is used so the file's bytes match the Windows-1252 encoding.
            File.WriteAllText(sFile, d.End(), Encoding.GetEncoding(1252));
            return sFile;
        }

        public static int Idx(string Layer)
        {
            // Returns -1 for a name not in LAYERS.
            return Array.IndexOf(LAYERS, Layer);
        }

        // Apertura como en MainF.DoOpen: el documento, las listas de capas y visibilidades y el renderer.
        public static DXFRenderer Open(CfgMgr Cfg, string FileName, out DxfDocument DXF, out List<bool> LayerVis,
            out List<List<bool>> LayerEntityLayerVis, out DrawPanel DP)
        {
            DXF = DxfDocument.Load(FileName);
            List<string> Names = new List<string>();
            List<int> Idxs = new List<int>();
            LayerVis = new List<bool>();
            LayerEntityLayerVis = new List<List<bool>>();
            List<bool> EntityVis = new List<bool>();
            // There are eight entity-type visibility flags, all set to visible.
            for (int i = 0; i < 8; i++)
                EntityVis.Add(true);
            foreach (Layer L in DXF.Layers)
            {
                // Each layer's index is its position in DXF.Layers order.
                Idxs.Add(Names.Count);
                Names.Add(L.Name);
                LayerVis.Add(true);
                // Each layer gets its own copy of EntityVis, so changing one layer's flags does
                // not affect the shared list or the other layers.
                LayerEntityLayerVis.Add(new List<bool>(EntityVis));
            }

            DP = new DrawPanel();
            DP.Size = new System.Drawing.Size(800, 600);
            // The renderer receives four cursors. Every slot holds the current cursor, because a
            // test draws nothing on screen.
            List<Cursor> Cursors = new List<Cursor> { Cursor.Current, Cursor.Current, Cursor.Current, Cursor.Current };
            DXFRenderer Rend = new DXFRenderer();
            Rend.Open(Cfg, DXF, Names, Idxs, LayerVis, EntityVis, LayerEntityLayerVis, DP, null,
                new ToolStripStatusLabel(), new ToolStripStatusLabel(), new SizeablePanel(), new Timer(), Cursors);
            return Rend;
        }

        public static DXFRenderer Open(CfgMgr Cfg, string FileName)
        {
            DxfDocument DXF;
            List<bool> LayerVis;
            List<List<bool>> LayerEntityLayerVis;
            DrawPanel DP;
            return Open(Cfg, FileName, out DXF, out LayerVis, out LayerEntityLayerVis, out DP);
        }

        public static CfgMgr OpenCfg()
        {
            CfgMgr Cfg = new CfgMgr();
            // Any nonzero result counts as failure; the exception message names the file that
            // could not be read.
            if (Cfg.Open() != 0)
                throw new InvalidOperationException("ePlanos.cfg");
            return Cfg;
        }

        public static List<int> ReqLayers()
        {
            // These are positions in LAYERS, not in the loaded document; layers 0 and COTAS are
            // left out.
            return new List<int> { Idx("PREDIOS"), Idx("PREDIOS_ID"), Idx("MANZANAS"), Idx("MANZANAS_ID"), Idx("CALLES"), Idx("CALLES_ID") };
        }

        // Miembros privados de las formas:
        public static object Call(object Obj, string Method, params object[] Args)
        {
            // GetMethod throws if the name is overloaded. If no method matches it returns null,
            // and the call then fails with a NullReferenceException.
            return Obj.GetType().GetMethod(Method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Obj, Args);
        }

        public static T Get<T>(object Obj, string Field)
        {
            // Only fields visible on the runtime type are found; a private field declared on a
            // base class returns null here.
            return (T)Obj.GetType().GetField(Field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Obj);
        }

        public static void Set(object Obj, string Field, object Value)
        {
            Obj.GetType().GetField(Field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Obj, Value);
        }

        // Ejecuta Action contestando con Answer cada MessageBox que aparezca; devuelve sus textos.
        public static List<string> AnsweringBoxes(DialogResult Answer, Action Action)
        {
            List<string> Texts = new List<string>();
            // A Windows Forms timer ticks through the message loop. It therefore fires while
            // Action sits inside a modal message box loop, every 100 ms.
            Timer t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // OpenForms is copied first because closing a form during enumeration would change
                // the collection.
                foreach (Form f in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                {
                    if (f.GetType().Name != "MessageBoxForm")
                        continue;
                    Texts.Add(f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f) as string);
                    // Setting DialogResult on a modal form closes it, and the pending show call
                    // then returns Answer.
                    f.DialogResult = Answer;
                }
            };
            t.Start();
            try
            {
                Action();
            }
            finally
            {
                // The timer stops even if Action throws, so it cannot answer boxes in a later
                // test.
                t.Stop();
                t.Dispose();
            }
            return Texts;
        }
    }

    // Escritor mínimo de DXF para los planos de prueba:
    class DxfText
    {
        private readonly StringBuilder m_sbEntities = new StringBuilder();

        private void G(StringBuilder sb, int Code, object Value)
        {
            // Each DXF group takes two CRLF lines, the code and then its value. InvariantCulture
            // keeps '.' as the decimal separator.
            sb.Append(Code).Append("\r\n").Append(Convert.ToString(Value, CultureInfo.InvariantCulture)).Append("\r\n");
        }

        public void LwPoly(string Layer, bool Closed, params double[] XY)
        {
            G(m_sbEntities, 0, "LWPOLYLINE");
            G(m_sbEntities, 8, Layer);
            // Group 90 is the vertex count, so 10 values give 5 vertices, and group 70 flag 1
            // marks the polyline closed.
            G(m_sbEntities, 90, XY.Length / 2);
            G(m_sbEntities, 70, Closed ? 1 : 0);
            for (int i = 0; i < XY.Length; i += 2)
            {
                G(m_sbEntities, 10, Plano.X0 + XY[i]);
                G(m_sbEntities, 20, Plano.Y0 + XY[i + 1]);
            }
        }

        public void Line(string Layer, double X1, double Y1, double X2, double Y2)
        {
            G(m_sbEntities, 0, "LINE");
            G(m_sbEntities, 8, Layer);
            G(m_sbEntities, 10, Plano.X0 + X1);
            G(m_sbEntities, 20, Plano.Y0 + Y1);
            G(m_sbEntities, 11, Plano.X0 + X2);
            G(m_sbEntities, 21, Plano.Y0 + Y2);
        }

        public void Text(string Layer, double X, double Y, string Value)
        {
            G(m_sbEntities, 0, "TEXT");
            G(m_sbEntities, 8, Layer);
            G(m_sbEntities, 10, Plano.X0 + X);
            G(m_sbEntities, 20, Plano.Y0 + Y);
            // Group 40 gives every text a height of 1.5 drawing units.
            G(m_sbEntities, 40, 1.5);
            G(m_sbEntities, 1, Value);
        }

        public string End()
        {
            StringBuilder sb = new StringBuilder();
            // The output has only a TABLES section with the layer table, where group 62 gives each
            // layer colour 7, then the buffered ENTITIES section and EOF.
            G(sb, 0, "SECTION");
            G(sb, 2, "TABLES");
            G(sb, 0, "TABLE");
            G(sb, 2, "LAYER");
            foreach (string sLayer in Plano.LAYERS)
            {
                G(sb, 0, "LAYER");
                G(sb, 2, sLayer);
                G(sb, 62, 7);
            }
            G(sb, 0, "ENDTAB");
            G(sb, 0, "ENDSEC");
            G(sb, 0, "SECTION");
            G(sb, 2, "ENTITIES");
            sb.Append(m_sbEntities);
            G(sb, 0, "ENDSEC");
            G(sb, 0, "EOF");
            return sb.ToString();
        }
    }
}
