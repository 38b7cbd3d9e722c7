/*
 * Shows a DXF drawing read through netDxf on a WinForms panel and handles pan, zoom and info
 * clicks on it. Open binds the document, the layer lists and the visibility flags. GetObjects then
 * caches each layer's entities by kind, with bounding boxes, and Open hooks the panel's events and
 * zooms to the full extent; Close unhooks and resets all of it. Drawing and mouse handling share
 * one view state (world centre, screen centre, world-per-pixel factor), which WrldToScrn and
 * ScrnToWrld read. Each finished zoom or pan pushes that state onto a history that SetZoom_Prev
 * and SetZoom_Next walk. Paint draws the enabled layers and entity kinds, then a selected polygon
 * and any curves read from a tab-separated file, and Export writes the entities inside the current
 * view to a new DXF file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using netDxf;
using netDxf.Tables;
using netDxf.Entities;
using Point = netDxf.Entities.Point;

namespace ePlanos
{
	/// <summary>
	/// Holds every cached entity list, the view transform and the zoom history for one open drawing
	/// at a time. Per-layer caches are indexed by position in m_LayerNames. The caller's visibility
	/// lists are indexed by position in m_LayerIdxs.
	/// </summary>
	public class DXFRenderer
	{
		#region Métodos y Eventos Públicos

		/// <summary>
		/// Every list is set to null first so the null checks in Close skip them. Close then zeroes
		/// the scalars and leaves m_bIsOpen false, so methods guarded by that flag do nothing until
		/// Open runs.
		/// </summary>
		public DXFRenderer()
		{
			// Establezco esto aquí para que no me dé error aunque esté cerrado
			// la primera vez que asocio los eventos y comienzo a dibujar:

			m_nCurveTypes = null;
			m_bCurveStart = null;
			m_CurveX1 = null;
			m_CurveY1 = null;
			m_CurveX2 = null;
			m_CurveY2 = null;
			m_CurveOX = null;
			m_CurveOY = null;
			m_CurveR = null;
			m_CurveAngleStart = null;
			m_CurveAngleSweep = null;

			m_LayerContainsObjects = null;
			m_LayerMinX = null;
			m_LayerMinY = null;
			m_LayerMaxX = null;
			m_LayerMaxY = null;

			m_EntitiesByLayerCount = null;
			m_Points = null;
			m_Texts = null;
			m_MTexts = null;
			m_Lines = null;
			m_Polylines = null;
			m_PolylinesMinX = null;
			m_PolylinesMinY = null;
			m_PolylinesMaxX = null;
			m_PolylinesMaxY = null;
			m_LwPolylines = null;
			m_LwPolylinesMinX = null;
			m_LwPolylinesMinY = null;
			m_LwPolylinesMaxX = null;
			m_LwPolylinesMaxY = null;
			m_Polygons = null;
			m_PolygonsMinX = null;
			m_PolygonsMinY = null;
			m_PolygonsMaxX = null;
			m_PolygonsMaxY = null;
			m_LwPolygons = null;
			m_LwPolygonsMinX = null;
			m_LwPolygonsMinY = null;
			m_LwPolygonsMaxX = null;
			m_LwPolygonsMaxY = null;

			m_ExtHist_WrldXc = null;
			m_ExtHist_WrldYc = null;
			m_ExtHist_WrldToPix = null;
			m_ExtHist_PixToWrld = null;
			m_ExtHist_PixToMeters = null;
			m_ExtHist_Scale = null;

			Close();
		}

		/// <summary>
		/// Keeps references to the caller's lists without copying them, so visibility changes the
		/// caller makes later show on the next paint. Order matters here: m_bIsOpen must be true
		/// before CfgMgrChanged and SetZoomAll, or both return at once. The history lists must
		/// exist before SetZoomAll records the first view.
		/// </summary>
		public void Open(CfgMgr CfgMngr,
			DxfDocument DXF, List<string> LayerNames, List<int> LayerIdxs, 
			List<bool> LayerVis, List<bool> LayerEntityVis, List<List<bool> > LayerEntityLayerVis,
			DrawPanel DrawDP, MainF MF, ToolStripStatusLabel CoordsSL, ToolStripStatusLabel ScaleSL, SizeablePanel InfoP,
			Timer MouseWheelTimer, List<Cursor> pCursors)
		{
			m_CfgMgr = CfgMngr;

			m_DXF = DXF;
			m_LayerNames = LayerNames;
			m_LayerIdxs = LayerIdxs;

			m_LayerVis = LayerVis;
			m_LayerEntityVis = LayerEntityVis;
			m_LayerEntityLayerVis = LayerEntityLayerVis;

			m_DrawDP = DrawDP;
			m_MF = MF;
			m_CoordsSL = CoordsSL;
			m_ScaleSL = ScaleSL;
			m_InfoP = InfoP;
			m_MouseWheelTimer = MouseWheelTimer;
			m_pCursors = pCursors;

			// The eleven curve lists are parallel: entry i of each describes the same sub-curve,
			// and LoadCurves appends to all of them together.
			m_nCurveTypes = new List<int>();
			m_bCurveStart = new List<bool>();
			m_CurveX1 = new List<double>();
			m_CurveY1 = new List<double>();
			m_CurveX2 = new List<double>();
			m_CurveY2 = new List<double>();
			m_CurveOX = new List<double>();
			m_CurveOY = new List<double>();
			m_CurveR = new List<double>();
			m_CurveAngleStart = new List<double>();
			m_CurveAngleSweep = new List<double>();

			// Builds the per-layer caches and the global bounds m_nMinX..m_nMaxY that SetZoomAll
			// uses at the end of Open.
			GetObjects();
			double nRes;
			using (System.Drawing.Graphics g = m_DrawDP.CreateGraphics())
			{
				// m_nPixToMeters is pixels per metre of screen: DpiX / 25.4 gives pixels per
				// millimetre, times 1000. At 96 dpi that is about 3.7795 × 1000 ≈ 3779.5. A
				// reported DPI outside 10..1000 is replaced by 96.
				nRes = g.DpiX;
				if ((nRes < 10.0) || (nRes > 1000.0))
					nRes = 96; // No sé si se pueda calcular en Linux y/o Mac, pues esta instrucción es para Windows =$ ...
				m_nPixToMeters = 1000.0 * (nRes / 25.4);
			}

			// Close removes exactly these seven handlers, so the two lists must stay in step or
			// events keep firing after Close.
			m_DrawDP.Resize += new EventHandler(DrawDP_Resize);
			m_DrawDP.MouseDown += new MouseEventHandler(DrawDP_MouseDown);
			m_DrawDP.MouseMove += new MouseEventHandler(DrawDP_MouseMove);
			m_DrawDP.MouseUp += new MouseEventHandler(DrawDP_MouseUp);
			m_DrawDP.MouseWheel += new MouseEventHandler(DrawDP_MouseWheel);
			m_DrawDP.MouseLeave += new EventHandler(DrawDP_MouseLeave);
			m_DrawDP.Paint += new PaintEventHandler(DrawDP_Paint);

			// The timer only debounces wheel zooms. It starts disabled, and MouseWheelTimer_Tick
			// records one history entry once the wheel stops.
			if (m_MouseWheelTimer != null)
			{
				m_MouseWheelTimer.Enabled = false;
				m_MouseWheelTimer.Tick += new EventHandler(MouseWheelTimer_Tick);
			}

			// -1 in both selection fields means nothing is selected; Paint draws a highlight only
			// when both are not -1.
			m_nSelLayerIdx = -1;
			m_nSelIdx = -1;
			m_sCurvesFileName = "";

			m_bIsOpen = true;

			// Copies the configured background colour to the panel. DrawAux_EnsureDistinctFromBG
			// compares entity colours against this value when painting.
			CfgMgrChanged();

			// The history starts empty with index -1; SetZoomAll below stores the first entry at
			// index 0.
			m_nExtHist_CurrIdx = -1;
			m_ExtHist_WrldXc = new List<double>();
			m_ExtHist_WrldYc = new List<double>();
			m_ExtHist_WrldToPix = new List<double>();
			m_ExtHist_PixToWrld = new List<double>();
			m_ExtHist_PixToMeters = new List<double>();
			m_ExtHist_Scale = new List<double>();

			m_nMode = MODE_PAN;
			// m_pCursors is indexed by the CURSOR_* constants, so it needs at least four cursors,
			// up to CURSOR_ZOOMOUT = 3.
			m_DrawDP.Cursor = m_pCursors[CURSOR_PAN];

			// The info panel is pinned to the top-left corner of its parent; DrawDP_Resize
			// enforces the same position.
			if (m_InfoP.Left != 0)
				m_InfoP.Left = 0;
			if (m_InfoP.Top != 0)
				m_InfoP.Top = 0;

			SetZoomAll();
		}
		/// <summary>
		/// Puts the renderer back to its closed state and can run on a renderer that was never
		/// opened, because every release is guarded by a null check.
		/// </summary>
		public void Close()
		{
			m_nSelLayerIdx = -1;
			m_nSelIdx = -1;
			m_sCurvesFileName = "";

			m_bIsOpen = false;

			if (m_DrawDP != null)
			{
				// Invalidate runs before m_bIsOpen is read again by Paint; with the flag already
				// false, the repaint draws only the background.
				m_DrawDP.Invalidate();
				// Removing a freshly created delegate works because delegates with the same target
				// and method compare equal.
				m_DrawDP.Resize -= new EventHandler(DrawDP_Resize);
				m_DrawDP.MouseDown -= new MouseEventHandler(DrawDP_MouseDown);
				m_DrawDP.MouseMove -= new MouseEventHandler(DrawDP_MouseMove);
				m_DrawDP.MouseUp -= new MouseEventHandler(DrawDP_MouseUp);
				m_DrawDP.MouseWheel -= new MouseEventHandler(DrawDP_MouseWheel);
				m_DrawDP.MouseLeave -= new EventHandler(DrawDP_MouseLeave);
				m_DrawDP.Paint -= new PaintEventHandler(DrawDP_Paint);
			}

			if (m_MouseWheelTimer != null)
			{
				m_MouseWheelTimer.Enabled = false;
				m_MouseWheelTimer.Tick -= new EventHandler(MouseWheelTimer_Tick);
			}

			if (m_CoordsSL != null)
				m_CoordsSL.Text = "";

			if (m_ScaleSL != null)
				m_ScaleSL.Text = "";

			// Only the references are dropped; the caller's document, lists and controls are not
			// cleared or disposed here.
			m_CfgMgr = null;

			m_DXF = null;
			m_LayerNames = null;
			m_LayerIdxs = null;

			m_LayerVis = null;
			m_LayerEntityVis = null;
			m_LayerEntityLayerVis = null;

			m_DrawDP = null;
			m_MF = null;
			m_CoordsSL = null;
			m_ScaleSL = null;
			m_InfoP = null;

			// Zeroing m_nWrldToPix and m_nPixToWrld means a following Open starts from a zero
			// scale until SetZoomAll computes one.
			m_nMinX = 0;
			m_nMinY = 0;
			m_nMaxX = 0;
			m_nMaxY = 0;

			m_nWrldXc = 0;
			m_nWrldYc = 0;
			m_nScrnXc = 0;
			m_nScrnYc = 0;
			m_nWrldToPix = 0;
			m_nPixToWrld = 0;
			m_nPixToMeters = 0;
			m_nScale = 0;

			m_bMouseDown = false;
			m_nIniX = 0;
			m_nIniY = 0;
			m_nPrevX = 0;
			m_nPrevY = 0;

			// Each list is cleared and then nulled, so any later use before Open fails instead of
			// showing stale data.
			if (m_nCurveTypes != null)
			{
				m_nCurveTypes.Clear();
				m_nCurveTypes = null;
			}
			if (m_bCurveStart != null)
			{
				m_bCurveStart.Clear();
				m_bCurveStart = null;
			}
			if (m_CurveX1 != null)
			{
				m_CurveX1.Clear();
				m_CurveX1 = null;
			}
			if (m_CurveY1 != null)
			{
				m_CurveY1.Clear();
				m_CurveY1 = null;
			}
			if (m_CurveX2 != null)
			{
				m_CurveX2.Clear();
				m_CurveX2 = null;
			}
			if (m_CurveY2 != null)
			{
				m_CurveY2.Clear();
				m_CurveY2 = null;
			}
			if (m_CurveOX != null)
			{
				m_CurveOX.Clear();
				m_CurveOX = null;
			}
			if (m_CurveOY != null)
			{
				m_CurveOY.Clear();
				m_CurveOY = null;
			}
			if (m_CurveR != null)
			{
				m_CurveR.Clear();
				m_CurveR = null;
			}
			if (m_CurveAngleStart != null)
			{
				m_CurveAngleStart.Clear();
				m_CurveAngleStart = null;
			}
			if (m_CurveAngleSweep != null)
			{
				m_CurveAngleSweep.Clear();
				m_CurveAngleSweep = null;
			}

			if (m_LayerContainsObjects != null)
			{
				m_LayerContainsObjects.Clear();
				m_LayerContainsObjects = null;
			}
			if (m_LayerMinX != null)
			{
				m_LayerMinX.Clear();
				m_LayerMinX = null;
			}
			if (m_LayerMinY != null)
			{
				m_LayerMinY.Clear();
				m_LayerMinY = null;
			}
			if (m_LayerMaxX != null)
			{
				m_LayerMaxX.Clear();
				m_LayerMaxX = null;
			}
			if (m_LayerMaxY != null)
			{
				m_LayerMaxY.Clear();
				m_LayerMaxY = null;
			}

			m_EntitiesCount = null;
			int nCount, i;

			// Nested lists are cleared one by one before the outer list, so the cached entity
			// references are released at every level.
			if (m_EntitiesByLayerCount != null)
			{
				nCount = m_EntitiesByLayerCount.Count;
				for (i = 0; i < nCount; i++)
					m_EntitiesByLayerCount[i] = null;
				m_EntitiesByLayerCount.Clear();
				m_EntitiesByLayerCount = null;
			}
			if (m_Points != null)
			{
				nCount = m_Points.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_Points[i] != null)
					{
						m_Points[i].Clear();
						m_Points[i] = null;
					}
				}
				m_Points.Clear();
				m_Points = null;
			}
			if (m_Texts != null)
			{
				nCount = m_Texts.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_Texts[i] != null)
					{
						m_Texts[i].Clear();
						m_Texts[i] = null;
					}
				}
				
				m_Texts.Clear();
				m_Texts = null;
			}
			if (m_MTexts != null)
			{
				nCount = m_MTexts.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_MTexts[i] != null)
					{
						m_MTexts[i].Clear();
						m_MTexts[i] = null;
					}
				}
				
				m_MTexts.Clear();
				m_MTexts = null;
			}
			if (m_Lines != null)
			{
				nCount = m_Lines.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_Lines[i] != null)
					{
						m_Lines[i].Clear();
						m_Lines[i] = null;
					}
				}
				
				m_Lines.Clear();
				m_Lines = null;
			}
			if (m_Polylines != null)
			{
				nCount = m_Polylines.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_Polylines[i] != null)
					{
						m_Polylines[i].Clear();
						m_Polylines[i] = null;
					}
				}
				
				m_Polylines.Clear();
				m_Polylines = null;
			}
			if (m_PolylinesMinX != null)
			{
				nCount = m_PolylinesMinX.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_PolylinesMinX[i] != null)
					{
						m_PolylinesMinX[i].Clear();
						m_PolylinesMinX[i] = null;
					}
				}
				
				m_PolylinesMinX.Clear();
				m_PolylinesMinX = null;
			}
			if (m_PolylinesMinY != null)
			{
				nCount = m_PolylinesMinY.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_PolylinesMinY[i] != null)
					{
						m_PolylinesMinY[i].Clear();
						m_PolylinesMinY[i] = null;
					}
				}
				
				m_PolylinesMinY.Clear();
				m_PolylinesMinY = null;
			}
			if (m_PolylinesMaxX != null)
			{
				nCount = m_PolylinesMaxX.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_PolylinesMaxX[i] != null)
					{
						m_PolylinesMaxX[i].Clear();
						m_PolylinesMaxX[i] = null;
					}
				}
				
				m_PolylinesMaxX.Clear();
				m_PolylinesMaxX = null;
			}
			if (m_PolylinesMaxY != null)
			{
				nCount = m_PolylinesMaxY.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_PolylinesMaxY[i] != null)
					{
						m_PolylinesMaxY[i].Clear();
						m_PolylinesMaxY[i] = null;
					}
				}
				
				m_PolylinesMaxY.Clear();
				m_PolylinesMaxY = null;
			}
			if (m_LwPolylines != null)
			{
				nCount = m_LwPolylines.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_LwPolylines[i] != null)
					{
						m_LwPolylines[i].Clear();
						m_LwPolylines[i] = null;
					}
				}
				
				m_LwPolylines.Clear();
				m_LwPolylines = null;
			}
			if (m_LwPolylinesMinX != null)
			{
				nCount = m_LwPolylinesMinX.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_LwPolylinesMinX[i] != null)
					{
						m_LwPolylinesMinX[i].Clear();
						m_LwPolylinesMinX[i] = null;
					}
				}
				
				m_LwPolylinesMinX.Clear();
				m_LwPolylinesMinX = null;
			}
			if (m_LwPolylinesMinY != null)
			{
				nCount = m_LwPolylinesMinY.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_LwPolylinesMinY[i] != null)
					{
						m_LwPolylinesMinY[i].Clear();
						m_LwPolylinesMinY[i] = null;
					}
				}
				
				m_LwPolylinesMinY.Clear();
				m_LwPolylinesMinY = null;
			}
			if (m_LwPolylinesMaxX != null)
			{
				nCount = m_LwPolylinesMaxX.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_LwPolylinesMaxX[i] != null)
					{
						m_LwPolylinesMaxX[i].Clear();
						m_LwPolylinesMaxX[i] = null;
					}
				}
				
				m_LwPolylinesMaxX.Clear();
				m_LwPolylinesMaxX = null;
			}
			if (m_LwPolylinesMaxY != null)
			{
				nCount = m_LwPolylinesMaxY.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_LwPolylinesMaxY[i] != null)
					{
						m_LwPolylinesMaxY[i].Clear();
						m_LwPolylinesMaxY[i] = null;
					}
				}
				
				m_LwPolylinesMaxY.Clear();
				m_LwPolylinesMaxY = null;
			}
			if (m_Polygons != null)
			{
				nCount = m_Polygons.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_Polygons[i] != null)
					{
						m_Polygons[i].Clear();
						m_Polygons[i] = null;
					}
				}
				
				m_Polygons.Clear();
				m_Polygons = null;
			}
			if (m_PolygonsMinX != null)
			{
				nCount = m_PolygonsMinX.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_PolygonsMinX[i] != null)
					{
						m_PolygonsMinX[i].Clear();
						m_PolygonsMinX[i] = null;
					}
				}
				
				m_PolygonsMinX.Clear();
				m_PolygonsMinX = null;
			}
			if (m_PolygonsMinY != null)
			{
				nCount = m_PolygonsMinY.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_PolygonsMinY[i] != null)
					{
						m_PolygonsMinY[i].Clear();
						m_PolygonsMinY[i] = null;
					}
				}
				
				m_PolygonsMinY.Clear();
				m_PolygonsMinY = null;
			}
			if (m_PolygonsMaxX != null)
			{
				nCount = m_PolygonsMaxX.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_PolygonsMaxX[i] != null)
					{
						m_PolygonsMaxX[i].Clear();
						m_PolygonsMaxX[i] = null;
					}
				}
				
				m_PolygonsMaxX.Clear();
				m_PolygonsMaxX = null;
			}
			if (m_PolygonsMaxY != null)
			{
				nCount = m_PolygonsMaxY.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_PolygonsMaxY[i] != null)
					{
						m_PolygonsMaxY[i].Clear();
						m_PolygonsMaxY[i] = null;
					}
				}
				
				m_PolygonsMaxY.Clear();
				m_PolygonsMaxY = null;
			}
			if (m_LwPolygons != null)
			{
				nCount = m_LwPolygons.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_LwPolygons[i] != null)
					{
						m_LwPolygons[i].Clear();
						m_LwPolygons[i] = null;
					}
				}
				
				m_LwPolygons.Clear();
				m_LwPolygons = null;
			}
			if (m_LwPolygonsMinX != null)
			{
				nCount = m_LwPolygonsMinX.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_LwPolygonsMinX[i] != null)
					{
						m_LwPolygonsMinX[i].Clear();
						m_LwPolygonsMinX[i] = null;
					}
				}
				
				m_LwPolygonsMinX.Clear();
				m_LwPolygonsMinX = null;
			}
			if (m_LwPolygonsMinY != null)
			{
				nCount = m_LwPolygonsMinY.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_LwPolygonsMinY[i] != null)
					{
						m_LwPolygonsMinY[i].Clear();
						m_LwPolygonsMinY[i] = null;
					}
				}
				
				m_LwPolygonsMinY.Clear();
				m_LwPolygonsMinY = null;
			}
			if (m_LwPolygonsMaxX != null)
			{
				nCount = m_LwPolygonsMaxX.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_LwPolygonsMaxX[i] != null)
					{
						m_LwPolygonsMaxX[i].Clear();
						m_LwPolygonsMaxX[i] = null;
					}
				}
				
				m_LwPolygonsMaxX.Clear();
				m_LwPolygonsMaxX = null;
			}
			if (m_LwPolygonsMaxY != null)
			{
				nCount = m_LwPolygonsMaxY.Count;
				for (i = 0; i < nCount; i++)
				{
					if (m_LwPolygonsMaxY[i] != null)
					{
						m_LwPolygonsMaxY[i].Clear();
						m_LwPolygonsMaxY[i] = null;
					}
				}
				
				m_LwPolygonsMaxY.Clear();
				m_LwPolygonsMaxY = null;
			}

			// Resetting the index to -1 together with nulling the lists makes SetZoom_Prev and
			// SetZoom_Next return without moving after Close.
			m_nExtHist_CurrIdx = -1;
			if (m_ExtHist_WrldXc != null)
			{
				m_ExtHist_WrldXc.Clear();
				m_ExtHist_WrldXc = null;
			}
			if (m_ExtHist_WrldYc != null)
			{
				m_ExtHist_WrldYc.Clear();
				m_ExtHist_WrldYc = null;
			}
			if (m_ExtHist_WrldToPix != null)
			{
				m_ExtHist_WrldToPix.Clear();
				m_ExtHist_WrldToPix = null;
			}
			if (m_ExtHist_PixToWrld != null)
			{
				m_ExtHist_PixToWrld.Clear();
				m_ExtHist_PixToWrld = null;
			}
			if (m_ExtHist_PixToMeters != null)
			{
				m_ExtHist_PixToMeters.Clear();
				m_ExtHist_PixToMeters = null;
			}
			if (m_ExtHist_Scale != null)
			{
				m_ExtHist_Scale.Clear();
				m_ExtHist_Scale = null;
			}
		}
		public bool IsOpen()
		{
			return m_bIsOpen;
		}

		/// <summary>
		/// Can be called again after the configuration changes. It sets only the panel colour, and
		/// the panel's own repaint shows the new background.
		/// </summary>
		public void CfgMgrChanged()
		{
			if (!m_bIsOpen)
				return;

			m_DrawDP.BackColor = m_CfgMgr.GetBGColor();
		}

		/// <summary>
		/// Reads curves from m_sCurvesFileName, which the caller sets. The first line holds the
		/// curve count, which must be at least 1. Each curve then has a line with its sub-curve
		/// count (also at least 1), followed by one tab-separated line per sub-curve. Type 0 is a
		/// segment x1 y1 x2 y2, and type 1 is an arc ox oy r start sweep. Numbers are parsed with
		/// the current culture's format.
		/// </summary>
		public void LoadCurves()
		{
			if (!m_bIsOpen)
				return;

			// The old curves are dropped first, so a missing or malformed file leaves no curves at
			// all rather than a mix of old and new.
			ClearCurves();
			if (!File.Exists(m_sCurvesFileName))
				return;

			// Los curves, originales, se hicieron en m'ilímetros:

			string[] paFields;
            char[] FIELDS_SEP = { '\t' };
            const int TYPE_LINE = 0;
            const int TYPE_ARC = 1;

			StreamReader r = null;
			try
			{
				r = new StreamReader(m_sCurvesFileName);
				if (r == null)
					return;

				// Header:

				string sLine = r.ReadLine(); if (sLine == null) return;
				paFields = sLine.Split(FIELDS_SEP, StringSplitOptions.RemoveEmptyEntries);
				// The header must be exactly one field; "3" starts three curves, while "3\t4" ends
				// the load with nothing kept.
				if (paFields.Length != 1) { paFields = null; r.Close(); r.Dispose(); r = null; return; }

				int nCountCurves;
				if (!Int32.TryParse(paFields[0], out nCountCurves)) { paFields = null; r.Close(); r.Dispose(); r = null; return; }
				if (nCountCurves < 1) { paFields = null; r.Close(); r.Dispose(); r = null; return; }

				// Leo cada curve:

				int nCountSubCurves, nSubCurveType, i, k;
				double x1, y1, x2, y2, ox, oy, rr, a1, a2;
				for (i = 0; i < nCountCurves; i++)
				{
					// Any short or malformed line clears everything read so far, so the curve
					// lists are either fully loaded or empty.
					sLine = r.ReadLine(); if (sLine == null) { ClearCurves(); paFields = null; r.Close(); r.Dispose(); r = null; return; }
					paFields = sLine.Split(FIELDS_SEP, StringSplitOptions.RemoveEmptyEntries);
					if (paFields.Length != 1) { ClearCurves(); paFields = null; r.Close(); r.Dispose(); r = null; return; }

					if (!Int32.TryParse(paFields[0], out nCountSubCurves)) { ClearCurves(); paFields = null; r.Close(); r.Dispose(); r = null; return; }
					if (nCountSubCurves < 1) { ClearCurves(); paFields = null; r.Close(); r.Dispose(); r = null; return; }

					for (k = 0; k < nCountSubCurves; k++)
					{
						sLine = r.ReadLine(); if (sLine == null) { ClearCurves(); paFields = null; r.Close(); r.Dispose(); r = null; return; }
						paFields = sLine.Split(FIELDS_SEP, StringSplitOptions.RemoveEmptyEntries);
						if (paFields.Length < 1) { ClearCurves(); paFields = null; r.Close(); r.Dispose(); r = null; return; }
						if (!Int32.TryParse(paFields[0], out nSubCurveType)) { ClearCurves(); paFields = null; r.Close(); r.Dispose(); r = null; return; }

						if (nSubCurveType == TYPE_LINE)
						{
							// A segment line needs exactly five fields: the type plus four
							// coordinates. For example "0\t10\t20\t30\t40" draws from (10,20) to
							// (30,40). The arc slots for this entry are filled with zeros so the
							// parallel lists keep the same length.
							if (paFields.Length != 5) { ClearCurves(); paFields = null; r.Close(); r.Dispose(); r = null; return; }
							if ((!Double.TryParse(paFields[1], out x1)) ||
								(!Double.TryParse(paFields[2], out y1)) ||
								(!Double.TryParse(paFields[3], out x2)) ||
								(!Double.TryParse(paFields[4], out y2))) { ClearCurves(); paFields = null; r.Close(); r.Dispose(); r = null; return; }

							m_nCurveTypes.Add(nSubCurveType);
							// Only the first sub-curve of each curve is marked as a start. Paint
							// uses the flag to restart its red/lime/blue colour cycle for each
							// curve.
							m_bCurveStart.Add((k == 0) ? true : false);
							m_CurveX1.Add(x1);
							m_CurveY1.Add(y1);
							m_CurveX2.Add(x2);
							m_CurveY2.Add(y2);
							m_CurveOX.Add(0);
							m_CurveOY.Add(0);
							m_CurveR.Add(0);
							m_CurveAngleStart.Add(0);
							m_CurveAngleSweep.Add(0);
						}
						else if (nSubCurveType == TYPE_ARC)
						{
							// An arc line needs exactly six fields: type, centre x and y, radius,
							// start angle and sweep angle. The angles are later handed to DrawArc
							// as they are. The segment slots are zero-filled here.
							if (paFields.Length != 6) { ClearCurves(); paFields = null; r.Close(); r.Dispose(); r = null; return; }
							if ((!Double.TryParse(paFields[1], out ox)) ||
								(!Double.TryParse(paFields[2], out oy)) ||
								(!Double.TryParse(paFields[3], out rr)) ||
								(!Double.TryParse(paFields[4], out a1)) ||
								(!Double.TryParse(paFields[5], out a2))) { ClearCurves(); paFields = null; r.Close(); r.Dispose(); r = null; return; }

							m_nCurveTypes.Add(nSubCurveType);
							m_bCurveStart.Add((k == 0) ? true : false);
							m_CurveX1.Add(0);
							m_CurveY1.Add(0);
							m_CurveX2.Add(0);
							m_CurveY2.Add(0);
							m_CurveOX.Add(ox);
							m_CurveOY.Add(oy);
							m_CurveR.Add(rr);
							m_CurveAngleStart.Add(a1);
							m_CurveAngleSweep.Add(a2);
						}
						else
						{
							// Si no es línea ni arco, es que no se reconoce y se devuelve el problema...
							ClearCurves(); paFields = null; r.Close(); r.Dispose(); r = null; return; 
						}
					}
				}

				// Normal end of the load: the reader is closed and set to null so the finally
				// block has nothing left to dispose.
				paFields = null; r.Close(); r.Dispose(); r = null;
			}
			catch (Exception )
			{
				// An exception while reading, for example an unreadable file, also leaves the
				// curve lists empty.
				ClearCurves();
			}
			finally
			{
				if (r != null) r.Dispose();
			}
		}
		/// <summary>
		/// Needs the renderer to be open, because the curve lists exist only between Open and
		/// Close.
		/// </summary>
		public void ClearCurves()
		{
			if (!m_bIsOpen)
				return;

			m_nCurveTypes.Clear();
			m_bCurveStart.Clear();
			m_CurveX1.Clear();
			m_CurveY1.Clear();
			m_CurveX2.Clear();
			m_CurveY2.Clear();
			m_CurveOX.Clear();
			m_CurveOY.Clear();
			m_CurveR.Clear();
			m_CurveAngleStart.Clear();
			m_CurveAngleSweep.Clear();
		}

		/// <summary>
		/// Fits the bounds of every cached entity into the panel and records the view in the
		/// history. If no entity passed the filters, the bounds are still ±10E+100, GetZoomRect
		/// gets a negative width and the scale is left as it was.
		/// </summary>
		public void SetZoomAll()
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;

			GetZoomRect(m_nMinX, m_nMinY, m_nMaxX, m_nMaxY);
			EditExtHist();
            m_DrawDP.Invalidate();
		}
		/// <summary>
		/// Fits the bounds that the last Paint gathered from the entities it drew. It therefore
		/// reflects the layer and type toggles as of that paint, and stays at the ±10E+100
		/// sentinels if nothing was drawn.
		/// </summary>
		public void SetZoomVis()
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;

			GetZoomRect(m_nVisMinX, m_nVisMinY, m_nVisMaxX, m_nVisMaxY);
			EditExtHist();
			m_DrawDP.Invalidate();
		}
		/// <summary>
		/// LyrIdx is a position in m_LayerIdxs, while the bounds lists are indexed by the
		/// layer-name position that m_LayerIdxs maps to.
		/// </summary>
		public void SetZoomLayer(int LyrIdx)
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;
			if ((LyrIdx < 0) || (LyrIdx >= m_LayerIdxs.Count))
				return;

			int nIdx = m_LayerIdxs[LyrIdx];
			// A layer with no entity that passed the filters still has sentinel bounds, so the
			// zoom is skipped.
			if (!m_LayerContainsObjects[nIdx])
				return;

			GetZoomRect(m_LayerMinX[nIdx], m_LayerMinY[nIdx], m_LayerMaxX[nIdx], m_LayerMaxY[nIdx]);
			EditExtHist();
			m_DrawDP.Invalidate();
		}
		/// <summary>
		/// Steps one entry back in the history and reports through the out flags whether Prev and
		/// Next can be used afterwards. At index 0 nothing moves; Next is reported as available
		/// when there is more than one entry.
		/// </summary>
		public void SetZoom_Prev(out bool PrevEnabled, out bool NextEnabled)
		{
			PrevEnabled = false;
			NextEnabled = false;

			if (!m_bIsOpen)
				return;

			if (m_ExtHist_WrldXc == null ||
				m_ExtHist_WrldYc == null ||
				m_ExtHist_WrldToPix == null ||
				m_ExtHist_PixToWrld == null ||
				m_ExtHist_PixToMeters == null ||
				m_ExtHist_Scale == null)
				return;

			if (m_ExtHist_WrldXc.Count == 0)
				return;

			if (m_nExtHist_CurrIdx == 0)
			{
				PrevEnabled = false;
				if (m_ExtHist_WrldXc.Count > 1)
					NextEnabled = true;
				else
					NextEnabled = false;

				return;
			}

			// else: v
			m_nExtHist_CurrIdx--;

			m_nWrldXc = m_ExtHist_WrldXc[m_nExtHist_CurrIdx];
			m_nWrldYc = m_ExtHist_WrldYc[m_nExtHist_CurrIdx];
			// The screen centre is not stored in the history; it is recomputed from the current
			// panel size, so a view restored after a resize stays centred.
			m_nScrnXc = 0.5 * m_DrawDP.Width;
			m_nScrnYc = 0.5 * m_DrawDP.Height;
			m_nWrldToPix = m_ExtHist_WrldToPix[m_nExtHist_CurrIdx];
			m_nPixToWrld = m_ExtHist_PixToWrld[m_nExtHist_CurrIdx];
			m_nPixToMeters = m_ExtHist_PixToMeters[m_nExtHist_CurrIdx];
			m_nScale = m_ExtHist_Scale[m_nExtHist_CurrIdx];

			if (m_nExtHist_CurrIdx > 0)
				PrevEnabled = true;
			else
				PrevEnabled = false;

			if (m_nExtHist_CurrIdx < m_ExtHist_WrldXc.Count - 1)
				NextEnabled = true;
			else
				NextEnabled = false;

			m_DrawDP.Invalidate();
		}
		/// <summary>
		/// Mirror of SetZoom_Prev: steps one entry forward. On the last entry nothing moves, and
		/// Prev is reported as available when more than one entry exists.
		/// </summary>
		public void SetZoom_Next(out bool PrevEnabled, out bool NextEnabled)
		{
			PrevEnabled = false;
			NextEnabled = false;

			if (!m_bIsOpen)
				return;

			if (m_ExtHist_WrldXc == null ||
				m_ExtHist_WrldYc == null ||
				m_ExtHist_WrldToPix == null ||
				m_ExtHist_PixToWrld == null ||
				m_ExtHist_PixToMeters == null ||
				m_ExtHist_Scale == null)
				return;

			if (m_ExtHist_WrldXc.Count == 0)
				return;

			if (m_nExtHist_CurrIdx == m_ExtHist_WrldXc.Count - 1)
			{
				NextEnabled = false;
				if (m_ExtHist_WrldXc.Count > 1)
					PrevEnabled = true;
				else
					PrevEnabled = false;

				return;
			}

			// else: v
			m_nExtHist_CurrIdx++;

			m_nWrldXc = m_ExtHist_WrldXc[m_nExtHist_CurrIdx];
			m_nWrldYc = m_ExtHist_WrldYc[m_nExtHist_CurrIdx];
			m_nScrnXc = 0.5 * m_DrawDP.Width;
			m_nScrnYc = 0.5 * m_DrawDP.Height;
			m_nWrldToPix = m_ExtHist_WrldToPix[m_nExtHist_CurrIdx];
			m_nPixToWrld = m_ExtHist_PixToWrld[m_nExtHist_CurrIdx];
			m_nPixToMeters = m_ExtHist_PixToMeters[m_nExtHist_CurrIdx];
			m_nScale = m_ExtHist_Scale[m_nExtHist_CurrIdx];

			// Y el resto es igual a lo anterior como si fuera un next (alejarse):
			if (m_nExtHist_CurrIdx > 0)
				PrevEnabled = true;
			else
				PrevEnabled = false;

			if (m_nExtHist_CurrIdx < m_ExtHist_WrldXc.Count - 1)
				NextEnabled = true;
			else
				NextEnabled = false;

			m_DrawDP.Invalidate();
		}

		/// <summary>
		/// Modes only decide how a plain left press is read in DrawDP_MouseDown and which cursor is
		/// restored afterwards.
		/// </summary>
		public void SetMode_Pan()
		{
			if (!m_bIsOpen)
				return;

			m_nMode = MODE_PAN;
			m_DrawDP.Cursor = m_pCursors[CURSOR_PAN];
		}
		public void SetMode_Zoom()
		{
			if (!m_bIsOpen)
				return;

			m_nMode = MODE_ZOOM;
			m_DrawDP.Cursor = Cursors.Cross;
		}
		/// <summary>
		/// In info mode a left press that is not a Ctrl or Shift press reports its world
		/// coordinates through OnInfo.
		/// </summary>
		public void SetMode_Info()
		{
			if (!m_bIsOpen)
				return;

			m_nMode = MODE_INFO;
			m_DrawDP.Cursor = Cursors.Help;
		}

		/// <summary>
		/// The four getters return the global bounds of the cached entities, or 0 while closed.
		/// </summary>
		public double GetMinX()
		{
			if (!m_bIsOpen)
				return 0;
			return m_nMinX;
		}
		public double GetMinY()
		{
			if (!m_bIsOpen)
				return 0;
			return m_nMinY;
		}
		public double GetMaxX()
		{
			if (!m_bIsOpen)
				return 0;
			return m_nMaxX;
		}
		public double GetMaxY()
		{
			if (!m_bIsOpen)
				return 0;
			return m_nMaxY;
		}

        /// <summary>
        /// Fills the caller's lists with every closed polyline of one layer: netDxf Polylines
        /// first, then LwPolylines. Entry i of X, Y, MinX, MinY, MaxX and MaxY belongs to the same
        /// polygon. Paint's m_nSelIdx follows this same order. LayerIdx is a position in
        /// m_LayerNames.
        /// </summary>
        public void GetLayerPolygons(int LayerIdx, List<List<double> > X, 
            List<List<double> > Y, 
            List<double> MinX, List<double> MinY, List<double> MaxX, List<double> MaxY)
        {
        	// The output lists are cleared before the open check, so a closed renderer or a bad
        	// index returns them empty.
        	X.Clear();
        	Y.Clear();
        	MinX.Clear();
        	MinY.Clear();
        	MaxX.Clear();
        	MaxY.Clear();

        	if (!m_bIsOpen)
				return;
			if (LayerIdx < 0 || LayerIdx > m_LayerNames.Count - 1)
				return;

			int i, n, m, k;
			double x1, y1;

			n = m_Polygons[LayerIdx].Count;
			for (i = 0; i < n; i++)
			{
				X.Add(new List<double>());
				Y.Add(new List<double>());
				// ±10E+100 seeds the running min and max, so the first vertex replaces them. A
				// polygon with no vertices keeps the seeds as its bounds.
				MinX.Add(+10E+100);
				MinY.Add(+10E+100);
				MaxX.Add(-10E+100);
				MaxY.Add(-10E+100);

				m = m_Polygons[LayerIdx][i].Vertexes.Count;
				for (k = 0; k < m; k++)
				{
					// Coordinates are shifted by the drawing's global minimum. With m_nMinX =
					// 250000 a vertex at x = 250030 comes out as 30, so callers get small numbers
					// starting near 0.
					x1 = m_Polygons[LayerIdx][i].Vertexes[k].Location.X - m_nMinX;
					y1 = m_Polygons[LayerIdx][i].Vertexes[k].Location.Y - m_nMinY;
					X[i].Add(x1);
					Y[i].Add(y1);

					if (x1 < MinX[i])	MinX[i] = x1;
					if (y1 < MinY[i])	MinY[i] = y1;
					if (x1 > MaxX[i])	MaxX[i] = x1;
					if (y1 > MaxY[i])	MaxY[i] = y1;
				}
			}

			// nOff is the output index where this kind starts. With 4 polygons, LwPolygon i lands
			// at index 4 + i.
			int nOff = X.Count; // Índice del primer elemento de este tipo.
			n = m_LwPolygons[LayerIdx].Count;
			for (i = 0; i < n; i++)
			{
				X.Add(new List<double>());
				Y.Add(new List<double>());
				MinX.Add(+10E+100);
				MinY.Add(+10E+100);
				MaxX.Add(-10E+100);
				MaxY.Add(-10E+100);

				m = m_LwPolygons[LayerIdx][i].Vertexes.Count;
				for (k = 0; k < m; k++)
				{
					x1 = m_LwPolygons[LayerIdx][i].Vertexes[k].Location.X - m_nMinX;
					y1 = m_LwPolygons[LayerIdx][i].Vertexes[k].Location.Y - m_nMinY;
					X[nOff + i].Add(x1);
					Y[nOff + i].Add(y1);

					if (x1 < MinX[nOff + i])	MinX[nOff + i] = x1;
					if (y1 < MinY[nOff + i])	MinY[nOff + i] = y1;
					if (x1 > MaxX[nOff + i])	MaxX[nOff + i] = x1;
					if (y1 > MaxY[nOff + i])	MaxY[nOff + i] = y1;
				}
			}
        }
        /// <summary>
        /// Returns every open shape of one layer as vertex lists, in this order: each line as a
        /// two-point entry, then Polylines, then LwPolylines. The same global-minimum shift and
        /// per-entry bounds as GetLayerPolygons apply.
        /// </summary>
        public void GetLayerPolylines(int LayerIdx, List<List<double> > X, 
            List<List<double> > Y, 
            List<double> MinX, List<double> MinY, List<double> MaxX, List<double> MaxY)
        {
        	X.Clear();
        	Y.Clear();
        	MinX.Clear();
        	MinY.Clear();
        	MaxX.Clear();
        	MaxY.Clear();

        	if (!m_bIsOpen)
				return;
			if (LayerIdx < 0 || LayerIdx > m_LayerNames.Count - 1)
				return;

			int i, n, m, k;
			double x1, y1;

			n = m_Lines[LayerIdx].Count;
			for (i = 0; i < n; i++)
			{
				X.Add(new List<double>());
				Y.Add(new List<double>());
				MinX.Add(+10E+100);
				MinY.Add(+10E+100);
				MaxX.Add(-10E+100);
				MaxY.Add(-10E+100);

				// A line has no vertex list, so its start and end points are added as the two
				// vertices of the entry.
				x1 = m_Lines[LayerIdx][i].StartPoint.X - m_nMinX;
				y1 = m_Lines[LayerIdx][i].StartPoint.Y - m_nMinY;
				X[i].Add(x1);
				Y[i].Add(y1);
				if (x1 < MinX[i])	MinX[i] = x1;
				if (y1 < MinY[i])	MinY[i] = y1;
				if (x1 > MaxX[i])	MaxX[i] = x1;
				if (y1 > MaxY[i])	MaxY[i] = y1;

				x1 = m_Lines[LayerIdx][i].EndPoint.X - m_nMinX;
				y1 = m_Lines[LayerIdx][i].EndPoint.Y - m_nMinY;
				X[i].Add(x1);
				Y[i].Add(y1);
				if (x1 < MinX[i])	MinX[i] = x1;
				if (y1 < MinY[i])	MinY[i] = y1;
				if (x1 > MaxX[i])	MaxX[i] = x1;
				if (y1 > MaxY[i])	MaxY[i] = y1;
			}

			int nOff = X.Count; // Índice del primer elemento de este tipo.
			n = m_Polylines[LayerIdx].Count;
			for (i = 0; i < n; i++)
			{
				X.Add(new List<double>());
				Y.Add(new List<double>());
				MinX.Add(+10E+100);
				MinY.Add(+10E+100);
				MaxX.Add(-10E+100);
				MaxY.Add(-10E+100);

				m = m_Polylines[LayerIdx][i].Vertexes.Count;
				for (k = 0; k < m; k++)
				{
					x1 = m_Polylines[LayerIdx][i].Vertexes[k].Location.X - m_nMinX;
					y1 = m_Polylines[LayerIdx][i].Vertexes[k].Location.Y - m_nMinY;
					X[nOff + i].Add(x1);
					Y[nOff + i].Add(y1);

					if (x1 < MinX[nOff + i])	MinX[nOff + i] = x1;
					if (y1 < MinY[nOff + i])	MinY[nOff + i] = y1;
					if (x1 > MaxX[nOff + i])	MaxX[nOff + i] = x1;
					if (y1 > MaxY[nOff + i])	MaxY[nOff + i] = y1;
				}
			}

			nOff = X.Count; // Índice del primer elemento de este tipo.
			n = m_LwPolylines[LayerIdx].Count;
			for (i = 0; i < n; i++)
			{
				X.Add(new List<double>());
				Y.Add(new List<double>());
				MinX.Add(+10E+100);
				MinY.Add(+10E+100);
				MaxX.Add(-10E+100);
				MaxY.Add(-10E+100);

				m = m_LwPolylines[LayerIdx][i].Vertexes.Count;
				for (k = 0; k < m; k++)
				{
					x1 = m_LwPolylines[LayerIdx][i].Vertexes[k].Location.X - m_nMinX;
					y1 = m_LwPolylines[LayerIdx][i].Vertexes[k].Location.Y - m_nMinY;
					X[nOff + i].Add(x1);
					Y[nOff + i].Add(y1);

					if (x1 < MinX[nOff + i])	MinX[nOff + i] = x1;
					if (y1 < MinY[nOff + i])	MinY[nOff + i] = y1;
					if (x1 > MaxX[nOff + i])	MaxX[nOff + i] = x1;
					if (y1 > MaxY[nOff + i])	MaxY[nOff + i] = y1;
				}
			}

        }
        /// <summary>
        /// Combines both sets into one list: lines, Polylines and LwPolylines are tagged 0 in
        /// PolyType, then closed Polylines and LwPolylines are tagged 1. PolyType[i] describes X[i]
        /// and Y[i].
        /// </summary>
        public void GetLayerPolylinesAndPolygons(int LayerIdx, List<int> PolyType,
            List<List<double> > X, List<List<double> > Y, 
            List<double> MinX, List<double> MinY, List<double> MaxX, List<double> MaxY)
        {
        	PolyType.Clear();
        	X.Clear();
        	Y.Clear();
        	MinX.Clear();
        	MinY.Clear();
        	MaxX.Clear();
        	MaxY.Clear();

        	if (!m_bIsOpen)
				return;
			if (LayerIdx < 0 || LayerIdx > m_LayerNames.Count - 1)
				return;

			int i, n, m, k;
			double x1, y1;

			n = m_Lines[LayerIdx].Count;
			for (i = 0; i < n; i++)
			{
				PolyType.Add(0);
				X.Add(new List<double>());
				Y.Add(new List<double>());
				MinX.Add(+10E+100);
				MinY.Add(+10E+100);
				MaxX.Add(-10E+100);
				MaxY.Add(-10E+100);

				x1 = m_Lines[LayerIdx][i].StartPoint.X - m_nMinX;
				y1 = m_Lines[LayerIdx][i].StartPoint.Y - m_nMinY;
				X[i].Add(x1);
				Y[i].Add(y1);
				if (x1 < MinX[i])	MinX[i] = x1;
				if (y1 < MinY[i])	MinY[i] = y1;
				if (x1 > MaxX[i])	MaxX[i] = x1;
				if (y1 > MaxY[i])	MaxY[i] = y1;

				x1 = m_Lines[LayerIdx][i].EndPoint.X - m_nMinX;
				y1 = m_Lines[LayerIdx][i].EndPoint.Y - m_nMinY;
				X[i].Add(x1);
				Y[i].Add(y1);
				if (x1 < MinX[i])	MinX[i] = x1;
				if (y1 < MinY[i])	MinY[i] = y1;
				if (x1 > MaxX[i])	MaxX[i] = x1;
				if (y1 > MaxY[i])	MaxY[i] = y1;
			}

			int nOff = X.Count; // Índice del primer elemento de este tipo.
			n = m_Polylines[LayerIdx].Count;
			for (i = 0; i < n; i++)
			{
				PolyType.Add(0);
				X.Add(new List<double>());
				Y.Add(new List<double>());
				MinX.Add(+10E+100);
				MinY.Add(+10E+100);
				MaxX.Add(-10E+100);
				MaxY.Add(-10E+100);

				m = m_Polylines[LayerIdx][i].Vertexes.Count;
				for (k = 0; k < m; k++)
				{
					x1 = m_Polylines[LayerIdx][i].Vertexes[k].Location.X - m_nMinX;
					y1 = m_Polylines[LayerIdx][i].Vertexes[k].Location.Y - m_nMinY;
					X[nOff + i].Add(x1);
					Y[nOff + i].Add(y1);

					if (x1 < MinX[nOff + i])	MinX[nOff + i] = x1;
					if (y1 < MinY[nOff + i])	MinY[nOff + i] = y1;
					if (x1 > MaxX[nOff + i])	MaxX[nOff + i] = x1;
					if (y1 > MaxY[nOff + i])	MaxY[nOff + i] = y1;
				}
			}

			nOff = X.Count; // Índice del primer elemento de este tipo.
			n = m_LwPolylines[LayerIdx].Count;
			for (i = 0; i < n; i++)
			{
				PolyType.Add(0);
				X.Add(new List<double>());
				Y.Add(new List<double>());
				MinX.Add(+10E+100);
				MinY.Add(+10E+100);
				MaxX.Add(-10E+100);
				MaxY.Add(-10E+100);

				m = m_LwPolylines[LayerIdx][i].Vertexes.Count;
				for (k = 0; k < m; k++)
				{
					x1 = m_LwPolylines[LayerIdx][i].Vertexes[k].Location.X - m_nMinX;
					y1 = m_LwPolylines[LayerIdx][i].Vertexes[k].Location.Y - m_nMinY;
					X[nOff + i].Add(x1);
					Y[nOff + i].Add(y1);

					if (x1 < MinX[nOff + i])	MinX[nOff + i] = x1;
					if (y1 < MinY[nOff + i])	MinY[nOff + i] = y1;
					if (x1 > MaxX[nOff + i])	MaxX[nOff + i] = x1;
					if (y1 > MaxY[nOff + i])	MaxY[nOff + i] = y1;
				}
			}

			nOff = X.Count; // Índice del primer elemento de este tipo.
			n = m_Polygons[LayerIdx].Count;
			for (i = 0; i < n; i++)
			{
				// Closed shapes get type 1, so a caller can tell them apart from the open ones
				// above without knowing the group offsets.
				PolyType.Add(1);
				X.Add(new List<double>());
				Y.Add(new List<double>());
				MinX.Add(+10E+100);
				MinY.Add(+10E+100);
				MaxX.Add(-10E+100);
				MaxY.Add(-10E+100);

				m = m_Polygons[LayerIdx][i].Vertexes.Count;
				for (k = 0; k < m; k++)
				{
					x1 = m_Polygons[LayerIdx][i].Vertexes[k].Location.X - m_nMinX;
					y1 = m_Polygons[LayerIdx][i].Vertexes[k].Location.Y - m_nMinY;
					X[nOff + i].Add(x1);
					Y[nOff + i].Add(y1);

					if (x1 < MinX[nOff + i])	MinX[nOff + i] = x1;
					if (y1 < MinY[nOff + i])	MinY[nOff + i] = y1;
					if (x1 > MaxX[nOff + i])	MaxX[nOff + i] = x1;
					if (y1 > MaxY[nOff + i])	MaxY[nOff + i] = y1;
				}
			}

			nOff = X.Count; // Índice del primer elemento de este tipo.
			n = m_LwPolygons[LayerIdx].Count;
			for (i = 0; i < n; i++)
			{
				PolyType.Add(1);
				X.Add(new List<double>());
				Y.Add(new List<double>());
				MinX.Add(+10E+100);
				MinY.Add(+10E+100);
				MaxX.Add(-10E+100);
				MaxY.Add(-10E+100);

				m = m_LwPolygons[LayerIdx][i].Vertexes.Count;
				for (k = 0; k < m; k++)
				{
					x1 = m_LwPolygons[LayerIdx][i].Vertexes[k].Location.X - m_nMinX;
					y1 = m_LwPolygons[LayerIdx][i].Vertexes[k].Location.Y - m_nMinY;
					X[nOff + i].Add(x1);
					Y[nOff + i].Add(y1);

					if (x1 < MinX[nOff + i])	MinX[nOff + i] = x1;
					if (y1 < MinY[nOff + i])	MinY[nOff + i] = y1;
					if (x1 > MaxX[nOff + i])	MaxX[nOff + i] = x1;
					if (y1 > MaxY[nOff + i])	MaxY[nOff + i] = y1;
				}
			}

        }
        /// <summary>
        /// Returns the position and display string of each Text and then each MText of one layer,
        /// shifted by the global minimum like the vertex getters. X, Y and Txt stay parallel.
        /// </summary>
        public void GetLayerTexts(int LayerIdx, List<double> X, List<double> Y, 
            List<string> Txt)
        {
        	X.Clear();
        	Y.Clear();
        	Txt.Clear();

        	if (!m_bIsOpen)
				return;
			if (LayerIdx < 0 || LayerIdx > m_LayerNames.Count - 1)
				return;

			int i, n;
			double x1, y1;
			string sVal;

			n = m_Texts[LayerIdx].Count;
			for (i = 0; i < n; i++)
			{
				x1 = m_Texts[LayerIdx][i].Position.X - m_nMinX;
				y1 = m_Texts[LayerIdx][i].Position.Y - m_nMinY;
				// The DXF control codes %%d, %%p and %%c become the degree, plus-minus and
				// diameter signs in either case, and %%% becomes a single percent sign. The result
				// is trimmed, so a value of "  %%d " gives "°".
				sVal = m_Texts[LayerIdx][i].Value.Replace("%%d", "°").
					Replace("%%D", "°").
					Replace("%%p", "±").
					Replace("%%P", "±").
					Replace("%%c", "∅").
					Replace("%%C", "∅").
					Replace("%%%", "%");
				sVal = sVal.Trim();
				
				X.Add(x1);
				Y.Add(y1);
				Txt.Add(sVal);
			}

			n = m_MTexts[LayerIdx].Count;
			for (i = 0; i < n; i++)
			{
				x1 = m_MTexts[LayerIdx][i].Position.X - m_nMinX;
				y1 = m_MTexts[LayerIdx][i].Position.Y - m_nMinY;
				// PlainText takes the MText content without its formatting codes before the same
				// symbol replacement.
				sVal = m_MTexts[LayerIdx][i].PlainText().Replace("%%d", "°").
					Replace("%%D", "°").
					Replace("%%p", "±").
					Replace("%%P", "±").
					Replace("%%c", "∅").
					Replace("%%C", "∅").
					Replace("%%%", "%");
				sVal = sVal.Trim();

				X.Add(x1);
				Y.Add(y1);
				Txt.Add(sVal);
			}
        }

		/// <summary>
		/// Writes a new DXF containing only what the user sees: enabled layers, enabled entity
		/// kinds, and entities inside the current view. Each exported entity is a clone, so the
		/// loaded document is not changed.
		/// </summary>
		public void Export(string FileName)
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;

			// Primero ajusto el fichero a exportar de acuerdo a los objetos y capas activas y visibles:
			DxfDocument DXFD = new DxfDocument();

			// The view rectangle in world units comes from the bottom-left and top-right panel
			// corners. Because screen y grows downward, (0, Height) gives the world minimum.
			ScrnToWrld(0, m_DrawDP.Height, out m_nMinWrldX, out m_nMinWrldY);
			ScrnToWrld(m_DrawDP.Width, 0, out m_nMaxWrldX, out m_nMaxWrldY);

			// l walks positions in m_LayerIdxs, which index the visibility lists; nLyrIdx is the
			// matching position in m_LayerNames and the caches.
			int nLayersCount = m_LayerIdxs.Count;
			for (int l = 0; l < nLayersCount; l++)
			{
				if (m_LayerVis[l])
				{
					// añado la capa que es:
					int nLyrIdx = m_LayerIdxs[l];
					// The layer object is looked up by name in the source document and added to
					// the new one before any entity of that layer.
					DXFD.Layers.Add(m_DXF.Layers[m_LayerNames[nLyrIdx]]);

					// An entity kind is exported only when it is enabled both globally
					// (m_LayerEntityVis) and for this layer (m_LayerEntityLayerVis[l]).
					if (m_LayerEntityVis[ENTITY_POINT_IDX] && m_LayerEntityLayerVis[l][ENTITY_POINT_IDX])	DoExport_Points(nLyrIdx, DXFD);
					if (m_LayerEntityVis[ENTITY_TEXT_IDX] && m_LayerEntityLayerVis[l][ENTITY_TEXT_IDX])	DoExport_Texts(nLyrIdx, DXFD);
					if (m_LayerEntityVis[ENTITY_MTEXT_IDX] && m_LayerEntityLayerVis[l][ENTITY_MTEXT_IDX])	DoExport_MTexts(nLyrIdx, DXFD);
					if (m_LayerEntityVis[ENTITY_LINE_IDX] && m_LayerEntityLayerVis[l][ENTITY_LINE_IDX])	DoExport_Lines(nLyrIdx, DXFD);
					if (m_LayerEntityVis[ENTITY_POLYLINE_IDX] && m_LayerEntityLayerVis[l][ENTITY_POLYLINE_IDX])	DoExport_Polylines(nLyrIdx, DXFD);
					if (m_LayerEntityVis[ENTITY_LWPOLYLINE_IDX] && m_LayerEntityLayerVis[l][ENTITY_LWPOLYLINE_IDX])	DoExport_LwPolylines(nLyrIdx, DXFD);
					if (m_LayerEntityVis[ENTITY_POLYGON_IDX] && m_LayerEntityLayerVis[l][ENTITY_POLYGON_IDX])	DoExport_Polygons(nLyrIdx, DXFD);
					if (m_LayerEntityVis[ENTITY_LWPOLYGON_IDX] && m_LayerEntityLayerVis[l][ENTITY_LWPOLYGON_IDX])	DoExport_LwPolygons(nLyrIdx, DXFD);
				}
			}

			// Ya teniendo el DXF en memoria, lo guardo en un fichero temporal con _ detrás:
			string sTemp = FileName + "_";
			// The document is first saved to FileName plus "_" and then rewritten into FileName.
			DXFD.Save(sTemp, false);

			// Ahora, leo el archivo ASCII que obtuve, y lo paso a FileName
			// saltándome las 2 primeras líneas. Ambos en ascii:
			StreamReader r = null;
			StreamWriter w = null;
			try
			{
				// Both files use code page 1252, so the bytes of each copied line are written back
				// in the same encoding.
				r = new StreamReader(sTemp, Encoding.GetEncoding(1252));
				w = new StreamWriter(FileName, false, Encoding.GetEncoding(1252));

				string sLine;
				sLine = r.ReadLine();
				// The first two lines read here are discarded; every line after them is copied
				// unchanged to FileName.
				sLine = r.ReadLine(); // <-- normalmente son 2... pero no siempre.
				while ((sLine = r.ReadLine()) != null)
					w.WriteLine(sLine);

				r.Close();
				r.Dispose();
				r = null;
				w.Close();
				w.Dispose();
				w = null;
			}
			finally
			{
				if (r != null) r.Dispose();
				if (w != null) w.Dispose();
				// The temporary file is deleted even when the copy throws.
				File.Delete(sTemp);
			}

			DXFD = null;
		}

		#endregion

		#region Métodos Privados

		// GetObjects:

		void GetObjects()
		{
			// The global bounds start at ±10E+100 so the first accepted entity replaces them; the
			// GetObjects_* passes only ever widen them.
			m_nMinX = +10E+100;
			m_nMinY = +10E+100;
			m_nMaxX = -10E+100;
			m_nMaxY = -10E+100;

			// Per-layer lists get one slot for every name in m_LayerNames, so a layer-name
			// position can index them directly even for layers not in m_LayerIdxs.
			m_LayerContainsObjects = new List<bool>();
			m_LayerMinX = new List<double>();
			m_LayerMinY = new List<double>();
			m_LayerMaxX = new List<double>();
			m_LayerMaxY = new List<double>();

			int i;
			// ENTITIES has eight names, so the count arrays have one slot per ENTITY_*_IDX
			// constant.
			int nEntitiesCount = ENTITIES.Length;
			m_EntitiesCount = new int[nEntitiesCount];
			for (i = 0; i < nEntitiesCount; i++)
				m_EntitiesCount[i] = 0;

			m_EntitiesByLayerCount = new List<int[]>();
			m_Points = new List<List<Point> >();
			m_Texts = new List<List<Text> >();
			m_MTexts = new List<List<MText> >();
			m_Lines = new List<List<Line> >();
			m_Polylines = new List<List<Polyline> >();
			m_PolylinesMinX = new List<List<double> >();
			m_PolylinesMinY = new List<List<double> >();
			m_PolylinesMaxX = new List<List<double> >();
			m_PolylinesMaxY = new List<List<double> >();
			m_LwPolylines = new List<List<LwPolyline> >();
			m_LwPolylinesMinX = new List<List<double> >();
			m_LwPolylinesMinY = new List<List<double> >();
			m_LwPolylinesMaxX = new List<List<double> >();
			m_LwPolylinesMaxY = new List<List<double> >();
			m_Polygons = new List<List<Polyline> >();
			m_PolygonsMinX = new List<List<double> >();
			m_PolygonsMinY = new List<List<double> >();
			m_PolygonsMaxX = new List<List<double> >();
			m_PolygonsMaxY = new List<List<double> >();
			m_LwPolygons = new List<List<LwPolyline> >();
			m_LwPolygonsMinX = new List<List<double> >();
			m_LwPolygonsMinY = new List<List<double> >();
			m_LwPolygonsMaxX = new List<List<double> >();
			m_LwPolygonsMaxY = new List<List<double> >();

			int nLayerCount = m_LayerNames.Count;
			for (i = 0; i < nLayerCount; i++)
			{
				m_LayerContainsObjects.Add(false);
				m_LayerMinX.Add(+10E+100);
				m_LayerMinY.Add(+10E+100);
				m_LayerMaxX.Add(-10E+100);
				m_LayerMaxY.Add(-10E+100);
				
				m_EntitiesByLayerCount.Add(new int[nEntitiesCount]);
				int j;
				for (j = 0; j < nEntitiesCount; j++)
					m_EntitiesByLayerCount[i][j] = 0;
				
				m_Points.Add(new List<Point>());
				m_Texts.Add(new List<Text>());
				m_MTexts.Add(new List<MText>());
				m_Lines.Add(new List<Line>());
				m_Polylines.Add(new List<Polyline>());
				m_PolylinesMinX.Add(new List<double>());
				m_PolylinesMinY.Add(new List<double>());
				m_PolylinesMaxX.Add(new List<double>());
				m_PolylinesMaxY.Add(new List<double>());
				m_LwPolylines.Add(new List<LwPolyline>());
				m_LwPolylinesMinX.Add(new List<double>());
				m_LwPolylinesMinY.Add(new List<double>());
				m_LwPolylinesMaxX.Add(new List<double>());
				m_LwPolylinesMaxY.Add(new List<double>());
				m_Polygons.Add(new List<Polyline>());
				m_PolygonsMinX.Add(new List<double>());
				m_PolygonsMinY.Add(new List<double>());
				m_PolygonsMaxX.Add(new List<double>());
				m_PolygonsMaxY.Add(new List<double>());
				m_LwPolygons.Add(new List<LwPolyline>());
				m_LwPolygonsMinX.Add(new List<double>());
				m_LwPolygonsMinY.Add(new List<double>());
				m_LwPolygonsMaxX.Add(new List<double>());
				m_LwPolygonsMaxY.Add(new List<double>());
			}

			// Each pass appends to the shared bounds and counters. Order only affects the order of
			// entities inside each list, which is also the draw order.
			GetObjects_Point();
			GetObjects_Text();
			GetObjects_MText();
			GetObjects_Line();
			GetObjects_Polyline();
			GetObjects_LwPolyline();
			GetObjects_Polygon();
			GetObjects_LwPolygon();
		}

		/// <summary>
		/// Caches points whose layer is both named in m_LayerNames and listed in m_LayerIdxs. A
		/// point passes only when |x| and |y| are both at least 1000. A point at (500, 2000) is
		/// skipped and also stays out of every bound and count.
		/// </summary>
		void GetObjects_Point()
		{
            int nLayerIdx;
            double x, y, x0, y0;

            foreach (Point pt in m_DXF.Points)
            {
                // IndexOf returns the first match, so with duplicate names every entity goes to
                // the first of them.
                nLayerIdx = m_LayerNames.IndexOf(pt.Layer.Name);
                if (nLayerIdx == -1)
                    continue;
				if (!m_LayerIdxs.Contains(nLayerIdx))
					continue;
                    
                // For a point the min and max corners are the same location, so it widens the
                // bounds by a single coordinate.
                x = pt.Location.X;
                y = pt.Location.Y;
                x0 = pt.Location.X;
                y0 = pt.Location.Y;
				if (Math.Abs(x) >= FILTER_MIN_X && Math.Abs(y) >= FILTER_MIN_Y &&
					Math.Abs(x0) >= FILTER_MIN_X && Math.Abs(y0) >= FILTER_MIN_Y)
				{
					m_Points[nLayerIdx].Add(pt);
					m_EntitiesCount[ENTITY_POINT_IDX]++;
					m_EntitiesByLayerCount[nLayerIdx][ENTITY_POINT_IDX]++;
                        
					if (!m_LayerContainsObjects[nLayerIdx])
						m_LayerContainsObjects[nLayerIdx] = true;
					if (x < m_LayerMinX[nLayerIdx])	m_LayerMinX[nLayerIdx] = x;
					if (y < m_LayerMinY[nLayerIdx])	m_LayerMinY[nLayerIdx] = y;
					if (x0 > m_LayerMaxX[nLayerIdx]) m_LayerMaxX[nLayerIdx] = x0;
					if (y0 > m_LayerMaxY[nLayerIdx]) m_LayerMaxY[nLayerIdx] = y0;
                        
					if (x < m_nMinX) m_nMinX = x;
					if (y < m_nMinY) m_nMinY = y;
					if (x0 > m_nMaxX) m_nMaxX = x0;
					if (y0 > m_nMaxY) m_nMaxY = y0;
				}
            }
        }
        /// <summary>
        /// Same rules as points, applied to a Text's insertion position only; the text's extent
        /// does not count toward the bounds.
        /// </summary>
        void GetObjects_Text()
        {
			int nLayerIdx;
            double x, y, x0, y0;

			// Pueden haber métodos más eficientes dentro de la lib pa' hacer estas consultas
			// en fin, hay que iterar y hacer la cosa demasiado cutre y feísima :(
            foreach (Text txt in m_DXF.Texts)
            {
                nLayerIdx = m_LayerNames.IndexOf(txt.Layer.Name);
                if (nLayerIdx == -1)
                    continue;
				if (!m_LayerIdxs.Contains(nLayerIdx))
					continue;

				x = txt.Position.X;
                y = txt.Position.Y;
                x0 = txt.Position.X;
                y0 = txt.Position.Y;
				if (Math.Abs(x) >= FILTER_MIN_X && Math.Abs(y) >= FILTER_MIN_Y &&
					Math.Abs(x0) >= FILTER_MIN_X && Math.Abs(y0) >= FILTER_MIN_Y)
				{
					m_Texts[nLayerIdx].Add(txt);
					m_EntitiesCount[ENTITY_TEXT_IDX]++;
					m_EntitiesByLayerCount[nLayerIdx][ENTITY_TEXT_IDX]++;
                    
					if (!m_LayerContainsObjects[nLayerIdx])
						m_LayerContainsObjects[nLayerIdx] = true;
					if (x < m_LayerMinX[nLayerIdx])	m_LayerMinX[nLayerIdx] = x;
					if (y < m_LayerMinY[nLayerIdx])	m_LayerMinY[nLayerIdx] = y;
					if (x0 > m_LayerMaxX[nLayerIdx]) m_LayerMaxX[nLayerIdx] = x0;
					if (y0 > m_LayerMaxY[nLayerIdx]) m_LayerMaxY[nLayerIdx] = y0;
                    
					if (x < m_nMinX) m_nMinX = x;
					if (y < m_nMinY) m_nMinY = y;
					if (x0 > m_nMaxX) m_nMaxX = x0;
					if (y0 > m_nMaxY) m_nMaxY = y0;
				}
            }
        }
        /// <summary>
        /// Same rules as Text, using the MText position.
        /// </summary>
        void GetObjects_MText()
        {
			int nLayerIdx;
            double x, y, x0, y0;

			// Pueden haber métodos más eficientes dentro de la lib pa' hacer estas consultas
			// en fin, hay que iterar y hacer la cosa demasiado cutre y feísima :(
            foreach (MText mtxt in m_DXF.MTexts)
            {
                nLayerIdx = m_LayerNames.IndexOf(mtxt.Layer.Name);
                if (nLayerIdx == -1)
                    continue;
				if (!m_LayerIdxs.Contains(nLayerIdx))
					continue;
                    
                x = mtxt.Position.X;
                y = mtxt.Position.Y;
                x0 = mtxt.Position.X;
                y0 = mtxt.Position.Y;
                if (Math.Abs(x) >= FILTER_MIN_X && Math.Abs(y) >= FILTER_MIN_Y &&
                	Math.Abs(x0) >= FILTER_MIN_X && Math.Abs(y0) >= FILTER_MIN_Y)
                {
	                m_MTexts[nLayerIdx].Add(mtxt);
	                m_EntitiesCount[ENTITY_MTEXT_IDX]++;
	                m_EntitiesByLayerCount[nLayerIdx][ENTITY_MTEXT_IDX]++;
	                
	                if (!m_LayerContainsObjects[nLayerIdx])
						m_LayerContainsObjects[nLayerIdx] = true;
					if (x < m_LayerMinX[nLayerIdx])	m_LayerMinX[nLayerIdx] = x;
					if (y < m_LayerMinY[nLayerIdx])	m_LayerMinY[nLayerIdx] = y;
					if (x0 > m_LayerMaxX[nLayerIdx])	m_LayerMaxX[nLayerIdx] = x0;
					if (y0 > m_LayerMaxY[nLayerIdx])	m_LayerMaxY[nLayerIdx] = y0;
	                
	                if (x < m_nMinX)	m_nMinX = x;
					if (y < m_nMinY)	m_nMinY = y;
					if (x0 > m_nMaxX)	m_nMaxX = x0;
					if (y0 > m_nMaxY)	m_nMaxY = y0;
                }
            }
        }
		/// <summary>
		/// A line is tested and bounded by its box: min and max of the two end points on each axis.
		/// A line from (2000, 5000) to (1500, 1200) gives x 1500..2000 and y 1200..5000, and passes
		/// the 1000 filter.
		/// </summary>
		void GetObjects_Line()
		{
			int nLayerIdx;
			double x0, y0, x1, y1;

			// IMPORTANTE: Lo del MinX y así le hace cagarla un poco porque las líneas en forma
			// invertida no se toman en cuenta, por lo que todos los cálculos salen mal y el DXF aparece
			// fuera de la ventana del programa... es un engañito que se estaba teniendo va...

			foreach (Line line in m_DXF.Lines)
			{
				nLayerIdx = m_LayerNames.IndexOf(line.Layer.Name);
				if (nLayerIdx == -1)
					continue;
				if (!m_LayerIdxs.Contains(nLayerIdx))
					continue;

				x0 = Math.Min(line.StartPoint.X, line.EndPoint.X);
				y0 = Math.Min(line.StartPoint.Y, line.EndPoint.Y);
				x1 = Math.Max(line.StartPoint.X, line.EndPoint.X);
				y1 = Math.Max(line.StartPoint.Y, line.EndPoint.Y);
				// All four box edges must be at least 1000 in absolute value. A line from (-1500,
				// 2000) to (1500, 2000) passes, while one touching x = 800 does not.
				if (Math.Abs(x0) >= FILTER_MIN_X && Math.Abs(y0) >= FILTER_MIN_Y &&
					Math.Abs(x1) >= FILTER_MIN_X && Math.Abs(y1) >= FILTER_MIN_Y)
				{
					m_Lines[nLayerIdx].Add(line);
					m_EntitiesCount[ENTITY_LINE_IDX]++;
					m_EntitiesByLayerCount[nLayerIdx][ENTITY_LINE_IDX]++;

					if (!m_LayerContainsObjects[nLayerIdx])
						m_LayerContainsObjects[nLayerIdx] = true;
					if (x0 < m_LayerMinX[nLayerIdx]) m_LayerMinX[nLayerIdx] = x0;
					if (y0 < m_LayerMinY[nLayerIdx]) m_LayerMinY[nLayerIdx] = y0;
					if (x1 > m_LayerMaxX[nLayerIdx]) m_LayerMaxX[nLayerIdx] = x1;
					if (y1 > m_LayerMaxY[nLayerIdx]) m_LayerMaxY[nLayerIdx] = y1;
                    
					if (x0 < m_nMinX) m_nMinX = x0;
					if (y0 < m_nMinY) m_nMinY = y0;
					if (x1 > m_nMaxX) m_nMaxX = x1;
					if (y1 > m_nMaxY) m_nMaxY = y1;
				}
			}
		}
		/// <summary>
		/// Caches netDxf Polylines that are not closed; the closed ones go to the polygon pass. The
		/// bounding box is taken over all vertices and stored per entity, in the same order as
		/// m_Polylines, for the export view test.
		/// </summary>
		void GetObjects_Polyline()
		{
			int nLayerIdx, n, i;
			double x, y, minx, miny, maxx, maxy;

			foreach (Polyline polyline in m_DXF.Polylines)
			{
				if (polyline.IsClosed)
					continue;

				nLayerIdx = m_LayerNames.IndexOf(polyline.Layer.Name);
				if (nLayerIdx == -1)
					continue;
				if (!m_LayerIdxs.Contains(nLayerIdx))
					continue;

				// A polyline with no vertices keeps the sentinels. |±10E+100| passes the filter,
				// so it is cached with those bounds and pushes the layer and global bounds to the
				// sentinels.
				minx = +10E+100;
				miny = +10E+100;
				maxx = -10E+100;
				maxy = -10E+100;
				n = polyline.Vertexes.Count;
				for(i = 0; i < n; i++)
				{
					x = polyline.Vertexes[i].Location.X;
					y = polyline.Vertexes[i].Location.Y;
					if (x < minx)
						minx = x;
					if (y < miny)
						miny = y;
					if (x > maxx)
						maxx = x;
					if (y > maxy)
						maxy = y;
				}

				if (Math.Abs(minx) >= FILTER_MIN_X && Math.Abs(miny) >= FILTER_MIN_Y &&
					Math.Abs(maxx) >= FILTER_MIN_X && Math.Abs(maxy) >= FILTER_MIN_Y)
				{
					m_Polylines[nLayerIdx].Add(polyline);
					m_EntitiesCount[ENTITY_POLYLINE_IDX]++;
					m_EntitiesByLayerCount[nLayerIdx][ENTITY_POLYLINE_IDX]++;

					if (!m_LayerContainsObjects[nLayerIdx])
						m_LayerContainsObjects[nLayerIdx] = true;
					// The four bound lists grow only here, next to the Add to m_Polylines, so
					// entity i and bounds i stay aligned.
					m_PolylinesMinX[nLayerIdx].Add(minx);
					m_PolylinesMinY[nLayerIdx].Add(miny);
					m_PolylinesMaxX[nLayerIdx].Add(maxx);
					m_PolylinesMaxY[nLayerIdx].Add(maxy);
					if (minx < m_LayerMinX[nLayerIdx]) m_LayerMinX[nLayerIdx] = minx;
					if (miny < m_LayerMinY[nLayerIdx]) m_LayerMinY[nLayerIdx] = miny;
					if (maxx > m_LayerMaxX[nLayerIdx]) m_LayerMaxX[nLayerIdx] = maxx;
					if (maxy > m_LayerMaxY[nLayerIdx]) m_LayerMaxY[nLayerIdx] = maxy;

					if (minx < m_nMinX) m_nMinX = minx;
					if (miny < m_nMinY) m_nMinY = miny;
					if (maxx > m_nMaxX) m_nMaxX = maxx;
					if (maxy > m_nMaxY) m_nMaxY = maxy;
				}
			}
		}
		/// <summary>
		/// Same as GetObjects_Polyline for open LwPolylines, filling the LwPolyline lists.
		/// </summary>
		void GetObjects_LwPolyline()
		{
			int nLayerIdx, n, i;
			double x, y, minx, miny, maxx, maxy;

			foreach (LwPolyline lwpolyline in m_DXF.LwPolylines)
			{
				if (lwpolyline.IsClosed)
					continue;

				nLayerIdx = m_LayerNames.IndexOf(lwpolyline.Layer.Name);
				if (nLayerIdx == -1)
					continue;
				if (!m_LayerIdxs.Contains(nLayerIdx))
					continue;

				minx = +10E+100;
				miny = +10E+100;
				maxx = -10E+100;
				maxy = -10E+100;
				n = lwpolyline.Vertexes.Count;
				for (i = 0; i < n; i++)
				{
					x = lwpolyline.Vertexes[i].Location.X;
					y = lwpolyline.Vertexes[i].Location.Y;
					if (x < minx)
						minx = x;
					if (y < miny)
						miny = y;
					if (x > maxx)
						maxx = x;
					if (y > maxy)
						maxy = y;
				}

				if (Math.Abs(minx) >= FILTER_MIN_X && Math.Abs(miny) >= FILTER_MIN_Y &&
					Math.Abs(maxx) >= FILTER_MIN_X && Math.Abs(maxy) >= FILTER_MIN_Y)
				{
					m_LwPolylines[nLayerIdx].Add(lwpolyline);
					m_EntitiesCount[ENTITY_LWPOLYLINE_IDX]++;
					m_EntitiesByLayerCount[nLayerIdx][ENTITY_LWPOLYLINE_IDX]++;

					if (!m_LayerContainsObjects[nLayerIdx])
						m_LayerContainsObjects[nLayerIdx] = true;
					m_LwPolylinesMinX[nLayerIdx].Add(minx);
					m_LwPolylinesMinY[nLayerIdx].Add(miny);
					m_LwPolylinesMaxX[nLayerIdx].Add(maxx);
					m_LwPolylinesMaxY[nLayerIdx].Add(maxy);
					if (minx < m_LayerMinX[nLayerIdx]) m_LayerMinX[nLayerIdx] = minx;
					if (miny < m_LayerMinY[nLayerIdx]) m_LayerMinY[nLayerIdx] = miny;
					if (maxx > m_LayerMaxX[nLayerIdx]) m_LayerMaxX[nLayerIdx] = maxx;
					if (maxy > m_LayerMaxY[nLayerIdx]) m_LayerMaxY[nLayerIdx] = maxy;

					if (minx < m_nMinX) m_nMinX = minx;
					if (miny < m_nMinY) m_nMinY = miny;
					if (maxx > m_nMaxX) m_nMaxX = maxx;
					if (maxy > m_nMaxY) m_nMaxY = maxy;
				}
			}
		}
		/// <summary>
		/// Takes the closed Polylines skipped by GetObjects_Polyline, so each polyline lands in
		/// exactly one of the two caches.
		/// </summary>
		void GetObjects_Polygon()
		{
			int nLayerIdx, n, i;
			double x, y, minx, miny, maxx, maxy;

			foreach (Polyline polyline in m_DXF.Polylines)
			{
				if (!polyline.IsClosed)
					continue;

				nLayerIdx = m_LayerNames.IndexOf(polyline.Layer.Name);
				if (nLayerIdx == -1)
					continue;
				if (!m_LayerIdxs.Contains(nLayerIdx))
					continue;

				minx = +10E+100;
				miny = +10E+100;
				maxx = -10E+100;
				maxy = -10E+100;
				n = polyline.Vertexes.Count;
				for (i = 0; i < n; i++)
				{
					x = polyline.Vertexes[i].Location.X;
					y = polyline.Vertexes[i].Location.Y;
					if (x < minx)
						minx = x;
					if (y < miny)
						miny = y;
					if (x > maxx)
						maxx = x;
					if (y > maxy)
						maxy = y;
				}

				if (Math.Abs(minx) >= FILTER_MIN_X && Math.Abs(miny) >= FILTER_MIN_Y &&
					Math.Abs(maxx) >= FILTER_MIN_X && Math.Abs(maxy) >= FILTER_MIN_Y)
				{
					m_Polygons[nLayerIdx].Add(polyline);
					m_EntitiesCount[ENTITY_POLYGON_IDX]++;
					m_EntitiesByLayerCount[nLayerIdx][ENTITY_POLYGON_IDX]++;

					if (!m_LayerContainsObjects[nLayerIdx])
						m_LayerContainsObjects[nLayerIdx] = true;
					m_PolygonsMinX[nLayerIdx].Add(minx);
					m_PolygonsMinY[nLayerIdx].Add(miny);
					m_PolygonsMaxX[nLayerIdx].Add(maxx);
					m_PolygonsMaxY[nLayerIdx].Add(maxy);
					if (minx < m_LayerMinX[nLayerIdx]) m_LayerMinX[nLayerIdx] = minx;
					if (miny < m_LayerMinY[nLayerIdx]) m_LayerMinY[nLayerIdx] = miny;
					if (maxx > m_LayerMaxX[nLayerIdx]) m_LayerMaxX[nLayerIdx] = maxx;
					if (maxy > m_LayerMaxY[nLayerIdx]) m_LayerMaxY[nLayerIdx] = maxy;

					if (minx < m_nMinX) m_nMinX = minx;
					if (miny < m_nMinY) m_nMinY = miny;
					if (maxx > m_nMaxX) m_nMaxX = maxx;
					if (maxy > m_nMaxY) m_nMaxY = maxy;
				}
			}
		}
		/// <summary>
		/// Closed LwPolylines, the counterpart of GetObjects_LwPolyline.
		/// </summary>
		void GetObjects_LwPolygon()
		{
			int nLayerIdx, n, i;
			double x, y, minx, miny, maxx, maxy;

			foreach (LwPolyline lwpolyline in m_DXF.LwPolylines)
			{
				if (!lwpolyline.IsClosed)
					continue;

				nLayerIdx = m_LayerNames.IndexOf(lwpolyline.Layer.Name);
				if (nLayerIdx == -1)
					continue;
				if (!m_LayerIdxs.Contains(nLayerIdx))
					continue;

				minx = +10E+100;
				miny = +10E+100;
				maxx = -10E+100;
				maxy = -10E+100;
				n = lwpolyline.Vertexes.Count;
				for (i = 0; i < n; i++)
				{
					x = lwpolyline.Vertexes[i].Location.X;
					y = lwpolyline.Vertexes[i].Location.Y;
					if (x < minx)
						minx = x;
					if (y < miny)
						miny = y;
					if (x > maxx)
						maxx = x;
					if (y > maxy)
						maxy = y;
				}

				if (Math.Abs(minx) >= FILTER_MIN_X && Math.Abs(miny) >= FILTER_MIN_Y &&
					Math.Abs(maxx) >= FILTER_MIN_X && Math.Abs(maxy) >= FILTER_MIN_Y)
				{
					m_LwPolygons[nLayerIdx].Add(lwpolyline);
					m_EntitiesCount[ENTITY_LWPOLYGON_IDX]++;
					m_EntitiesByLayerCount[nLayerIdx][ENTITY_LWPOLYGON_IDX]++;

					if (!m_LayerContainsObjects[nLayerIdx])
						m_LayerContainsObjects[nLayerIdx] = true;
					m_LwPolygonsMinX[nLayerIdx].Add(minx);
					m_LwPolygonsMinY[nLayerIdx].Add(miny);
					m_LwPolygonsMaxX[nLayerIdx].Add(maxx);
					m_LwPolygonsMaxY[nLayerIdx].Add(maxy);
					if (minx < m_LayerMinX[nLayerIdx]) m_LayerMinX[nLayerIdx] = minx;
					if (miny < m_LayerMinY[nLayerIdx]) m_LayerMinY[nLayerIdx] = miny;
					if (maxx > m_LayerMaxX[nLayerIdx]) m_LayerMaxX[nLayerIdx] = maxx;
					if (maxy > m_LayerMaxY[nLayerIdx]) m_LayerMaxY[nLayerIdx] = maxy;

					if (minx < m_nMinX) m_nMinX = minx;
					if (miny < m_nMinY) m_nMinY = miny;
					if (maxx > m_nMaxX) m_nMaxX = maxx;
					if (maxy > m_nMaxY) m_nMaxY = maxy;
				}
			}
		}

		/// <summary>
		/// Only the screen centre changes, so the world point at the middle of the panel and the
		/// scale stay as they were. Listeners get the new size through OnDPResize.
		/// </summary>
		void DrawDP_Resize(object sender, EventArgs e)
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;

			m_nScrnXc = 0.5 * m_DrawDP.Width;
			m_nScrnYc = 0.5 * m_DrawDP.Height;

			if (m_InfoP.Left != 0)
				m_InfoP.Left = 0;
			if (m_InfoP.Top != 0)
				m_InfoP.Top = 0;

			m_DrawDP.Invalidate();
			if (OnDPResize != null)
				OnDPResize(m_DrawDP.Width, m_DrawDP.Height);
		}
		/// <summary>
		/// Chooses a drag kind from the mode, the button and the modifier keys, checked in this
		/// order. First a pan: pan mode or right button with no modifiers. Next a continuous zoom:
		/// Ctrl+left. Then a box zoom: zoom mode or Shift+left. Last an info click: info mode.
		/// Ctrl+left in pan mode therefore zooms, because the pan test needs no modifiers.
		/// </summary>
		void DrawDP_MouseDown(object sender, MouseEventArgs e)
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;

			// Activación del Pan... Ya sea porque estoy desde el pan mode, o porque
			// uso el click derecho, sin teclas modificadoras.
			if ((m_nMode == MODE_PAN ||
				e.Button == MouseButtons.Right) &&
				(Control.ModifierKeys == 0))
			{
				m_DrawDP.Cursor = m_pCursors[CURSOR_PANMOVE];

				m_bMouseDown = true;
				m_nMouseDownKind = MOUSE_KIND_PAN;
				m_nIniX = e.X;
				m_nIniY = e.Y;
				m_nPrevX = e.X;
				m_nPrevY = e.Y;
			}
			else if (((Control.ModifierKeys == Keys.Control) &&
				e.Button == MouseButtons.Left)) // zoom continuo
			{
				// The press point is stored in world units, so each move can rescale and then pan
				// until this world point is back under the press pixel.
				m_bMouseDown = true;
				m_nMouseDownKind = MOUSE_KIND_ZOOMCTRL;
				m_nIniX = e.X;
				m_nIniY = e.Y;
				m_nPrevY = e.Y;
				ScrnToWrld(e.X, e.Y, out m_nIniWrldX, out m_nIniWrldY);
			}
			// También activado por el shift => zoom en caja:
			else if ((m_nMode == MODE_ZOOM && e.Button == MouseButtons.Left) ||
				(Control.ModifierKeys == Keys.Shift && e.Button == MouseButtons.Left))
			{
				m_bMouseDown = true;
				m_nMouseDownKind = MOUSE_KIND_ZOOMRECT;
				m_nIniX = e.X;
				m_nIniY = e.Y;
				// -1 marks that no rubber-band frame is on screen yet, so the first move has
				// nothing to erase.
				m_nPrevX = -1;
				m_nPrevY = -1;

				if (m_nMode != MODE_ZOOM)
					m_DrawDP.Cursor = Cursors.Cross;
			}
			else if (m_nMode == MODE_INFO)
			{
				// Info mode records no drag; it only converts the press point and raises OnInfo if
				// a handler is attached.
				if (OnInfo != null)
				{
					double wx, wy;
					ScrnToWrld(e.X, e.Y, out wx, out wy);
					OnInfo(wx, wy);
				}
			}
		}
		/// <summary>
		/// Runs on every move, pressed or not: it updates the coordinate label, then continues the
		/// drag chosen at mouse-down.
		/// </summary>
		void DrawDP_MouseMove(object sender, MouseEventArgs e)
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;

			int nX = e.X;
			int nY = e.Y;

			double wx, wy;
			ScrnToWrld(nX, nY, out wx, out wy);
			// The label shows world coordinates with two decimals, e.g. "Coordenadas: (1234.50,
			// 987.25)".
			m_CoordsSL.Text = string.Format("Coordenadas: ({0:0.00}, {1:0.00})", wx, wy);

			m_DrawDP.Focus(); // Para captura de eventos de teclado... Para evitar que por algún error proveniente del panel de
			// primero haya que darle foco y luego se pueda trabajar no afectando las ventajas de este evento... híbrido :/

			if (m_bMouseDown && m_nMouseDownKind == MOUSE_KIND_PAN)
			{
				// Pan, evento...
				m_nWrldXc -= (e.X - m_nPrevX) * m_nPixToWrld;
				// Moving the mouse right drags the drawing right, so the world centre moves left;
				// y has the opposite sign because screen y grows downward. With 0.5 world units
				// per pixel, a 10-pixel move right lowers m_nWrldXc by 5.
				m_nWrldYc += (e.Y - m_nPrevY) * m_nPixToWrld;
				m_nPrevX = e.X;
				m_nPrevY = e.Y;
				m_DrawDP.Invalidate();
			}
			else if (m_bMouseDown && m_nMouseDownKind == MOUSE_KIND_ZOOMCTRL)
			{
				// Zoom Continuo, eventillo...

				double nPixToWrld = m_nPixToWrld;
				// Upward motion zooms in. Each pixel scales the world-per-pixel factor by 1 +
				// 0.005 × pixels, so a 20-pixel move up divides it by 1.1 and a 20-pixel move down
				// multiplies it by 1.1.
				if (e.Y < m_nPrevY)
				{
					if (m_DrawDP.Cursor != m_pCursors[CURSOR_ZOOMIN])
						m_DrawDP.Cursor = m_pCursors[CURSOR_ZOOMIN];
					nPixToWrld /= 1 + 0.005 * (m_nPrevY - e.Y);
				}
				else
				{
					if (m_DrawDP.Cursor != m_pCursors[CURSOR_ZOOMOUT])
						m_DrawDP.Cursor = m_pCursors[CURSOR_ZOOMOUT];
					nPixToWrld *= 1 + 0.005 * (e.Y - m_nPrevY);
				}
				m_nPrevY = e.Y;

				double nWrldToPix = 1 / nPixToWrld;

				// The new factor is applied only while the resulting scale is at least MAX_SCALE,
				// which limits how far the view can zoom in. The label shows the scale actually in
				// use.
				double nScale1 = nPixToWrld * m_nPixToMeters;
                if (nScale1 >= MAX_SCALE)
                {
	                m_nPixToWrld = nPixToWrld;
	                m_nWrldToPix = nWrldToPix;
	                m_nScale = nScale1;
                }

                m_ScaleSL.Text = "Escala: (1 : " + string.Format("{0:0.00}", m_nScale) + ")";

                // Mantenerse respecto al mouse... luego analizo la mejora de la vaina
                int nscrnx, nscrny;
                // Finds where the press-time world point now lands on screen, then moves the
                // centre by that offset from the press pixel. This keeps that point under the
                // press pixel. If it now sits 30 pixels right of the press pixel, the centre moves
                // 30 × factor world units right.
                WrldToScrn(m_nIniWrldX, m_nIniWrldY, out nscrnx, out nscrny);
                double nnwrldx, nnwrldy;
                ScrnToWrld((int)m_nScrnXc - m_nIniX + nscrnx, (int)m_nScrnYc - m_nIniY + nscrny, out nnwrldx, out nnwrldy);
                m_nWrldXc = nnwrldx;
                m_nWrldYc = nnwrldy;

                m_DrawDP.Invalidate();
			}
			else if (m_bMouseDown && m_nMouseDownKind == MOUSE_KIND_ZOOMRECT)
			{
				// The frame is drawn in XOR, so drawing the old rectangle again erases it before
				// the new one is drawn.
				if (m_nPrevX != -1 || m_nPrevY != -1)
					DrawReversibleRectangle(m_nIniX, m_nIniY, m_nPrevX, m_nPrevY);
				if (m_nPrevX != e.X || m_nPrevY != e.Y)
				{
					m_nPrevX = e.X;
					m_nPrevY = e.Y;
					DrawReversibleRectangle(m_nIniX, m_nIniY, m_nPrevX, m_nPrevY);
				}
			}
		}
		/// <summary>
		/// Ends whichever drag started at mouse-down, restores the mode's cursor and records the
		/// resulting view in the history. A box zoom smaller than MOUSE_DELTA is dropped without a
		/// history entry.
		/// </summary>
		void DrawDP_MouseUp(object sender, MouseEventArgs e)
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;

			if (m_bMouseDown && m_nMouseDownKind == MOUSE_KIND_PAN)
			{
				// Hay que checar mouse-down rápido, ya que en bastantes ocasiones da un desplazamiento innecesario:
				if (Math.Abs(e.X - m_nIniX) < MOUSE_DELTA && Math.Abs(e.Y - m_nIniY) < MOUSE_DELTA)
				{
					// A pan press that moved less than 5 pixels on both axes counts as a click and
					// centres the view on that point. In an 800×600 panel at 0.5 units per pixel,
					// a click at (500, 300) moves the centre 50 units right.
					m_nWrldXc += (e.X - m_DrawDP.Width / 2) * m_nPixToWrld;
					m_nWrldYc -= (e.Y - m_DrawDP.Height / 2) * m_nPixToWrld;
				}

				m_bMouseDown = false;
				m_nIniX = 0;
				m_nIniY = 0;
				m_nPrevX = 0;
				m_nPrevY = 0;
				m_nIniWrldX = 0;
				m_nIniWrldY = 0;

				if (m_nMode == MODE_PAN)
					m_DrawDP.Cursor = m_pCursors[CURSOR_PAN];
				else if (m_nMode == MODE_ZOOM)
					m_DrawDP.Cursor = Cursors.Cross;
				else
					m_DrawDP.Cursor = Cursors.Help;

				// Every finished pan, including a click-to-centre, adds a history entry.
				EditExtHist();
			}
			if (m_bMouseDown && m_nMouseDownKind == MOUSE_KIND_ZOOMCTRL)
			{
				m_bMouseDown = false;
				m_nIniX = 0;
				m_nIniY = 0;
				m_nPrevX = 0;
				m_nPrevY = 0;

				if (m_nMode == MODE_PAN)
					m_DrawDP.Cursor = m_pCursors[CURSOR_PAN];
				else if (m_nMode == MODE_ZOOM)
					m_DrawDP.Cursor = Cursors.Cross;
				else
					m_DrawDP.Cursor = Cursors.Help;

				EditExtHist();
			}
			if (m_bMouseDown && m_nMouseDownKind == MOUSE_KIND_ZOOMRECT)
			{
				// The last frame is erased before anything else, because the panel is invalidated
				// afterward and the XOR frame would otherwise stay on screen.
				if (m_nPrevX != -1 || m_nPrevY != -1) // Borrado del rectángulo, en caso de se haya pintado al menos 1 vez v
					DrawReversibleRectangle(m_nIniX, m_nIniY, m_nPrevX, m_nPrevY);

				// Si el mouse down no generó movimiento, no se toma en cuenta
				// también chequeo MOUSE_DELTA por tema inestabilidad de DrawDP :s
				if (Math.Abs(e.X - m_nIniX) < MOUSE_DELTA && Math.Abs(e.Y - m_nIniY) < MOUSE_DELTA)
				{
					// A box smaller than MOUSE_DELTA is ignored. These returns skip the final
					// Invalidate and the history.
					m_bMouseDown = false;
					m_nIniX = 0;
					m_nIniY = 0;
					m_nPrevX = 0;
					m_nPrevY = 0;

					if (m_nMode == MODE_ZOOM)
						return;
					else if (m_nMode == MODE_PAN)
						m_DrawDP.Cursor = m_pCursors[CURSOR_PAN];
					else
						m_DrawDP.Cursor = Cursors.Help;

					return;
				}

				// WrldMin, WrldMax:
				double x0, y0;
				// The box corners are ordered per axis, so dragging in any direction gives the
				// same rectangle.
				ScrnToWrld(m_nIniX, m_nIniY, out x0, out y0);
				double x1, y1;
				ScrnToWrld(e.X, e.Y, out x1, out y1);
				double nWrldMinX = Math.Min(x0, x1);
				double nWrldMinY = Math.Min(y0, y1);
				double nWrldMaxX = Math.Max(x0, x1);
				double nWrldMaxY = Math.Max(y0, y1);
				// Fits the box into the panel the same way as the zoom-to-extent commands,
				// including the MAX_SCALE limit.
				GetZoomRect(nWrldMinX, nWrldMinY, nWrldMaxX, nWrldMaxY);

				m_bMouseDown = false;
				m_nIniX = 0;
				m_nIniY = 0;
				m_nPrevX = 0;
				m_nPrevY = 0;

				// Debería pasar pero asegúrense...
				if (m_nMode != MODE_ZOOM)
				{
					if (m_nMode == MODE_PAN)
						m_DrawDP.Cursor = m_pCursors[CURSOR_PAN];
					else
						m_DrawDP.Cursor = Cursors.Help;
				}

				EditExtHist();
			}

			m_DrawDP.Invalidate();
		}
		/// <summary>
		/// Each notch zooms by a factor of 1.2 while keeping the world point under the cursor
		/// fixed, using the same re-centring as the Ctrl drag. The wheel is ignored during a drag.
		/// </summary>
		void DrawDP_MouseWheel(object sender, MouseEventArgs e)
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;

			// El elegante trabajo con el screen to world y world to screen es para "mantenerse" en el mismo punto, i.e. como zoom IN/OUT desde ahí
			if (m_bMouseDown)
				return;

			int nX = e.X;
			int nY = e.Y;

			double ix, iy;
			ScrnToWrld(nX, nY, out ix, out iy);

			double pixtowrld = m_nPixToWrld;
			// A positive delta zooms in. 0.6 units per pixel becomes 0.5, and a negative delta
			// turns 0.5 into 0.6.
			if (e.Delta > 0)
			{
				pixtowrld /= 1.2;
				m_DrawDP.Cursor = m_pCursors[CURSOR_ZOOMIN];
			}
			else
			{
				pixtowrld *= 1.2;
				m_DrawDP.Cursor = m_pCursors[CURSOR_ZOOMOUT];
			}

			double wrldtopix = 1 / pixtowrld;
            
            double scale1 = pixtowrld * m_nPixToMeters;
            // A step that would push the scale below MAX_SCALE is dropped, but the re-centring
            // below still runs with the unchanged factor.
            if (scale1 >= MAX_SCALE)
            {
	            m_nPixToWrld = pixtowrld;
	            m_nWrldToPix = wrldtopix;
	            m_nScale = scale1;
            }

            m_ScaleSL.Text = "Escala: (1 : " + string.Format("{0:0.00}", m_nScale) + ")";

            // Mantenerse respecto al mouse... luego analizo la mejora de la vaina
            int nscrnx, nscrny;
            WrldToScrn(ix, iy, out nscrnx, out nscrny);
            double ixw, iyw;
            ScrnToWrld((int)m_nScrnXc - nX + nscrnx, (int)m_nScrnYc - nY + nscrny, out ixw, out iyw);
            m_nWrldXc = ixw;
            m_nWrldYc = iyw;

            m_DrawDP.Invalidate();

			// Lo del EditExtHist lo puedo colocar, por defecto, con la tecla-timer:
			if (m_MouseWheelTimer != null)
			{
				// Turning the timer off and on again restarts its interval, so a burst of notches
				// records only one history entry once the wheel stops.
				m_MouseWheelTimer.Enabled = false; // Acoplándo evento a posibles consecutivos...
				m_MouseWheelTimer.Enabled = true; // v
			}
		}
		/// <summary>
		/// Fires once after the last wheel notch: it puts back the mode's cursor in place of the
		/// zoom cursor, stops the timer and records the view.
		/// </summary>
		void MouseWheelTimer_Tick(object sender, EventArgs e)
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;

			if (m_nMode == MODE_PAN)
			{
				if (m_DrawDP.Cursor != m_pCursors[CURSOR_PAN])
					m_DrawDP.Cursor = m_pCursors[CURSOR_PAN];
			}
			else if (m_nMode == MODE_ZOOM)
			{
				if (m_DrawDP.Cursor != Cursors.Cross)
					m_DrawDP.Cursor = Cursors.Cross;
			}
			else
			{
				if (m_DrawDP.Cursor != Cursors.Help)
					m_DrawDP.Cursor = Cursors.Help;
			}

			m_MouseWheelTimer.Enabled = false;
			EditExtHist(); // v
		}
		/// <summary>
		/// Clears the coordinate label so it does not show a position outside the panel.
		/// </summary>
		void DrawDP_MouseLeave(object sender, EventArgs e)
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;

			m_CoordsSL.Text = "";
		}
		/// <summary>
		/// Redraws everything on each invalidate. It refreshes the view rectangle, rebuilds the
		/// visible bounds from what it draws, draws the enabled layers in m_LayerIdxs order, then
		/// the selected polygon, then the curves on top.
		/// </summary>
		void DrawDP_Paint(object sender, PaintEventArgs e)
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;

			// The view rectangle is also used by Export, which recomputes it the same way before
			// use.
			ScrnToWrld(0, m_DrawDP.Height, out m_nMinWrldX, out m_nMinWrldY);
			ScrnToWrld(m_DrawDP.Width, 0, out m_nMaxWrldX, out m_nMaxWrldY);

			// Reset on every paint; each DoDraw_* call widens these bounds, and SetZoomVis reads
			// the result later.
			m_nVisMinX = +10E+100;
			m_nVisMinY = +10E+100;
			m_nVisMaxX = -10E+100;
			m_nVisMaxY = -10E+100;

			int nLayersCount = m_LayerIdxs.Count;
			int l;
			for (l = 0; l < nLayersCount; l++)
			{
				if (m_LayerVis[l])
				{
					// The visibility lists use position l, while the caches use the layer-name
					// position stored at m_LayerIdxs[l].
					int nLyrIdx = m_LayerIdxs[l];
					
					if (m_LayerEntityVis[ENTITY_POINT_IDX] && m_LayerEntityLayerVis[l][ENTITY_POINT_IDX])	DoDraw_Points(nLyrIdx, e.Graphics);
					if (m_LayerEntityVis[ENTITY_TEXT_IDX] && m_LayerEntityLayerVis[l][ENTITY_TEXT_IDX])	DoDraw_Texts(nLyrIdx, e.Graphics);
					if (m_LayerEntityVis[ENTITY_MTEXT_IDX] && m_LayerEntityLayerVis[l][ENTITY_MTEXT_IDX])	DoDraw_MTexts(nLyrIdx, e.Graphics);
					if (m_LayerEntityVis[ENTITY_LINE_IDX] && m_LayerEntityLayerVis[l][ENTITY_LINE_IDX])	DoDraw_Lines(nLyrIdx, e.Graphics);
					if (m_LayerEntityVis[ENTITY_POLYLINE_IDX] && m_LayerEntityLayerVis[l][ENTITY_POLYLINE_IDX])	DoDraw_Polylines(nLyrIdx, e.Graphics);
					if (m_LayerEntityVis[ENTITY_LWPOLYLINE_IDX] && m_LayerEntityLayerVis[l][ENTITY_LWPOLYLINE_IDX])	DoDraw_LwPolylines(nLyrIdx, e.Graphics);
					if (m_LayerEntityVis[ENTITY_POLYGON_IDX] && m_LayerEntityLayerVis[l][ENTITY_POLYGON_IDX])	DoDraw_Polygons(nLyrIdx, e.Graphics);
					if (m_LayerEntityVis[ENTITY_LWPOLYGON_IDX] && m_LayerEntityLayerVis[l][ENTITY_LWPOLYGON_IDX])	DoDraw_LwPolygons(nLyrIdx, e.Graphics);
				}
			}

			// Lo del poligono seleccionado... (Este evento se lanza cada vez que se refrezca,
            // aunque sea que no se refresquen effective changes... i.e. al pasar encima de eventos
            // con el mouse, se lanza el point cursor on TS ^^.
			if (m_nSelLayerIdx != -1 && m_nSelIdx != -1)
			{
				// The selected layer is a name position, checked against m_LayerNames. The
				// highlight is drawn even if that layer is hidden.
				if (m_nSelLayerIdx >= 0 && m_nSelLayerIdx <= m_LayerNames.Count - 1)
				{
					int nSelIdx;
					int nCount = m_Polygons[m_nSelLayerIdx].Count;

					// m_nSelIdx counts polygons first, then LwPolygons, as GetLayerPolygons lists
					// them. With 3 polygons, index 4 selects LwPolygon 1; an index past both sets
					// draws nothing.
					if (m_nSelIdx < nCount)
					{
						nSelIdx = m_nSelIdx;
						DoDraw_Polygons_Single_Sel(m_nSelLayerIdx, nSelIdx, e.Graphics);
					}
					else
					{
						nSelIdx = m_nSelIdx - nCount;
						nCount = m_LwPolygons[m_nSelLayerIdx].Count;
						
						if (nSelIdx < nCount)
							DoDraw_LwPolygons_Single_Sel(m_nSelLayerIdx, nSelIdx, e.Graphics);
					}
				}
			}

            // Lo de los curves:

            int nCount1 = m_nCurveTypes.Count;	// ¡Todos los arrays tienen el mismo nCount!
            // The curve lists are parallel, so the count of one is the count of all.
            if (nCount1 == 0)
                return;

            int nCount2;
            int nPenCount = 0;
            for (nCount2 = 0; nCount2 < nCount1; nCount2++) // Dibujo *toditos* los subcurves:
            {
                // Within each curve the pen colour cycles red, lime, blue by sub-curve position,
                // restarting at each curve's first sub-curve. The fourth sub-curve of a curve is
                // red again.
                if (m_bCurveStart[nCount2])
                    nPenCount = 0;
                else
                    nPenCount++;

                Pen pPen;
                if (nPenCount % 3 == 0)
                    pPen = new Pen(Brushes.Red, 2.0f);
                else if (nPenCount % 3 == 1)
                    pPen = new Pen(Brushes.Lime, 2.0f);
                else
                    pPen = new Pen(Brushes.Blue, 2.0f);

                // Type 0 is a straight segment between the stored end points; any other type is
                // drawn as an arc.
                if (m_nCurveTypes[nCount2] == 0) // Line:
                {
                    int nX1, nY1, nX2, nY2;
                    WrldToScrn(m_CurveX1[nCount2], m_CurveY1[nCount2], out nX1, out nY1);
                    WrldToScrn(m_CurveX2[nCount2], m_CurveY2[nCount2], out nX2, out nY2);
                    e.Graphics.DrawLine(pPen, nX1, nY1, nX2, nY2);
                }
                else // Arc:
                {
                    int nX22, nY22, nX11, nY11;
                    WrldToScrn(m_CurveOX[nCount2], m_CurveOY[nCount2], out nX22, out nY22);
                    // The arc's bounding square starts at the screen image of (centre x − r,
                    // centre y + r). That is the top-left corner, because world y is flipped.
                    // Width and height are twice the pixel distance from that corner to the
                    // centre.
                    WrldToScrn(m_CurveOX[nCount2] - m_CurveR[nCount2], m_CurveOY[nCount2] + m_CurveR[nCount2], out nX11, out nY11);

                    e.Graphics.DrawArc(pPen, new Rectangle(nX11, nY11, 2 * (nX22 - nX11), 2 * (nY22 - nY11)),
                                            (float)m_CurveAngleStart[nCount2], (float)m_CurveAngleSweep[nCount2]);
                }

                pPen.Dispose();
                pPen = null;
            }
            
		}

		/// <summary>
		/// Converts both panel points to screen coordinates, because DrawReversibleFrame works in
		/// screen space. The rectangle is then normalised so width and height are never negative.
		/// </summary>
		void DrawReversibleRectangle(int x1, int y1, int x2, int y2)
		{
			System.Drawing.Point pt1 = new System.Drawing.Point(x1, y1);
			System.Drawing.Point pt2 = new System.Drawing.Point(x2, y2);
			Rectangle rc = new Rectangle();

			pt1 = m_DrawDP.PointToScreen(pt1);
			pt2 = m_DrawDP.PointToScreen(pt2);

			if (pt1.X < pt2.X)
			{
				rc.X = pt1.X;
				rc.Width = pt2.X - pt1.X;
			}
			else
			{
				rc.X = pt2.X;
				rc.Width = pt1.X - pt2.X;
			}

			if (pt1.Y < pt2.Y)
			{
				rc.Y = pt1.Y;
				rc.Height = pt2.Y - pt1.Y;
			}
			else
			{
				rc.Y = pt2.Y;
				rc.Height = pt1.Y - pt2.Y;
			}

			// An XOR-style frame: drawing the same rectangle twice restores the pixels underneath,
			// which is how the box zoom erases it.
			ControlPaint.DrawReversibleFrame(rc, Color.Black, FrameStyle.Dashed);
		}

		/// <summary>
		/// Draws every cached point of one layer. All points are drawn, not only those in view, and
		/// each one widens the visible bounds.
		/// </summary>
		void DoDraw_Points(int LayerIdx, System.Drawing.Graphics g)
		{
			int nCount = m_Points[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				DoDraw_Points_Single(LayerIdx, i, g);
			}
		}
		void DoDraw_Texts(int LayerIdx, System.Drawing.Graphics g)
		{
			int nCount = m_Texts[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				DoDraw_Texts_Single(LayerIdx, i, g);
			}
		}
		void DoDraw_MTexts(int LayerIdx, System.Drawing.Graphics g)
		{
			int nCount = m_MTexts[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				DoDraw_MTexts_Single(LayerIdx, i, g);
			}
		}
		void DoDraw_Lines(int LayerIdx, System.Drawing.Graphics g)
		{
			int nCount = m_Lines[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				DoDraw_Lines_Single(LayerIdx, i, g);
			}
		}
		void DoDraw_Polylines(int LayerIdx, System.Drawing.Graphics g)
		{
			int nCount = m_Polylines[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				DoDraw_Polylines_Single(LayerIdx, i, g);
			}
		}
		void DoDraw_LwPolylines(int LayerIdx, System.Drawing.Graphics g)
		{
			int nCount = m_LwPolylines[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				DoDraw_LwPolylines_Single(LayerIdx, i, g);
			}
		}
		void DoDraw_Polygons(int LayerIdx, System.Drawing.Graphics g)
		{
			int nCount = m_Polygons[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				DoDraw_Polygons_Single(LayerIdx, i, g);
			}
		}
		void DoDraw_LwPolygons(int LayerIdx, System.Drawing.Graphics g)
		{
			int nCount = m_LwPolygons[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				DoDraw_LwPolygons_Single(LayerIdx, i, g);
			}
		}

		/// <summary>
		/// Marks a point with a 7×7 pixel disc centred on its screen position. The disc spans x − 3
		/// to x + 3.
		/// </summary>
		void DoDraw_Points_Single(int LayerIdx, int EntityIdx, System.Drawing.Graphics g)
		{
			double wx, wy;
			wx = m_Points[LayerIdx][EntityIdx].Location.X;
			wy = m_Points[LayerIdx][EntityIdx].Location.Y;
			
			if (wx < m_nVisMinX)	m_nVisMinX = wx;
			if (wy < m_nVisMinY)	m_nVisMinY = wy;
			if (wx > m_nVisMaxX)	m_nVisMaxX = wx;
			if (wy > m_nVisMaxY)	m_nVisMaxY = wy;

			int x, y;
			WrldToScrn(wx, wy, out x, out y);
			Color clrEntity;
			// ByLayer entities take the layer's colour, looked up by name in the document. Either
			// way the colour is nudged away from the background.
			if (m_Points[LayerIdx][EntityIdx].Color.IsByLayer)
                clrEntity = DrawAux_EnsureDistinctFromBG(m_DXF.Layers[m_LayerNames[LayerIdx]].Color.ToColor());
			else
				clrEntity = DrawAux_EnsureDistinctFromBG(m_Points[LayerIdx][EntityIdx].Color.ToColor());
			
			Brush brEntity = new SolidBrush(clrEntity);
			try
			{
				g.FillEllipse(brEntity, x - 3, y - 3, 7, 7);
			}
			finally
			{
				brEntity.Dispose();
			}
		}
		/// <summary>
		/// Draws a Text at its insertion point. The DXF rotation is negated because screen y points
		/// down, the width factor stretches x, and the alignment picks the anchor.
		/// </summary>
		void DoDraw_Texts_Single(int LayerIdx, int EntityIdx, System.Drawing.Graphics g)
		{
			double wx, wy;
			wx = m_Texts[LayerIdx][EntityIdx].Position.X;
			wy = m_Texts[LayerIdx][EntityIdx].Position.Y;

			int x, y;
			WrldToScrn(wx, wy, out x, out y);
			Color clrEntity;
			if (m_Texts[LayerIdx][EntityIdx].Color.IsByLayer)
                clrEntity = DrawAux_EnsureDistinctFromBG(m_DXF.Layers[m_LayerNames[LayerIdx]].Color.ToColor());
			else
				clrEntity = DrawAux_EnsureDistinctFromBG(m_Texts[LayerIdx][EntityIdx].Color.ToColor());
			// The font size is the text height converted to pixels and clamped to 1..1000. A
			// height of 2.5 at 4 pixels per unit gives 10.
			float nFontSize = (float)(m_nWrldToPix * m_Texts[LayerIdx][EntityIdx].Height);
			double nRotation = m_Texts[LayerIdx][EntityIdx].Rotation;
			if (nFontSize < 1)
				nFontSize = 1;
			if (nFontSize > 1000)
				nFontSize = 1000;
			double w = m_Texts[LayerIdx][EntityIdx].WidthFactor;
			string sText = m_Texts[LayerIdx][EntityIdx].Value.Replace("%%d", "°").
				Replace("%%D", "°").
				Replace("%%p", "±").
				Replace("%%P", "±").
				Replace("%%c", "∅").
				Replace("%%C", "∅").
				Replace("%%%", "%");
			sText = sText.Trim();

			Brush brEntity = new SolidBrush(clrEntity);
			try
			{
				Font fn = new Font(m_Texts[LayerIdx][EntityIdx].Style.FontNameWithoutExtension, nFontSize);
				try
				{
					StringFormat sf = new StringFormat();
					try
					{
						// Baseline and bottom alignments share the bottom anchor; unlisted
						// alignments fall back to centre/centre.
						switch (m_Texts[LayerIdx][EntityIdx].Alignment)
						{
							case TextAlignment.TopLeft: sf.LineAlignment = StringAlignment.Near; sf.Alignment = StringAlignment.Near; break;
							case TextAlignment.TopCenter: sf.LineAlignment = StringAlignment.Near; sf.Alignment = StringAlignment.Center; break;
							case TextAlignment.TopRight: sf.LineAlignment = StringAlignment.Near; sf.Alignment = StringAlignment.Far; break;
							case TextAlignment.MiddleLeft: sf.LineAlignment = StringAlignment.Center; sf.Alignment = StringAlignment.Near; break;
							case TextAlignment.MiddleCenter: sf.LineAlignment = StringAlignment.Center; sf.Alignment = StringAlignment.Center; break;
							case TextAlignment.MiddleRight: sf.LineAlignment = StringAlignment.Center; sf.Alignment = StringAlignment.Far; break;
							case TextAlignment.BaselineLeft: case TextAlignment.BottomLeft: sf.LineAlignment = StringAlignment.Far; sf.Alignment = StringAlignment.Near; break;
							case TextAlignment.BaselineCenter: case TextAlignment.BottomCenter: sf.LineAlignment = StringAlignment.Far; sf.Alignment = StringAlignment.Center; break;
							case TextAlignment.BaselineRight: case TextAlignment.BottomRight: sf.LineAlignment = StringAlignment.Far; sf.Alignment = StringAlignment.Far; break;
							default: sf.LineAlignment = StringAlignment.Center; sf.Alignment = StringAlignment.Center; break;
						}

						Double x1, y1;
						// The visible bounds grow by the measured text width in world units on
						// both axes around the insertion point, ignoring rotation and alignment.
						Double nWidth = g.MeasureString(sText, fn).Width * m_nPixToWrld;
						x1 = wx - nWidth;
						y1 = wy - nWidth;
						if (x1 < m_nVisMinX)	m_nVisMinX = x1;
						if (y1 < m_nVisMinY)	m_nVisMinY = y1;
						x1 = wx + nWidth;
						y1 = wy + nWidth;
						if (x1 > m_nVisMaxX)	m_nVisMaxX = x1;
						if (y1 > m_nVisMaxY)	m_nVisMaxY = y1;

						// The transforms are undone in reverse order afterward, so later entities
						// are drawn with the original transform.
						g.TranslateTransform(x, y);
						g.RotateTransform((float)-nRotation);
						g.ScaleTransform((float)w, 1);

						g.DrawString(sText, fn, brEntity, new PointF(0, 0), sf);

						g.ScaleTransform((float)(1 / w), 1);
						g.RotateTransform((float)nRotation);
						g.TranslateTransform(-x, -y);
					}
					finally
					{
						sf.Dispose();
					}
				}
				finally
				{
					fn.Dispose();
				}
			}
			finally
			{
				brEntity.Dispose();
			}
		}
		/// <summary>
		/// Like a Text, but the MText is stretched horizontally to fill its rectangle width. Its
		/// visible bounds grow by that width on every side.
		/// </summary>
		void DoDraw_MTexts_Single(int LayerIdx, int EntityIdx, System.Drawing.Graphics g)
		{
			double wx, wy;
			wx = m_MTexts[LayerIdx][EntityIdx].Position.X;
			wy = m_MTexts[LayerIdx][EntityIdx].Position.Y;

			int x, y;
			WrldToScrn(wx, wy, out x, out y);
			Color clrEntity;
			if (m_MTexts[LayerIdx][EntityIdx].Color.IsByLayer)
                clrEntity = DrawAux_EnsureDistinctFromBG(m_DXF.Layers[m_LayerNames[LayerIdx]].Color.ToColor());
			else
				clrEntity = DrawAux_EnsureDistinctFromBG(m_MTexts[LayerIdx][EntityIdx].Color.ToColor());
			float nFontSize = (float)(m_nWrldToPix * m_MTexts[LayerIdx][EntityIdx].Height);
			double nRotation = m_MTexts[LayerIdx][EntityIdx].Rotation;
			if (nFontSize < 1)
				nFontSize = 1;
			if (nFontSize > 1000)
				nFontSize = 1000;
			string sText = m_MTexts[LayerIdx][EntityIdx].PlainText().Replace("%%d", "°").
				Replace("%%D", "°").
				Replace("%%p", "±").
				Replace("%%P", "±").
				Replace("%%c", "∅").
				Replace("%%C", "∅").
				Replace("%%%", "%");
			sText = sText.Trim();

			Brush brEntity = new SolidBrush(clrEntity);
			try
			{
				Font fn = new Font(m_MTexts[LayerIdx][EntityIdx].Style.FontNameWithoutExtension, nFontSize);
				try
				{
					StringFormat sf = new StringFormat();
					try
					{
						switch (m_MTexts[LayerIdx][EntityIdx].AttachmentPoint)
						{
							case MTextAttachmentPoint.TopLeft: sf.LineAlignment = StringAlignment.Near; sf.Alignment = StringAlignment.Near; break;
							case MTextAttachmentPoint.TopCenter: sf.LineAlignment = StringAlignment.Near; sf.Alignment = StringAlignment.Center; break;
							case MTextAttachmentPoint.TopRight: sf.LineAlignment = StringAlignment.Near; sf.Alignment = StringAlignment.Far; break;
							case MTextAttachmentPoint.MiddleLeft: sf.LineAlignment = StringAlignment.Center; sf.Alignment = StringAlignment.Near; break;
							case MTextAttachmentPoint.MiddleCenter: sf.LineAlignment = StringAlignment.Center; sf.Alignment = StringAlignment.Center; break;
							case MTextAttachmentPoint.MiddleRight: sf.LineAlignment = StringAlignment.Center; sf.Alignment = StringAlignment.Far; break;
							case MTextAttachmentPoint.BottomLeft: sf.LineAlignment = StringAlignment.Far; sf.Alignment = StringAlignment.Near; break;
							case MTextAttachmentPoint.BottomCenter: sf.LineAlignment = StringAlignment.Far; sf.Alignment = StringAlignment.Center; break;
							case MTextAttachmentPoint.BottomRight: sf.LineAlignment = StringAlignment.Far; sf.Alignment = StringAlignment.Far; break;
							default: sf.LineAlignment = StringAlignment.Center; sf.Alignment = StringAlignment.Center; break;
						}

						// El rectangle width de la MText, en pixels y en unidades de mundo:
						double nRectWidthPix = m_nWrldToPix * m_MTexts[LayerIdx][EntityIdx].RectangleWidth;
						// RectangleWidth is in world units; nRectWidthPix is the same width in
						// pixels.
						Double nWidth = m_MTexts[LayerIdx][EntityIdx].RectangleWidth;

						Double x1, y1;
						x1 = wx - nWidth;
						y1 = wy - nWidth;
						if (x1 < m_nVisMinX)	m_nVisMinX = x1;
						if (y1 < m_nVisMinY)	m_nVisMinY = y1;
						x1 = wx + nWidth;
						y1 = wy + nWidth;
						if (x1 > m_nVisMaxX)	m_nVisMaxX = x1;
						if (y1 > m_nVisMaxY)	m_nVisMaxY = y1;

						// Escala horizontal para que el texto ocupe el rectangle width (si es de al menos 1 pixel):
						double nScaleX;
						// A rectangle narrower than one pixel keeps the natural text width.
						// Otherwise the scale is the rectangle width over the measured width: 200
						// px over 80 px gives 2.5.
						if (nRectWidthPix < 1.0)
						{
							nScaleX = 1.0;
						}
						else
						{
							nWidth = g.MeasureString(sText, fn).Width;
							nScaleX = nRectWidthPix / nWidth;
						}

						g.TranslateTransform(x, y);
						g.RotateTransform((float)-nRotation);
						g.ScaleTransform((float)nScaleX, 1);

						g.DrawString(sText, fn, brEntity, new PointF(0, 0), sf);

						g.ScaleTransform((float)(1 / nScaleX), 1);
						g.RotateTransform((float)nRotation);
						g.TranslateTransform(-x, -y);
					}
					finally
					{
						sf.Dispose();
					}
				}
				finally
				{
					fn.Dispose();
				}
			}
			finally
			{
				brEntity.Dispose();
			}
		}
		/// <summary>
		/// Draws a one-pixel line between the screen images of its end points; the visible bounds
		/// grow by the line's box.
		/// </summary>
		void DoDraw_Lines_Single(int LayerIdx, int EntityIdx, System.Drawing.Graphics g)
		{
			double wx0 = m_Lines[LayerIdx][EntityIdx].StartPoint.X;
			double wy0 = m_Lines[LayerIdx][EntityIdx].StartPoint.Y;
			double wx1 = m_Lines[LayerIdx][EntityIdx].EndPoint.X;
			double wy1 = m_Lines[LayerIdx][EntityIdx].EndPoint.Y;
			double x0 = Math.Min(wx0, wx1);
			double y0 = Math.Min(wy0, wy1);
			double x1 = Math.Max(wx0, wx1);
			double y1 = Math.Max(wy0, wy1);

			if (x0 < m_nVisMinX) m_nVisMinX = x0;
			if (y0 < m_nVisMinY) m_nVisMinY = y0;
			if (x1 > m_nVisMaxX) m_nVisMaxX = x1;
			if (y1 > m_nVisMaxY) m_nVisMaxY = y1;

			int nX0, nY0, nX1, nY1;
			WrldToScrn(wx0, wy0, out nX0, out nY0);
			WrldToScrn(wx1, wy1, out nX1, out nY1);
			Color clrEntity;
			if (m_Lines[LayerIdx][EntityIdx].Color.IsByLayer)
                clrEntity = DrawAux_EnsureDistinctFromBG(m_DXF.Layers[m_LayerNames[LayerIdx]].Color.ToColor());
			else
				clrEntity = DrawAux_EnsureDistinctFromBG(m_Lines[LayerIdx][EntityIdx].Color.ToColor());

			Pen penEntity = new Pen(clrEntity, 1.0f);
			try
			{
				g.DrawLine(penEntity, nX0, nY0, nX1, nY1);
			}
			finally
			{
				penEntity.Dispose();
			}
		}
		/// <summary>
		/// Draws a polyline as n − 1 segments between consecutive vertices, with no closing
		/// segment. Each segment adds its start vertex to the visible bounds, and the last segment
		/// also adds its end.
		/// </summary>
		void DoDraw_Polylines_Single(int LayerIdx, int EntityIdx, System.Drawing.Graphics g)
		{
			Color clrEntity;
			if (m_Polylines[LayerIdx][EntityIdx].Color.IsByLayer)
                clrEntity = DrawAux_EnsureDistinctFromBG(m_DXF.Layers[m_LayerNames[LayerIdx]].Color.ToColor());
			else
				clrEntity = DrawAux_EnsureDistinctFromBG(m_Polylines[LayerIdx][EntityIdx].Color.ToColor());

			int nVertexCount = m_Polylines[LayerIdx][EntityIdx].Vertexes.Count;
			Pen penEntity = new Pen(clrEntity, 1.0f);
			try
			{
				int i;
				for (i = 0; i < nVertexCount - 1; i++)
				{
					double wx0, wy0, wx1, wy1;
					wx0 = m_Polylines[LayerIdx][EntityIdx].Vertexes[i].Location.X;
					wy0 = m_Polylines[LayerIdx][EntityIdx].Vertexes[i].Location.Y;
					wx1 = m_Polylines[LayerIdx][EntityIdx].Vertexes[i + 1].Location.X;
					wy1 = m_Polylines[LayerIdx][EntityIdx].Vertexes[i + 1].Location.Y;

					if (wx0 < m_nVisMinX) m_nVisMinX = wx0;
					if (wy0 < m_nVisMinY) m_nVisMinY = wy0;
					if (wx0 > m_nVisMaxX) m_nVisMaxX = wx0;
					if (wy0 > m_nVisMaxY) m_nVisMaxY = wy0;
					if (i == nVertexCount - 2)
					{
						if (wx1 < m_nVisMinX) m_nVisMinX = wx1;
						if (wy1 < m_nVisMinY) m_nVisMinY = wy1;
						if (wx1 > m_nVisMaxX) m_nVisMaxX = wx1;
						if (wy1 > m_nVisMaxY) m_nVisMaxY = wy1;
					}

					int nX0;
					int nY0;
					int nX1;
					int nY1;
					WrldToScrn(wx0, wy0, out nX0, out nY0);
					WrldToScrn(wx1, wy1, out nX1, out nY1);
					g.DrawLine(penEntity, nX0, nY0, nX1, nY1);
				}
			}
			finally
			{
				penEntity.Dispose();
			}
		}
		void DoDraw_LwPolylines_Single(int LayerIdx, int EntityIdx, System.Drawing.Graphics g)
		{
			Color clrEntity;
			if (m_LwPolylines[LayerIdx][EntityIdx].Color.IsByLayer)
                clrEntity = DrawAux_EnsureDistinctFromBG(m_DXF.Layers[m_LayerNames[LayerIdx]].Color.ToColor());
			else
				clrEntity = DrawAux_EnsureDistinctFromBG(m_LwPolylines[LayerIdx][EntityIdx].Color.ToColor());

			int nVertexCount = m_LwPolylines[LayerIdx][EntityIdx].Vertexes.Count;
			Pen penEntity = new Pen(clrEntity, 1.0f);
			try
			{
				int i;
				for (i = 0; i < nVertexCount - 1; i++)
				{
					double wx0, wy0, wx1, wy1;
					wx0 = m_LwPolylines[LayerIdx][EntityIdx].Vertexes[i].Location.X;
					wy0 = m_LwPolylines[LayerIdx][EntityIdx].Vertexes[i].Location.Y;
					wx1 = m_LwPolylines[LayerIdx][EntityIdx].Vertexes[i + 1].Location.X;
					wy1 = m_LwPolylines[LayerIdx][EntityIdx].Vertexes[i + 1].Location.Y;

					if (wx0 < m_nVisMinX) m_nVisMinX = wx0;
					if (wy0 < m_nVisMinY) m_nVisMinY = wy0;
					if (wx0 > m_nVisMaxX) m_nVisMaxX = wx0;
					if (wy0 > m_nVisMaxY) m_nVisMaxY = wy0;
					if (i == nVertexCount - 2)
					{
						if (wx1 < m_nVisMinX) m_nVisMinX = wx1;
						if (wy1 < m_nVisMinY) m_nVisMinY = wy1;
						if (wx1 > m_nVisMaxX) m_nVisMaxX = wx1;
						if (wy1 > m_nVisMaxY) m_nVisMaxY = wy1;
					}

					int nX0;
					int nY0;
					int nX1;
					int nY1;
					WrldToScrn(wx0, wy0, out nX0, out nY0);
					WrldToScrn(wx1, wy1, out nX1, out nY1);
					g.DrawLine(penEntity, nX0, nY0, nX1, nY1);
				}
			}
			finally
			{
				penEntity.Dispose();
			}
		}
		/// <summary>
		/// Draws a closed polyline as n segments: the (i + 1) % n index joins the last vertex back
		/// to the first. With 4 vertices the fourth segment runs from vertex 3 to vertex 0.
		/// </summary>
		void DoDraw_Polygons_Single(int LayerIdx, int EntityIdx, System.Drawing.Graphics g)
		{
			Color clrEntity;
			if (m_Polygons[LayerIdx][EntityIdx].Color.IsByLayer)
                clrEntity = DrawAux_EnsureDistinctFromBG(m_DXF.Layers[m_LayerNames[LayerIdx]].Color.ToColor());
			else
				clrEntity = DrawAux_EnsureDistinctFromBG(m_Polygons[LayerIdx][EntityIdx].Color.ToColor());

			int nVertexCount = m_Polygons[LayerIdx][EntityIdx].Vertexes.Count;
			Pen penEntity = new Pen(clrEntity, 1.0f);
			try
			{
				int i;
				for(i = 0; i < nVertexCount; i++)
				{
					double wx0, wy0, wx1, wy1;
					wx0 = m_Polygons[LayerIdx][EntityIdx].Vertexes[i].Location.X;
					wy0 = m_Polygons[LayerIdx][EntityIdx].Vertexes[i].Location.Y;
					wx1 = m_Polygons[LayerIdx][EntityIdx].Vertexes[(i + 1) % nVertexCount].Location.X;
					wy1 = m_Polygons[LayerIdx][EntityIdx].Vertexes[(i + 1) % nVertexCount].Location.Y;

					if (wx0 < m_nVisMinX) m_nVisMinX = wx0;
					if (wy0 < m_nVisMinY) m_nVisMinY = wy0;
					if (wx0 > m_nVisMaxX) m_nVisMaxX = wx0;
					if (wy0 > m_nVisMaxY) m_nVisMaxY = wy0;

					int nX0;
					int nY0;
					int nX1;
					int nY1;
					WrldToScrn(wx0, wy0, out nX0, out nY0);
					WrldToScrn(wx1, wy1, out nX1, out nY1);
					g.DrawLine(penEntity, nX0, nY0, nX1, nY1);
				}
			}
			finally
			{
				penEntity.Dispose();
			}
		}
		/// <summary>
		/// Same closing loop as DoDraw_Polygons_Single, for LwPolylines.
		/// </summary>
		void DoDraw_LwPolygons_Single(int LayerIdx, int EntityIdx, System.Drawing.Graphics g)
		{
			Color clrEntity;
			if (m_LwPolygons[LayerIdx][EntityIdx].Color.IsByLayer)
                clrEntity = DrawAux_EnsureDistinctFromBG(m_DXF.Layers[m_LayerNames[LayerIdx]].Color.ToColor());
			else
                clrEntity = DrawAux_EnsureDistinctFromBG(m_LwPolygons[LayerIdx][EntityIdx].Color.ToColor());

			int nVertexCount = m_LwPolygons[LayerIdx][EntityIdx].Vertexes.Count;
			Pen penEntity = new Pen(clrEntity, 1.0f);
			try
			{
				int i;
				for (i = 0; i < nVertexCount; i++)
				{
					double wx0, wy0, wx1, wy1;
					wx0 = m_LwPolygons[LayerIdx][EntityIdx].Vertexes[i].Location.X;
					wy0 = m_LwPolygons[LayerIdx][EntityIdx].Vertexes[i].Location.Y;
					wx1 = m_LwPolygons[LayerIdx][EntityIdx].Vertexes[(i + 1) % nVertexCount].Location.X;
					wy1 = m_LwPolygons[LayerIdx][EntityIdx].Vertexes[(i + 1) % nVertexCount].Location.Y;

					if (wx0 < m_nVisMinX) m_nVisMinX = wx0;
					if (wy0 < m_nVisMinY) m_nVisMinY = wy0;
					if (wx0 > m_nVisMaxX) m_nVisMaxX = wx0;
					if (wy0 > m_nVisMaxY) m_nVisMaxY = wy0;

					int nX0;
					int nY0;
					int nX1;
					int nY1;
					WrldToScrn(wx0, wy0, out nX0, out nY0);
					WrldToScrn(wx1, wy1, out nX1, out nY1);
					g.DrawLine(penEntity, nX0, nY0, nX1, nY1);
				}
			}
			finally
			{
				penEntity.Dispose();
			}
		}

		/// <summary>
		/// Redraws a selected polygon over the normal drawing with a 2-pixel cyan pen. It also
		/// widens the visible bounds.
		/// </summary>
		void DoDraw_Polygons_Single_Sel(int LayerIdx, int EntityIdx, System.Drawing.Graphics g)
		{
			int nVertexCount = m_Polygons[LayerIdx][EntityIdx].Vertexes.Count;
			Pen p = new Pen(Color.Cyan, 2.0f);
			try
			{
				int i;
				for (i = 0; i < nVertexCount; i++)
				{
					double wx0, wy0, wx1, wy1;
					wx0 = m_Polygons[LayerIdx][EntityIdx].Vertexes[i].Location.X;
					wy0 = m_Polygons[LayerIdx][EntityIdx].Vertexes[i].Location.Y;
					wx1 = m_Polygons[LayerIdx][EntityIdx].Vertexes[(i + 1) % nVertexCount].Location.X;
					wy1 = m_Polygons[LayerIdx][EntityIdx].Vertexes[(i + 1) % nVertexCount].Location.Y;

					if (wx0 < m_nVisMinX) m_nVisMinX = wx0;
					if (wy0 < m_nVisMinY) m_nVisMinY = wy0;
					if (wx0 > m_nVisMaxX) m_nVisMaxX = wx0;
					if (wy0 > m_nVisMaxY) m_nVisMaxY = wy0;

					int nX0;
					int nY0;
					int nX1;
					int nY1;
					WrldToScrn(wx0, wy0, out nX0, out nY0);
					WrldToScrn(wx1, wy1, out nX1, out nY1);
					g.DrawLine(p, nX0, nY0, nX1, nY1);
				}
			}
			finally
			{
				p.Dispose();
			}
		}
		void DoDraw_LwPolygons_Single_Sel(int LayerIdx, int EntityIdx, System.Drawing.Graphics g)
		{
			int nVertexCount = m_LwPolygons[LayerIdx][EntityIdx].Vertexes.Count;
			Pen p = new Pen(Color.Cyan, 2.0f);
			try
			{
				int i;
				for (i = 0; i < nVertexCount; i++)
				{
					double wx0, wy0, wx1, wy1;
					wx0 = m_LwPolygons[LayerIdx][EntityIdx].Vertexes[i].Location.X;
					wy0 = m_LwPolygons[LayerIdx][EntityIdx].Vertexes[i].Location.Y;
					wx1 = m_LwPolygons[LayerIdx][EntityIdx].Vertexes[(i + 1) % nVertexCount].Location.X;
					wy1 = m_LwPolygons[LayerIdx][EntityIdx].Vertexes[(i + 1) % nVertexCount].Location.Y;

					if (wx0 < m_nVisMinX) m_nVisMinX = wx0;
					if (wy0 < m_nVisMinY) m_nVisMinY = wy0;
					if (wx0 > m_nVisMaxX) m_nVisMaxX = wx0;
					if (wy0 > m_nVisMaxY) m_nVisMaxY = wy0;

					int nX0, nY0, nX1, nY1;
					WrldToScrn(wx0, wy0, out nX0, out nY0);
					WrldToScrn(wx1, wy1, out nX1, out nY1);
					g.DrawLine(p, nX0, nY0, nX1, nY1);
				}
			}
			finally
			{
				p.Dispose();
			}
		}

		/// <summary>
		/// Returns the colour unchanged if any channel differs from the background by 16 or more.
		/// Otherwise each channel within 16 of the background moves 64 toward mid-range: values up
		/// to 128 go up and higher ones go down, so the result stays inside a byte. On a black
		/// background (10, 5, 0) becomes (74, 69, 64).
		/// </summary>
		Color DrawAux_EnsureDistinctFromBG(Color clr)
		{
			if (Math.Abs(clr.R - m_DrawDP.BackColor.R) >= BG_COLOR_DISTINCT_TOL1 ||
				Math.Abs(clr.G - m_DrawDP.BackColor.G) >= BG_COLOR_DISTINCT_TOL1 ||
				Math.Abs(clr.B - m_DrawDP.BackColor.B) >= BG_COLOR_DISTINCT_TOL1)
			{
				return clr;
			}
			
			byte R = clr.R;
			byte G = clr.G;
			byte B = clr.B;
			
			if (Math.Abs(clr.R - m_DrawDP.BackColor.R) < BG_COLOR_DISTINCT_TOL1)
				R = (R <= 128) ? (byte)(R + BG_COLOR_DISTINCT_TOL2) : (byte)(R - BG_COLOR_DISTINCT_TOL2);
			if (Math.Abs(clr.G - m_DrawDP.BackColor.G) < BG_COLOR_DISTINCT_TOL1)
				G = (G <= 128) ? (byte)(G + BG_COLOR_DISTINCT_TOL2) : (byte)(G - BG_COLOR_DISTINCT_TOL2);
			if (Math.Abs(clr.B - m_DrawDP.BackColor.B) < BG_COLOR_DISTINCT_TOL1)
				B = (B <= 128) ? (byte)(B + BG_COLOR_DISTINCT_TOL2) : (byte)(B - BG_COLOR_DISTINCT_TOL2);
			
			return Color.FromArgb(R, G, B);
		}

		/// <summary>
		/// Pushes the current view onto the history. If the user had stepped back, the entries
		/// after the current one are discarded first, so a new view replaces the old forward path.
		/// Listeners then get the new Prev/Next availability.
		/// </summary>
		void EditExtHist()
		{
			if (!m_bIsOpen)
				return;

			if (m_ExtHist_WrldXc == null ||
				m_ExtHist_WrldYc == null ||
				m_ExtHist_WrldToPix == null ||
				m_ExtHist_PixToWrld == null ||
				m_ExtHist_PixToMeters == null ||
				m_ExtHist_Scale == null)
				return;

			// With 5 entries and current index 2, nNum = 5 − 2 − 1 = 2 removes entries 3 and 4;
			// the append then makes 4 entries with index 3.
			if (m_nExtHist_CurrIdx >= 0 && m_nExtHist_CurrIdx < m_ExtHist_WrldXc.Count - 1) // Si estoy en medio del historial...
			{
				int nIdx1 = m_nExtHist_CurrIdx + 1;
				int nNum = m_ExtHist_WrldXc.Count - m_nExtHist_CurrIdx - 1;
				if (nNum > 0)
				{
					m_ExtHist_WrldXc.RemoveRange(nIdx1, nNum);
					m_ExtHist_WrldYc.RemoveRange(nIdx1, nNum);
					m_ExtHist_WrldToPix.RemoveRange(nIdx1, nNum);
					m_ExtHist_PixToWrld.RemoveRange(nIdx1, nNum);
					m_ExtHist_PixToMeters.RemoveRange(nIdx1, nNum);
					m_ExtHist_Scale.RemoveRange(nIdx1, nNum);
				}
			}

			m_ExtHist_WrldXc.Add(m_nWrldXc);
			m_ExtHist_WrldYc.Add(m_nWrldYc);
			m_ExtHist_WrldToPix.Add(m_nWrldToPix);
			m_ExtHist_PixToWrld.Add(m_nPixToWrld);
			m_ExtHist_PixToMeters.Add(m_nPixToMeters);
			m_ExtHist_Scale.Add(m_nScale);
			
			// The new entry is always the last, so after this the Next flag sent below is false.
			m_nExtHist_CurrIdx = m_ExtHist_WrldXc.Count - 1;

			if (OnHistChanged != null)
			{
				bool PrevEnabled, NextEnabled;
				if (m_nExtHist_CurrIdx > 0)
					PrevEnabled = true;
				else
					PrevEnabled = false;

				if (m_nExtHist_CurrIdx < m_ExtHist_WrldXc.Count - 1)
					NextEnabled = true;
				else
					NextEnabled = false;

				OnHistChanged(PrevEnabled, NextEnabled);
			}
		}
		/// <summary>
		/// Centres the view on the rectangle and picks the larger of the two world-per-pixel
		/// ratios, so the whole rectangle fits inside the panel minus a 10-pixel margin on each
		/// side.
		/// </summary>
		void GetZoomRect(double MinX, double MinY, double MaxX, double MaxY)
		{
			if (!m_bIsOpen)
				return;
			if (m_DrawDP == null)
				return;

			m_nWrldXc = 0.5 * (MinX + MaxX);
			m_nWrldYc = 0.5 * (MinY + MaxY);
			m_nScrnXc = 0.5 * m_DrawDP.Width;
			m_nScrnYc = 0.5 * m_DrawDP.Height;

			// For an 820×620 panel the usable area is 800×600. A 400×150 world rectangle gives
			// ratios 0.5 and 0.25, so 0.5 is used and the width fills the panel.
			double WrldWidth = MaxX - MinX;
			double WrldHeight = MaxY - MinY;

			double ScrnWidth = m_DrawDP.Width - 2 * 10; // Borde de 10 pixeles por cada lado, al menos...
			double ScrnHeight = m_DrawDP.Height - 2 * 10;

			double pixtowrld = m_nPixToWrld;
			// El maximo d los 2...
			pixtowrld = Math.Max(WrldWidth / ScrnWidth, WrldHeight / ScrnHeight);

			double wrldtopix = 1 / pixtowrld;

			// Scale is world units per screen metre. At 0.5 units per pixel and 3779.5 pixels per
			// metre it is 1889.8, shown as "1 : 1889.76". A result below 0.1 keeps the previous
			// factors, but the centre has already moved.
			double scale1 = pixtowrld * m_nPixToMeters;
            if (scale1 >= MAX_SCALE)
            {
	            m_nPixToWrld = pixtowrld;
	            m_nWrldToPix = wrldtopix;
	            m_nScale = scale1;
	        }

            m_ScaleSL.Text = "Escala: (1 : " + string.Format("{0:0.00}", m_nScale) + ")";
		}

		/// <summary>
		/// Converts world to panel pixels: screen y is the centre minus the world offset, because
		/// panel y grows downward. Results are truncated to int.
		/// </summary>
		void WrldToScrn(double xw, double yw, out int xs, out int ys)
		{
			xs = (int)(m_nScrnXc + (xw - m_nWrldXc) * m_nWrldToPix);
			ys = (int)(m_nScrnYc - (yw - m_nWrldYc) * m_nWrldToPix);
		}
		/// <summary>
		/// Inverse of WrldToScrn. With centre (1000, 500) at pixel (400, 300) and 0.5 units per
		/// pixel, pixel (420, 280) maps to (1010, 510).
		/// </summary>
		void ScrnToWrld(int xs, int ys, out double xw, out double yw)
		{
			xw = m_nWrldXc + (xs - m_nScrnXc) * m_nPixToWrld;
			yw = m_nWrldYc + (m_nScrnYc - ys) * m_nPixToWrld;
		}

		/// <summary>
		/// Exports points lying inside or on the edge of the view rectangle stored by Export.
		/// </summary>
		void DoExport_Points(int LayerIdx, netDxf.DxfDocument DXFD)
		{
			int nCount = m_Points[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				double x, y;
				x = m_Points[LayerIdx][i].Location.X;
				y = m_Points[LayerIdx][i].Location.Y;

				if (!(x < m_nMinWrldX || y < m_nMinWrldY || x > m_nMaxWrldX || y > m_nMaxWrldY))
					DXFD.AddEntity(m_Points[LayerIdx][i].Clone() as netDxf.Entities.EntityObject);
			}
		}
		/// <summary>
		/// Texts are exported by insertion point only, so a text starting just outside the view is
		/// left out even if it reaches into it.
		/// </summary>
		void DoExport_Texts(int LayerIdx, netDxf.DxfDocument DXFD)
		{
			int nCount = m_Texts[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				double x, y;
				x = m_Texts[LayerIdx][i].Position.X;
				y = m_Texts[LayerIdx][i].Position.Y;

				if (!(x < m_nMinWrldX || y < m_nMinWrldY || x > m_nMaxWrldX || y > m_nMaxWrldY))
					DXFD.AddEntity(m_Texts[LayerIdx][i].Clone() as netDxf.Entities.EntityObject);
			}
		}
		void DoExport_MTexts(int LayerIdx, netDxf.DxfDocument DXFD)
		{
			int nCount = m_MTexts[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				double x, y;
				x = m_MTexts[LayerIdx][i].Position.X;
				y = m_MTexts[LayerIdx][i].Position.Y;

                if (!(x < m_nMinWrldX || y < m_nMinWrldY || x > m_nMaxWrldX || y > m_nMaxWrldY))
					DXFD.AddEntity(m_MTexts[LayerIdx][i].Clone() as netDxf.Entities.EntityObject);
			}
		}
		/// <summary>
		/// A line is exported when its box overlaps the view, even if only partly. It is left out
		/// only when it lies entirely left of, below, right of or above the view.
		/// </summary>
		void DoExport_Lines(int LayerIdx, netDxf.DxfDocument DXFD)
		{
			int nCount = m_Lines[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				double x0, y0, x1, y1;
				x0 = Math.Min(m_Lines[LayerIdx][i].StartPoint.X, m_Lines[LayerIdx][i].EndPoint.X);
				y0 = Math.Min(m_Lines[LayerIdx][i].StartPoint.Y, m_Lines[LayerIdx][i].EndPoint.Y);
				x1 = Math.Max(m_Lines[LayerIdx][i].StartPoint.X, m_Lines[LayerIdx][i].EndPoint.X);
				y1 = Math.Max(m_Lines[LayerIdx][i].StartPoint.Y, m_Lines[LayerIdx][i].EndPoint.Y);

				// teoría de tablas... :)
				if (!(x1 < m_nMinWrldX || y1 < m_nMinWrldY || x0 > m_nMaxWrldX || y0 > m_nMaxWrldY))
					DXFD.AddEntity(m_Lines[LayerIdx][i].Clone() as netDxf.Entities.EntityObject);
			}
		}
		/// <summary>
		/// Uses the bounds stored by GetObjects_Polyline, in the same order as the cache, for the
		/// same overlap test as lines.
		/// </summary>
		void DoExport_Polylines(int LayerIdx, netDxf.DxfDocument DXFD)
		{
			int nCount = m_Polylines[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				if (!(m_PolylinesMaxX[LayerIdx][i] < m_nMinWrldX ||
					m_PolylinesMaxY[LayerIdx][i] < m_nMinWrldY ||
					m_PolylinesMinX[LayerIdx][i] > m_nMaxWrldX ||
					m_PolylinesMinY[LayerIdx][i] > m_nMaxWrldY))
					DXFD.AddEntity((m_Polylines[LayerIdx][i].Clone() as netDxf.Entities.EntityObject));
			}
		}
		void DoExport_LwPolylines(int LayerIdx, netDxf.DxfDocument DXFD)
		{
			int nCount = m_LwPolylines[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				if (!(m_LwPolylinesMaxX[LayerIdx][i] < m_nMinWrldX ||
					m_LwPolylinesMaxY[LayerIdx][i] < m_nMinWrldY ||
					m_LwPolylinesMinX[LayerIdx][i] > m_nMaxWrldX ||
					m_LwPolylinesMinY[LayerIdx][i] > m_nMaxWrldY))
					DXFD.AddEntity((m_LwPolylines[LayerIdx][i].Clone() as netDxf.Entities.EntityObject));
			}
		}
		void DoExport_Polygons(int LayerIdx, netDxf.DxfDocument DXFD)
		{
			int nCount = m_Polygons[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				if (!(m_PolygonsMaxX[LayerIdx][i] < m_nMinWrldX ||
					m_PolygonsMaxY[LayerIdx][i] < m_nMinWrldY ||
					m_PolygonsMinX[LayerIdx][i] > m_nMaxWrldX ||
					m_PolygonsMinY[LayerIdx][i] > m_nMaxWrldY))
					DXFD.AddEntity((m_Polygons[LayerIdx][i].Clone() as netDxf.Entities.EntityObject));
			}
		}
		void DoExport_LwPolygons(int LayerIdx, netDxf.DxfDocument DXFD)
		{
			int nCount = m_LwPolygons[LayerIdx].Count;
			int i;
			for (i = 0; i < nCount; i++)
			{
				if (!(m_LwPolygonsMaxX[LayerIdx][i] < m_nMinWrldX ||
					m_LwPolygonsMaxY[LayerIdx][i] < m_nMinWrldY ||
					m_LwPolygonsMinX[LayerIdx][i] > m_nMaxWrldX ||
					m_LwPolygonsMinY[LayerIdx][i] > m_nMaxWrldY))
					DXFD.AddEntity((m_LwPolygons[LayerIdx][i].Clone() as netDxf.Entities.EntityObject));
			}
		}

		#endregion

		#region Listas Estáticas, Eventos, Constantes y Variables

		// Información estática necesaria, al igual que los delegates:
        public static readonly string[]	ENTITIES = { "Point", "Text", "MText",
			"Line", "Polyline", "LwPolyline", "Polygon", "LwPolygon" };
		/// <summary>
		/// Raised by EditExtHist so a toolbar can enable or disable its Prev/Next buttons.
		/// </summary>
		public delegate void	OnHistChangedHandler(Boolean PrevEnabled, Boolean NextEnabled);
		public delegate void	OnInfoHandler(double WrldX, double WrldY);
		public delegate void	OnDPResizeHandler(int W, int H);

		// Acá se establecen las vainas de las constantes...
		private const double	FILTER_MIN_X = 1000.0;
        /// <summary>
        /// Together with FILTER_MIN_X, entities with any coordinate of absolute value below 1000
        /// are left out of the caches.
        /// </summary>
        private const double	FILTER_MIN_Y = 1000.0;
        /// <summary>
        /// The ENTITY_*_IDX values index the count arrays and both entity visibility lists.
        /// </summary>
        public const int		ENTITIES_COUNT = 8;
		public const int		ENTITY_POINT_IDX = 0;
		public const int		ENTITY_TEXT_IDX = 1;
		public const int		ENTITY_MTEXT_IDX = 2;
		public const int		ENTITY_LINE_IDX = 3;
		public const int		ENTITY_POLYLINE_IDX = 4;
		public const int		ENTITY_LWPOLYLINE_IDX = 5;
		public const int		ENTITY_POLYGON_IDX = 6;
		public const int		ENTITY_LWPOLYGON_IDX = 7;
		// v
		private const int		MOUSE_DELTA = 5;
		/// <summary>
		/// Lowest allowed scale; zoom steps that would go below it are refused.
		/// </summary>
		private const double	MAX_SCALE = 0.1;
		/// <summary>
		/// Background-contrast thresholds: TOL1 is the channel distance counted as too close, and
		/// TOL2 is the shift applied to such channels.
		/// </summary>
		private int				BG_COLOR_DISTINCT_TOL1 = 16;
		private int				BG_COLOR_DISTINCT_TOL2 = 64;
		// v
		private const int		MOUSE_KIND_PAN = 1;
		private const int		MOUSE_KIND_ZOOMCTRL = 2;
		private const int		MOUSE_KIND_ZOOMRECT = 3;
		// v
		private const int		CURSOR_PAN = 0;
		/// <summary>
		/// Indices into m_pCursors.
		/// </summary>
		private const int		CURSOR_PANMOVE = 1;
		private const int		CURSOR_ZOOMIN = 2;
		private const int		CURSOR_ZOOMOUT = 3;
		// v
		private const int		MODE_PAN = 0;
		private const int		MODE_ZOOM = 1;
		private const int		MODE_INFO = 2;

		// Lo de la clase:

		CfgMgr					m_CfgMgr;

		DxfDocument				m_DXF;
		/// <summary>
		/// Layer names in the order the caller chose; every per-layer cache uses these positions.
		/// </summary>
		List<string>			m_LayerNames;
		/// <summary>
		/// Positions in m_LayerNames of the layers to cache and draw; the visibility lists are
		/// indexed by position in this list.
		/// </summary>
		List<int>				m_LayerIdxs;

		/// <summary>
		/// m_LayerVis[l] turns layer m_LayerIdxs[l] on or off as a whole.
		/// </summary>
		List<bool>				m_LayerVis;
		List<bool>				m_LayerEntityVis;
		/// <summary>
		/// Per layer position, one flag per entity kind, combined with the global flags in
		/// m_LayerEntityVis.
		/// </summary>
		List<List<bool> >		m_LayerEntityLayerVis;

		DrawPanel				m_DrawDP;
		MainF					m_MF;
		ToolStripStatusLabel	m_CoordsSL;
		ToolStripStatusLabel	m_ScaleSL;
		SizeablePanel			m_InfoP;
		Timer					m_MouseWheelTimer;
		List<Cursor>			m_pCursors;

		private int				m_nMode;
		/// <summary>
		/// Selected layer (a position in m_LayerNames) and entity index (polygons first, then
		/// LwPolygons); -1 means none.
		/// </summary>
		public int				m_nSelLayerIdx;
		public int				m_nSelIdx;
		/// <summary>
		/// Path read by LoadCurves; the caller sets it before calling.
		/// </summary>
		public string			m_sCurvesFileName;
		private List<int>		m_nCurveTypes;
        private List<bool>      m_bCurveStart;
		private List<double>	m_CurveX1;
		private List<double>	m_CurveY1;
		private List<double>	m_CurveX2;
		private List<double>	m_CurveY2;
		private List<double>	m_CurveOX;
        private List<double>	m_CurveOY;
		private List<double>	m_CurveR;
		private List<double>	m_CurveAngleStart;
		private List<double>	m_CurveAngleSweep;

		private bool			m_bIsOpen;

		/// <summary>
		/// Bounds of all cached entities, filled once by GetObjects.
		/// </summary>
		private double			m_nMinX;
		private double			m_nMinY;
		private double			m_nMaxX;
		private double			m_nMaxY;

		/// <summary>
		/// Bounds of what the last paint drew; read by SetZoomVis.
		/// </summary>
		private double			m_nVisMinX;
		private double			m_nVisMinY;
		private double			m_nVisMaxX;
		private double			m_nVisMaxY;

		/// <summary>
		/// Per-layer flag and bounds, indexed by position in m_LayerNames; SetZoomLayer uses them.
		/// </summary>
		private List<bool>		m_LayerContainsObjects;
		private List<double>	m_LayerMinX;
		private List<double>	m_LayerMinY;
		private List<double>	m_LayerMaxX;
		private List<double>	m_LayerMaxY;

		/// <summary>
		/// m_EntitiesCount totals each entity kind over all layers; m_EntitiesByLayerCount holds
		/// the same counts per layer-name position.
		/// </summary>
		public int[]			m_EntitiesCount;
		public List<int[]>		m_EntitiesByLayerCount;

		/// <summary>
		/// Outer index is the layer-name position, inner index is the entity order from the
		/// GetObjects passes.
		/// </summary>
		private List<List<Point> >		m_Points;
		private List<List<Text> >		m_Texts;
		private List<List<MText> >		m_MTexts;
		private List<List<Line> >		m_Lines;
		private List<List<Polyline> >   m_Polylines;
		/// <summary>
		/// Per-entity bounds parallel to m_Polylines; the other MinX..MaxY lists mirror their own
		/// entity lists in the same way.
		/// </summary>
		private List<List<double> >		m_PolylinesMinX;
		private List<List<double> >		m_PolylinesMinY;
		private List<List<double> >		m_PolylinesMaxX;
		private List<List<double> >		m_PolylinesMaxY;
		private List<List<LwPolyline> >	m_LwPolylines;
		private List<List<double> >		m_LwPolylinesMinX;
		private List<List<double> >		m_LwPolylinesMinY;
		private List<List<double> >		m_LwPolylinesMaxX;
		private List<List<double> >		m_LwPolylinesMaxY;
		private List<List<Polyline> >	m_Polygons;
		private List<List<double> >		m_PolygonsMinX;
		private List<List<double> >		m_PolygonsMinY;
		private List<List<double> >		m_PolygonsMaxX;
		private List<List<double> >		m_PolygonsMaxY;
		private List<List<LwPolyline> >	m_LwPolygons;
		private List<List<double> >		m_LwPolygonsMinX;
		private List<List<double> >		m_LwPolygonsMinY;
		private List<List<double> >		m_LwPolygonsMaxX;
		private List<List<double> >		m_LwPolygonsMaxY;

		/// <summary>
		/// Six parallel lists form the zoom history; the index points at the entry being shown, or
		/// is -1 when empty.
		/// </summary>
		private int				m_nExtHist_CurrIdx;
		private List<double>	m_ExtHist_WrldXc;
		private List<double>	m_ExtHist_WrldYc;
		private List<double>	m_ExtHist_WrldToPix;
		private List<double>	m_ExtHist_PixToWrld;
		private List<double>	m_ExtHist_PixToMeters;
		private List<double>	m_ExtHist_Scale;

		/// <summary>
		/// Drag state: the press position, the last position seen, and for the Ctrl zoom the world
		/// point under the press.
		/// </summary>
		private bool			m_bMouseDown;
		private int				m_nMouseDownKind;
		private int				m_nIniX;
		private int				m_nIniY;
		private int				m_nPrevX;
		private int				m_nPrevY;
		private double			m_nIniWrldX;
		private double			m_nIniWrldY;

		/// <summary>
		/// Current scale shown in the status label; only updated together with the two factors.
		/// </summary>
		private double			m_nScale;

		/// <summary>
		/// World point shown at the screen centre.
		/// </summary>
		private double			m_nWrldXc;
		private double			m_nWrldYc;

		/// <summary>
		/// Half the panel size, in pixels.
		/// </summary>
		private double			m_nScrnXc;
		private double			m_nScrnYc;

		/// <summary>
		/// The two factors are reciprocals, always set together.
		/// </summary>
		private double			m_nWrldToPix;
		private double			m_nPixToWrld;
		/// <summary>
		/// Pixels per screen metre, from the panel's DPI.
		/// </summary>
		private double			m_nPixToMeters;

		/// <summary>
		/// View rectangle in world units, refreshed by Paint and Export.
		/// </summary>
		private double			m_nMinWrldX;
		private double			m_nMinWrldY;
		private double			m_nMaxWrldX;
		private double			m_nMaxWrldY;
		
		// Delegates... Añado o quito de la lista:

		public event OnHistChangedHandler OnHistChanged;
		/// <summary>
		/// Raised on an info-mode click with the world coordinates of the click.
		/// </summary>
		public event OnInfoHandler OnInfo;
		/// <summary>
		/// Raised after each panel resize with the new width and height.
		/// </summary>
		public event OnDPResizeHandler OnDPResize;

		#endregion
	}
}
