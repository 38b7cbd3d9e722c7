/*
 * xUnit tests for opening a plan and what the DXFRenderer builds from it: layer list, entity
 * counts per type and per layer, extents and the shapes of one layer. They also check refusal of a
 * file that is not a DXF, the rules MainF uses to accept a layer as a required layer, the zoom
 * history with mouse wheel and status bar, and exporting a plan. Export keeps only visible layers
 * and entity types and only what lies in the current view; each exported file is reopened to count
 * what it holds. Plano.Idx gives a layer's index in Plano.LAYERS, used both for the renderer's
 * per-layer arrays and the visibility lists.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using netDxf;
using Xunit;

namespace ePlanos.Tests
{
    
    public class PlanTests
    {
        [Fact]
        public void J2_OpenPlan_LayersCountsAndExtents()
        {
            string sFile = Plano.Write(Plano.NewWorkDir());
            DxfDocument DXF;
            List<bool> LayerVis;
            List<List<bool>> LayerEntityLayerVis;
            DrawPanel DP;
            // The out values expose the renderer's document, its layer and per-layer entity
            // visibility lists and its drawing panel, which the tests read and change directly.
            DXFRenderer Rend = Plano.Open(Plano.OpenCfg(), sFile, out DXF, out LayerVis, out LayerEntityLayerVis, out DP);

            // Layers come out in the order Plano.LAYERS lists them.
            Assert.Equal(Plano.LAYERS, DXF.Layers.Select(L => L.Name));
            // Point, Text, MText, Line, Polyline, LwPolyline, Polygon, LwPolygon:
            Assert.Equal(new[] { 0, 9, 0, 2, 0, 1, 0, 6 }, Rend.m_EntitiesCount);
            // Each count array follows the type order in the comment above; PREDIOS holds only
            // four LwPolygons, CALLES a line and an LwPolyline, COTAS a text and a line.
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 4 }, Rend.m_EntitiesByLayerCount[Plano.Idx("PREDIOS")]);
            Assert.Equal(new[] { 0, 0, 0, 1, 0, 1, 0, 0 }, Rend.m_EntitiesByLayerCount[Plano.Idx("CALLES")]);
            Assert.Equal(new[] { 0, 1, 0, 1, 0, 0, 0, 0 }, Rend.m_EntitiesByLayerCount[Plano.Idx("COTAS")]);
            // The plan's extents run from 10 below the origin to 110 east and 30 north of it.
            Assert.Equal(Plano.X0 - 10, Rend.GetMinX());
            Assert.Equal(Plano.Y0 - 10, Rend.GetMinY());
            Assert.Equal(Plano.X0 + 110, Rend.GetMaxX());
            Assert.Equal(Plano.Y0 + 30, Rend.GetMaxY());

            // Una capa con una línea y una polilínea: cada una en su propia entrada.
            List<int> PolyType = new List<int>();
            List<List<double>> X = new List<List<double>>(), Y = new List<List<double>>();
            List<double> MinX = new List<double>(), MinY = new List<double>(), MaxX = new List<double>(), MaxY = new List<double>();
            // The method fills the eight lists with one entry per line or polyline of the layer,
            // each with its points and its bounding box.
            Rend.GetLayerPolylinesAndPolygons(Plano.Idx("CALLES"), PolyType, X, Y, MinX, MinY, MaxX, MaxY);
            Assert.Equal(new[] { 0, 0 }, PolyType);
            // The first entry is the line, with its two X values; the second is the polyline.
            Assert.Equal(new[] { 60.0, 60.0 }, X[0]);
            Assert.Equal(new[] { 0.0, 120.0 }, X[1]);
            Assert.Equal(120.0, MaxX[1]);
        }

        [Fact]
        public void J2_OpenPlan_FileThatIsNotDxf_IsRefusedWithItsMessage()
        {
            string sFile = Path.Combine(Plano.NewWorkDir(), "nota.dxf");
            File.WriteAllText(sFile, "esto no es un plano\n");
            using (MainF MF = new MainF())
            {
                bool bOpened = true;
                // DoOpen returns false, and exactly one box shows the DXF open error.
                List<string> Boxes = Plano.AnsweringBoxes(DialogResult.OK, () => bOpened = (bool)Plano.Call(MF, "DoOpen", sFile));

                Assert.False(bOpened);
                Assert.Single(Boxes);
                Assert.StartsWith("Error al abrir DXF:\n", Boxes[0]);
            }
        }

        [Fact]
        public void J3_RequiredLayers_CanAddRules()
        {
            string sFile = Plano.Write(Plano.NewWorkDir());
            using (MainF MF = new MainF())
            {
                Plano.Set(MF, "m_DXFRend", Plano.Open(Plano.OpenCfg(), sFile));
                // The handlers need the renderer and the layer names, set here through reflection.
                Plano.Set(MF, "m_LayerNames", Plano.LAYERS.ToList());

                // Each rule returns "OK" when the layer holds the right entities, or a message
                // naming what it lacks or what else it contains.
                Assert.Equal("OK", Plano.Call(MF, "CanAddPred", Plano.Idx("PREDIOS")));
                Assert.Equal("OK", Plano.Call(MF, "CanAddManz", Plano.Idx("MANZANAS")));
                Assert.Equal("OK", Plano.Call(MF, "CanAddPredID", Plano.Idx("PREDIOS_ID")));
                Assert.Equal("OK", Plano.Call(MF, "CanAddCall", Plano.Idx("CALLES")));
                Assert.Equal("OK", Plano.Call(MF, "CanAddCallID", Plano.Idx("CALLES_ID")));
                Assert.Equal("Capa seleccionada no contiene Polígonos.", Plano.Call(MF, "CanAddPred", Plano.Idx("PREDIOS_ID")));
                Assert.Equal("Capa seleccionada no contiene Textos.", Plano.Call(MF, "CanAddManzID", Plano.Idx("MANZANAS")));
                Assert.Equal("Capa seleccionada no contiene Líneas o Polilíneas.", Plano.Call(MF, "CanAddCall", Plano.Idx("0")));
                Assert.Equal("Capa seleccionada contiene entidades distintos de Textos.", Plano.Call(MF, "CanAddPredID", Plano.Idx("COTAS")));
                Assert.Equal("Capa seleccionada contiene entidades distintos de Líneas o Polilíneas.", Plano.Call(MF, "CanAddCall", Plano.Idx("COTAS")));
                // An index equal to the number of layers is out of range.
                Assert.Equal("Indice de la Capa es inválido.", Plano.Call(MF, "CanAddPred", Plano.LAYERS.Length));
            }
        }

        [Fact]
        public void J4_LayerAndEntityVisibility_DecideWhatIsShownAndExported()
        {
            string sDir = Plano.NewWorkDir();
            DxfDocument DXF;
            List<bool> LayerVis;
            List<List<bool>> LayerEntityLayerVis;
            DrawPanel DP;
            DXFRenderer Rend = Plano.Open(Plano.OpenCfg(), Plano.Write(sDir), out DXF, out LayerVis, out LayerEntityLayerVis, out DP);

            // Hides the whole PREDIOS layer and only the texts of COTAS.
            LayerVis[Plano.Idx("PREDIOS")] = false;
            LayerEntityLayerVis[Plano.Idx("COTAS")][DXFRenderer.ENTITY_TEXT_IDX] = false;
            string sOut = Path.Combine(sDir, "visible.dxf");
            Rend.Export(sOut);

            DXFRenderer Exported = Plano.Open(Plano.OpenCfg(), sOut, out DXF, out LayerVis, out LayerEntityLayerVis, out DP);
            // Hidden layers are left out of the export entirely.
            Assert.DoesNotContain("PREDIOS", DXF.Layers.Select(L => L.Name));
            // COTAS keeps only its line.
            Assert.Equal(new[] { 0, 0, 0, 1, 0, 0, 0, 0 }, Exported.m_EntitiesByLayerCount[DXF.Layers.ToList().FindIndex(L => L.Name == "COTAS")]);
            // Of the six LwPolygons in the plan, the four on PREDIOS are gone, leaving two.
            Assert.Equal(2, Exported.m_EntitiesCount[DXFRenderer.ENTITY_LWPOLYGON_IDX]);
        }

        [Fact]
        public void J5_ZoomHistory_PrevAndNext()
        {
            DXFRenderer Rend = Plano.Open(Plano.OpenCfg(), Plano.Write(Plano.NewWorkDir()));
            // The history event reports whether previous and next zooms exist.
            bool bPrev = false, bNext = true;
            Rend.OnHistChanged += (p, n) => { bPrev = p; bNext = n; };

            // A new zoom adds a step, so previous becomes available and next does not.
            Rend.SetZoomLayer(Plano.Idx("COTAS"));
            Assert.True(bPrev);
            Assert.False(bNext);

            Rend.SetZoom_Prev(out bPrev, out bNext);
            Assert.False(bPrev);
            Assert.True(bNext);
            // A second step back from the first zoom stays where it is.
            Rend.SetZoom_Prev(out bPrev, out bNext);
            Assert.False(bPrev);
            Assert.True(bNext);

            Rend.SetZoom_Next(out bPrev, out bNext);
            Assert.True(bPrev);
            Assert.False(bNext);

            // Un zoom nuevo desde el medio del historial descarta lo que seguía:
            Rend.SetZoom_Prev(out bPrev, out bNext);
            Rend.SetZoomAll();
            Assert.True(bPrev);
            Assert.False(bNext);
            Rend.SetZoom_Next(out bPrev, out bNext);
            Assert.False(bNext);

            // Rueda y movimiento del ratón sobre el panel: la escala y las coordenadas en la barra de estado.
            DrawPanel DP = Plano.Get<DrawPanel>(Rend, "m_DrawDP");
            ToolStripStatusLabel ScaleSL = Plano.Get<ToolStripStatusLabel>(Rend, "m_ScaleSL");
            string sScale = ScaleSL.Text;
            // A wheel notch of 120 at the panel point (400, 300) changes the scale shown in the
            // status bar.
            Plano.Call(DP, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 400, 300, 120));
            Assert.StartsWith("Escala: (1 : ", ScaleSL.Text);
            Assert.NotEqual(sScale, ScaleSL.Text);
            Plano.Call(DP, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 400, 300, 0));
            // Moving the mouse shows the plan coordinates under it.
            Assert.StartsWith("Coordenadas: (5000", Plano.Get<ToolStripStatusLabel>(Rend, "m_CoordsSL").Text);
        }

        [Fact]
        public void J9_Export_OnlyWhatIsInView()
        {
            string sDir = Plano.NewWorkDir();
            DXFRenderer Rend = Plano.Open(Plano.OpenCfg(), Plano.Write(sDir));
            // The view is zoomed to the COTAS layer, and export keeps only the entities in that
            // view.
            Rend.SetZoomLayer(Plano.Idx("COTAS"));
            string sOut = Path.Combine(sDir, "vista.dxf");
            Rend.Export(sOut);

            DxfDocument DXF;
            List<bool> LayerVis;
            List<List<bool>> LayerEntityLayerVis;
            DrawPanel DP;
            DXFRenderer Exported = Plano.Open(Plano.OpenCfg(), sOut, out DXF, out LayerVis, out LayerEntityLayerVis, out DP);
            Assert.Equal(Plano.LAYERS, DXF.Layers.Select(L => L.Name));
            // Two lots with their two IDs and one block are kept; no street reaches the view.
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 2 }, Exported.m_EntitiesByLayerCount[Plano.Idx("PREDIOS")]);
            Assert.Equal(new[] { 0, 2, 0, 0, 0, 0, 0, 0 }, Exported.m_EntitiesByLayerCount[Plano.Idx("PREDIOS_ID")]);
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 1 }, Exported.m_EntitiesByLayerCount[Plano.Idx("MANZANAS")]);
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 0 }, Exported.m_EntitiesByLayerCount[Plano.Idx("CALLES")]);
            Assert.Equal(new[] { 0, 1, 0, 1, 0, 0, 0, 0 }, Exported.m_EntitiesByLayerCount[Plano.Idx("COTAS")]);
            // The exported extents start at the plan origin and reach 23 north of it.
            Assert.Equal(Plano.X0, Exported.GetMinX());
            Assert.Equal(Plano.Y0 + 23, Exported.GetMaxY());
            // The only COTAS text left is 40.00.
            Assert.Equal(new[] { "40.00" }, DXF.Texts.Where(T => T.Layer.Name == "COTAS").Select(T => T.Value));

            // Un destino que otro programa tiene abierto: el error sale, y no quedan el temporal ni archivos abiertos:
            using (new FileStream(sOut, FileMode.Open, FileAccess.Read, FileShare.None))
                Assert.Throws<IOException>(() => Rend.Export(sOut));
            // The temporary file, named as the target with "_" added, does not remain after the
            // failure.
            Assert.False(File.Exists(sOut + "_"));
        }
    }
}
