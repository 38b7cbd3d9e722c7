/*
 * xUnit tests for lot descriptions, lot lookup by coordinates, curve loading and drawing, and the
 * CurveRecognizer. Most tests write a fresh plan into a new working directory with the Plano
 * helpers, open it into a DXFRenderer and run a PredDescr over it, then check the text and .crv
 * files it leaves in the "plano" folder next to the DXF. The window tests fill private MainF
 * fields through reflection and call its handlers directly, so a renamed field or method breaks
 * them at run time, not at build time. The CurveRecognizer tests need no files and check its
 * parts, centres, radii and sense directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace ePlanos.Tests
{
    
    /// <summary>
    /// Each test builds its own directory and config, so tests share no state through fields.
    /// </summary>
    public class DescrTests
    {
        // Como MainF.DoCreateDescrPred: abrir la descripción sobre el renderer y procesarla.
        private static PredDescr Describe(CfgMgr Cfg, DXFRenderer Rend, string File)
        {
            // Open must return 0 here; any other code is an error number that GetErrStr turns into
            // a message, as the missing-ID test shows.
            PredDescr D = new PredDescr();
            Assert.Equal(0, D.Open(Cfg, Rend, File, Plano.ReqLayers(), 1.0));
            // Process is what writes the .txt and .crv files; callers that only check those files
            // close the descriptor right away.
            D.Process();
            return D;
        }

        private static string Read(string File)
        {
            // The descriptions are read as Windows-1252, so characters such as ° in the expected
            // strings compare as written.
            return System.IO.File.ReadAllText(File, Encoding.GetEncoding(1252));
        }

        [Fact]
        public void J6_CreateDescriptions_OneFilePerLot()
        {
            // Every run gets a new directory, so files from earlier runs can't satisfy the
            // file-list assertion.
            string sDir = Plano.NewWorkDir();
            string sFile = Plano.Write(sDir);
            CfgMgr Cfg = Plano.OpenCfg();
            Describe(Cfg, Plano.Open(Cfg, sFile), sFile).Close();

            string sOut = Path.Combine(sDir, "plano");
            // Ordinal sorting gives the same order on every culture; only MZ-B_2, the lot with the
            // rounded corner, gets a .crv file.
            Assert.Equal(new[] { "MZ-A_1.txt", "MZ-A_2.txt", "MZ-B_1.txt", "MZ-B_2.crv", "MZ-B_2.txt" },
                Directory.GetFiles(sOut).Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal));

            string sA1 = Read(Path.Combine(sOut, "MZ-A_1.txt"));
            Assert.StartsWith("PREDIO 1 DE MZ-A.", sA1);
            Assert.Contains("SUPERFICIE = 400.00 METROS CUADRADOS.", sA1);
            Assert.Contains("PERIMETRO = 80.00 METROS.", sA1);
            Assert.Contains("VERTICE 1:\t(500000.00, 2100020.00)", sA1);
            Assert.Contains("LADO 1 (VERTICES 1-2): 20.00 METROS, RUMBO N 90°00'00.0'' E", sA1);
            Assert.Contains("LADO 2 (VERTICES 2-3): 20.00 METROS, RUMBO S 00°00'00.0'' E", sA1);
            // Carriage returns are dropped so the check holds whether lines end in CRLF or LF.
            Assert.Contains("\tAL ESTE EN DIRECCION N 90°00'00.0'' E:\n\t\tCOLINDA CON PREDIO 2 DE LA MISMA MANZANA", sA1.Replace("\r", ""));
            Assert.Contains("\tAL SUR EN DIRECCION S 00°00'00.0'' E:\n\t\tCOLINDA CON AV. HIDALGO", sA1.Replace("\r", ""));
            // A lot made only of straight sides must have no curve section.
            Assert.DoesNotContain("CURVA", sA1);

            // El predio de la esquina redondeada: la calle al este y la curva con su archivo .crv:
            string sB2 = Read(Path.Combine(sOut, "MZ-B_2.txt"));
            Assert.Contains("COLINDA CON PREDIO 1 DE LA MISMA MANZANA", sB2);
            Assert.Contains("- CURVAS -", sB2);
            // These assertions pin the arc's sense, radius, centre, start angle and sweep as
            // written to the description.
            Assert.Contains("SE APROXIMA CON UN ARCO DE CIRCULO CONVEXO", sB2);
            Assert.Contains("DE RADIO 8.00 METROS CON EL CENTRO EN (500092.00, 2100012.00)", sB2);
            Assert.Contains("INICIAL: 270.00°, MAGNITUD: 90.00°", sB2);
            string sA2 = Read(Path.Combine(sOut, "MZ-A_2.txt"));
            // Lot 2 of block A has the street on its east side, not a neighbouring lot.
            Assert.Contains("\tAL ESTE EN DIRECCION N 90°00'00.0'' E:\n\t\tCOLINDA CON CALLE JUAREZ", sA2.Replace("\r", ""));

            // Desde la ventana, con una descripción abierta en otro programa: el error sale y la ventana vuelve a habilitarse.
            using (MainF MF = new MainF())
            using (new FileStream(Path.Combine(sOut, "MZ-A_1.txt"), FileMode.Open, FileAccess.Read, FileShare.None))
            {
                // Each required-layer combo box gets a non-empty item selected before the handler
                // runs, so the failure comes from the locked file.
                foreach (string sCB in new[] { "LayersReq_PredCB", "LayersReq_PredIDCB", "LayersReq_ManzCB", "LayersReq_ManzIDCB", "LayersReq_CallCB", "LayersReq_CallIDCB" })
                {
                    Plano.Get<System.Windows.Forms.ComboBox>(MF, sCB).Items.AddRange(new object[] { "", "capa" });
                    Plano.Get<System.Windows.Forms.ComboBox>(MF, sCB).SelectedIndex = 1;
                }
                Plano.Set(MF, "m_CfgMgr", Cfg);
                Plano.Set(MF, "m_DXFRend", Plano.Open(Cfg, sFile));
                Plano.Set(MF, "m_sDXFFileName", sFile);
                Plano.Set(MF, "m_ReqLayerIdxs", Plano.ReqLayers());
                // The handler is called by reflection, which wraps its exception in
                // TargetInvocationException; the inner IOException comes from the description file
                // held open with FileShare.None.
                Assert.IsType<IOException>(Assert.Throws<System.Reflection.TargetInvocationException>(() => Plano.Call(MF, "DoCreateDescrPred")).InnerException);
                // The window must be enabled again even though creating the descriptions failed.
                Assert.True(MF.Enabled);
            }
        }

        [Fact]
        public void J6_CreateDescriptions_NumbersInWords()
        {
            string sDir = Plano.NewWorkDir();
            string sFile = Plano.Write(sDir);
            CfgMgr Cfg = Plano.OpenCfg();
            // Turns on numbers in words, which the next assertions expect after each figure.
            Cfg.SetPDO_Num_Str(true, false);
            Describe(Cfg, Plano.Open(Cfg, sFile), sFile).Close();

            string sA1 = Read(Path.Combine(sDir, "plano", "MZ-A_1.txt"));
            Assert.Contains("SUPERFICIE = 400.00 (CUATROCIENTOS PUNTO CERO) METROS CUADRADOS.", sA1);
            Assert.Contains("PERIMETRO = 80.00 METROS (OCHENTA METROS CON CERO CENTIMETROS).", sA1);
            Assert.Contains("20.00 METROS (VEINTE METROS CON CERO CENTIMETROS), RUMBO", sA1);

            // Un lado de 19.996 se redondea a 20.00 también en palabras:
            DxfText d = new DxfText();
            // A lot 19.996 wide: at two decimals it shows as 20.00, and the words must follow that
            // rounded value, twenty meters and zero centimeters.
            d.LwPoly("PREDIOS", true, 0, 0, 19.996, 0, 19.996, 10, 0, 10);
            d.LwPoly("MANZANAS", true, 0, 0, 19.996, 0, 19.996, 10, 0, 10);
            d.Text("PREDIOS_ID", 10, 5, "1");
            d.Text("MANZANAS_ID", 2, 8, "MZ-C");
            d.Line("CALLES", -10, -5, 30, -5);
            d.Text("CALLES_ID", 10, -4.5, "AV. HIDALGO");
            // A second directory keeps this plan's output apart from the first plan's.
            sDir = Plano.NewWorkDir();
            sFile = Path.Combine(sDir, "plano.dxf");
            File.WriteAllText(sFile, d.End(), Encoding.GetEncoding(1252));
            Describe(Cfg, Plano.Open(Cfg, sFile), sFile).Close();
            Assert.Contains("LADO 1 (VERTICES 1-2): 20.00 METROS (VEINTE METROS CON CERO CENTIMETROS), RUMBO",
                Read(Path.Combine(sDir, "plano", "MZ-C_1.txt")));
        }

        [Fact]
        public void J6_CreateDescriptions_LotWithoutIDIsAnError()
        {
            string sDir = Plano.NewWorkDir();
            // The plan is written with false as second argument; Open is then expected to fail
            // with the missing-ID message.
            string sFile = Plano.Write(sDir, false);
            CfgMgr Cfg = Plano.OpenCfg();

            PredDescr D = new PredDescr();
            int nErr = D.Open(Cfg, Plano.Open(Cfg, sFile), sFile, Plano.ReqLayers(), 1.0);
            Assert.Equal("Algunos Predios no tienen ID.", D.GetErrStr(nErr));
            // A failed Open leaves the descriptor closed.
            Assert.False(D.IsOpen());
        }

        [Fact]
        public void J7_Info_FindsTheLotUnderThePoint()
        {
            string sDir = Plano.NewWorkDir();
            string sFile = Plano.Write(sDir);
            CfgMgr Cfg = Plano.OpenCfg();
            PredDescr D = Describe(Cfg, Plano.Open(Cfg, sFile), sFile);

            int nIdx;
            // A point 30 east and 5 north of the plan origin falls in lot 2 of block A, whose
            // index is 1.
            string sFound = D.GetDescrFileNameByCoords(Plano.X0 + 30, Plano.Y0 + 5, out nIdx);
            Assert.EndsWith("plano\\MZ-A_2.txt", sFound);
            Assert.Equal(1, nIdx);
            // A point in no lot gives an empty name and index -1.
            Assert.Equal("", D.GetDescrFileNameByCoords(Plano.X0 + 50, Plano.Y0 + 5, out nIdx));
            Assert.Equal(-1, nIdx);
        }

        [Fact]
        public void J8_Curves_AreLoadedAndDrawn()
        {
            string sDir = Plano.NewWorkDir();
            string sFile = Plano.Write(sDir);
            CfgMgr Cfg = Plano.OpenCfg();
            DXFRenderer Rend = Plano.Open(Cfg, sFile);
            Describe(Cfg, Rend, sFile).Close();

            // The renderer's private panel is read by reflection so the test can count what it
            // draws.
            DrawPanel DP = Plano.Get<DrawPanel>(Rend, "m_DrawDP");
            Rend.m_sCurvesFileName = Path.Combine(sDir, "plano", "MZ-B_2.crv");
            // Nothing red is on the panel before curves are loaded; after loading the MZ-B_2
            // curves, more than 20 red pixels must be.
            Assert.Equal(0, RedPixels(DP));
            Rend.LoadCurves();
            Assert.True(RedPixels(DP) > 20);

            // Con Ver > Curvas, al elegir un predio sin curvas no quedan las del anterior:
            Rend.m_sCurvesFileName = Path.Combine(sDir, "plano", "MZ-A_2.crv");
            // MZ-A_2 has no .crv file; loading it must clear the curves shown for the lot before.
            Assert.False(File.Exists(Rend.m_sCurvesFileName));
            Rend.LoadCurves();
            Assert.Equal(0, RedPixels(DP));

            Rend.m_sCurvesFileName = Path.Combine(sDir, "plano", "MZ-B_2.crv");
            Rend.LoadCurves();
            // ClearCurves alone must also remove the drawn curves.
            Rend.ClearCurves();
            Assert.Equal(0, RedPixels(DP));

            // Un archivo vacío queda libre; un subcurve que no se reconoce tras otro válido no deja curvas a medias:
            string sCrv = Rend.m_sCurvesFileName;
            Rend.m_sCurvesFileName = Path.Combine(sDir, "malo.crv");
            // After loading an empty file the file must not stay locked, or the rewrite below it
            // would fail.
            File.WriteAllText(Rend.m_sCurvesFileName, "");
            Rend.LoadCurves();
            // The new file keeps the third line of the valid .crv file between other values; after
            // loading it no curve may be drawn at all.
            File.WriteAllLines(Rend.m_sCurvesFileName, new[] { "1", "2", File.ReadAllLines(sCrv)[2], "9" });
            Rend.LoadCurves();
            Assert.Equal(0, RedPixels(DP));

            // Un archivo que otro programa tiene abierto no cierra el plano:
            Rend.m_sCurvesFileName = sCrv;
            // With the .crv file held by another stream, loading must fail without closing the
            // plan.
            using (new FileStream(sCrv, FileMode.Open, FileAccess.Read, FileShare.None))
                Rend.LoadCurves();
            Assert.True(Rend.IsOpen());
        }

        private static int RedPixels(DrawPanel DP)
        {
            int nCount = 0;
            using (Bitmap Bmp = new Bitmap(DP.Width, DP.Height))
            {
                DP.DrawToBitmap(Bmp, new Rectangle(0, 0, DP.Width, DP.Height));
                for (int x = 0; x < Bmp.Width; x++)
                    for (int y = 0; y < Bmp.Height; y++)
                        if (Bmp.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
                            nCount++;
            }
            return nCount;
        }

        [Fact]
        public void CurveRecognizer_ArcFromACircle_WithCentreRadiusAndSense()
        {
            // The same quarter circle is run clockwise and counter-clockwise to check that Convex
            // follows the sense.
            foreach (bool bClockwise in new[] { true, false })
            {
                List<double> X = new List<double>(), Y = new List<double>();
                for (int i = 0; i <= 6; i++)
                {
                    // Seven points at 15° steps from 0 to 90°, negated for clockwise, on the
                    // circle of radius 10 centred at (3, 4).
                    double a = (bClockwise ? -1 : 1) * i * Math.PI / 12;
                    X.Add(3 + 10 * Math.Cos(a));
                    Y.Add(4 + 10 * Math.Sin(a));
                }
                List<int> Start = new List<int>(), End = new List<int>();
                List<double> OX = new List<double>(), OY = new List<double>(), R = new List<double>();
                List<bool> Convex = new List<bool>();

                CurveRecognizer Rec = new CurveRecognizer();
                Rec.Open(X, Y);
                // From start 0, Recognize first tries end 6: the circle through points 0, 3 and 6
                // is the exact circle, every point lies on it within 0.2, and the radius 10 is
                // below 100, so one arc covers all points.
                Rec.Recognize(0.2, 100, Start, End, OX, OY, R, Convex);

                Assert.Equal(new[] { 0 }, Start);
                Assert.Equal(new[] { 6 }, End);
                Assert.Equal(3, OX[0], 6);
                Assert.Equal(4, OY[0], 6);
                Assert.Equal(10, R[0], 6);
                // For clockwise points Cross of points 0, 3 and 6 is negative, so Convex is true;
                // for counter-clockwise it is positive.
                Assert.Equal(bClockwise, Convex[0]);
            }
        }

        [Fact]
        public void CurveRecognizer_StraightRunAndTooLargeRadius_AreStraightParts()
        {
            // Four points on one line: every circle test finds them aligned, so each part is a
            // straight side between neighbours.
            List<double> X = new List<double> { 0, 1, 2, 3 }, Y = new List<double> { 0, 0, 0, 0 };
            List<int> Start = new List<int>(), End = new List<int>();
            List<double> OX = new List<double>(), OY = new List<double>(), R = new List<double>();
            List<bool> Convex = new List<bool>();
            CurveRecognizer Rec = new CurveRecognizer();

            Rec.Open(X, Y);
            Rec.Recognize(0.2, 100, Start, End, OX, OY, R, Convex);
            Assert.Equal(new[] { 0, 1, 2 }, Start);
            Assert.Equal(new[] { 1, 2, 3 }, End);
            Assert.Equal(new double[] { 0, 0, 0 }, R);
            // Straight parts always report radius 0 and Convex false.
            Assert.Equal(new[] { false, false, false }, Convex);

            // Un arco de radio 10 con radio máximo 5, y después el mismo arco seguido de un lado recto:
            X = new List<double> { 10, 10 * Math.Cos(0.2), 10 * Math.Cos(0.4), 15 * Math.Cos(0.4) };
            Y = new List<double> { 0, 10 * Math.Sin(0.2), 10 * Math.Sin(0.4), 15 * Math.Sin(0.4) };
            Rec.Open(X, Y);
            // With a maximum radius of 5 no radius-10 arc is accepted, so the first part is
            // straight and every reported radius stays at or below 5.
            Rec.Recognize(0.2, 5, Start, End, OX, OY, R, Convex);
            Assert.Equal(0, R[0]);
            Assert.All(R, r => Assert.True(r <= 5));
            // Recognize clears the output lists first, so reusing them gives only the new result.
            // With the limit at 100, the circle through points 0, 1 and 3 misses a point by more
            // than 0.2, so the arc ends at point 2, and the last part, one step long, is straight.
            Rec.Recognize(0.2, 100, Start, End, OX, OY, R, Convex);
            Assert.Equal(new[] { 0, 2 }, Start);
            Assert.Equal(new[] { 2, 3 }, End);
            Assert.Equal(10, R[0], 6);
            Assert.Equal(0, R[1]);
        }
    }
}
