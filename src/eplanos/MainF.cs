/*
 * Main window of a DXF drawing viewer. It loads a drawing with netDxf, fills the layer and
 * entity-type lists, and hands its visibility lists, the drawing panel, the status labels, the
 * info panel, the wheel timer and the cursors to a DXFRenderer that draws and navigates. At
 * startup it reads the configuration through CfgMgr and a polygon file that bounds the accepted
 * region; if either fails, Open stays disabled. Open works only while nothing is loaded, and a
 * drawing whose bounding-box corners fall outside the polygon is closed again at once. Six
 * required layers are picked in combo boxes whose item 0 is "Ninguna", so a combo index is always
 * the layer index plus one, and PredDescr uses those picks to build descriptions or to find the
 * one under a point. Many handlers detach and reattach event handlers around programmatic changes,
 * so check boxes, list items and combos do not re-enter one another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using netDxf;
using netDxf.Entities;
using netDxf.Tables;
using Point = System.Drawing.Point;

namespace ePlanos
{
    public class MainF : Form
    {
        /// <summary>
        /// Designer container; the three context menus and MouseWheelTimer are created with it, so
        /// Dispose(true) disposes them through it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private MenuStrip MainMS;
        private ToolStrip MainTS;
        private StatusStrip MainSS;
        private Panel MainP;
        private SplitContainer MainSC;
        private Panel CtrlP;
        private DrawPanel MainDP;

        private ToolStripMenuItem FileMI;
        private ToolStripMenuItem File_OpenMI;
        private ToolStripMenuItem File_CloseMI;
        private ToolStripMenuItem File_PrefMI;
        private ToolStripMenuItem File_ExitMI;
        private ToolStripSeparator File_Sep1MI;
        private ToolStripSeparator File_Sep2MI;
        /// <summary>
        /// Dialog filtered to .dxf files; File_OpenMI_Click shows it and passes the chosen path to
        /// DoOpen.
        /// </summary>
        private OpenFileDialog DXFOD;

        private GroupBox LayersReqGB;
        private GroupBox LayersDXFGB;

        private CheckBox LayersReq_CallIDChB;
        private ComboBox LayersReq_CallIDCB;

        private CheckBox LayersReq_CallChB;
        private ComboBox LayersReq_CallCB;

        private CheckBox LayersReq_ManzIDChB;
        private ComboBox LayersReq_ManzIDCB;

        private CheckBox LayersReq_ManzChB;
        private ComboBox LayersReq_ManzCB;

        private CheckBox LayersReq_PredIDChB;
        private ComboBox LayersReq_PredIDCB;

        private CheckBox LayersReq_PredChB;
        private ComboBox LayersReq_PredCB;

        private TabControl LayersDXFTC;
        private TabPage LayersDXF_LayersTP;
        /// <summary>
        /// Checkable list with one item per layer, in the same order as m_LayerNames, so item i is
        /// layer i; its checks are copied into m_LayerVis.
        /// </summary>
        private ListView LayersDXF_ListLV;
        private ColumnHeader LayersCH;

        private TabPage LayersDXF_EntitiesTP;
        private TabPage LayersDXF_EntitiesSelTP;

        private ToolStripMenuItem ToolsMI;
        private ToolStripMenuItem Tools_ExportMI;
        /// <summary>
        /// One row per renderer entity type, holding the total count over the whole drawing; its
        /// checks drive m_LayerEntityVis.
        /// </summary>
        private ListView LayersDXF_EntitiesLV;
        private ColumnHeader Entity_EntCH;
        private ColumnHeader Entity_CountCH;
        /// <summary>
        /// Same entity-type rows as LayersDXF_EntitiesLV, but the counts and checks show only the
        /// layer selected in LayersDXF_ListLV, taken from m_LayerEntityLayerVis.
        /// </summary>
        private ListView LayersDXF_EntitiesSelLV;
        private ColumnHeader EntitySel_EntCH;
        private ColumnHeader EntitySel_CountCH;

        private ContextMenuStrip LayersDXF_LayersCMS;
        private ToolStripMenuItem LayersDXF_Layers_CheckAllMI;
        private ToolStripMenuItem LayersDXF_Layers_UnCheckAllMI;
        private ContextMenuStrip LayersDXF_EntitiesCMS;
        private ContextMenuStrip LayersDXF_EntitiesSelCMS;
        private ToolStripMenuItem LayersDXF_Entities_CheckAllMI;
        private ToolStripMenuItem LayersDXF_Entities_UnCheckAllMI;

        private ToolStripMenuItem LayersDXF_EntitiesSel_CheckAllMI;
        private ToolStripMenuItem LayersDXF_EntitiesSel_UnCheckAllMI;
        private ToolStripSeparator LayersDXF_EntitiesSel_Sep1MI;
        private ToolStripMenuItem LayersDXF_EntitiesSel_CheckAllAllMI;
        private ToolStripMenuItem LayersDXF_EntitiesSel_UnCheckAllAllMI;
        /// <summary>
        /// Target-file dialog for Tools_ExportMI_Click; the chosen path goes straight to the
        /// renderer's Export.
        /// </summary>
        private SaveFileDialog ExportSD;
        private ToolStripButton File_OpenTB;
        private ToolStripButton File_CloseTB;
        private ToolStripSeparator Sep1TB;
        private ToolStripButton File_PrefTB;
        private ToolStripSeparator Sep2TB;
        private ToolStripMenuItem ZoomMI;
        private ToolStripMenuItem Zoom_AllMI;
        private ToolStripMenuItem Zoom_VisMI;
        private ToolStripMenuItem Zoom_LayerMI;
        private ToolStripMenuItem ModeMI;
        private ToolStripMenuItem Mode_PanMI;
        private ToolStripMenuItem Mode_ZoomRectMI;
        private ToolStripMenuItem Mode_InfoMI;
        private ToolStripSeparator Sep3TB;
        private Button LayersReq_PredB;
        private Button LayersReq_CallIDB;
        private Button LayersReq_CallB;
        private Button LayersReq_ManzIDB;
        private Button LayersReq_ManzB;
        private Button LayersReq_PredIDB;
        private ToolStripButton Zoom_AllTB;
        private ToolStripButton Zoom_VisTB;
        private ToolStripSeparator Zoom_Sep1MI;
        private ToolStripMenuItem Zoom_PrevMI;
        private ToolStripMenuItem Zoom_NextMI;
        private ToolStripButton Zoom_LayerTB;
        private ToolStripSeparator Sep4TB;
        private ToolStripButton Zoom_PrevTB;
        private ToolStripButton Zoom_NextTB;
        private ToolStripSeparator Sep5TB;
        /// <summary>
        /// Status label handed to the renderer in DoOpen together with ScaleSL; this form never
        /// writes either one.
        /// </summary>
        private ToolStripStatusLabel CoordsSL;
        private ToolStripStatusLabel ScaleSL;
        private ToolStripButton Mode_PanTB;
        private ToolStripButton Mode_ZoomRectTB;
        private ToolStripButton Mode_InfoTB;
        /// <summary>
        /// Handed to the renderer in DoOpen. This form sets only its 500 ms interval and attaches
        /// no Tick handler of its own.
        /// </summary>
        private Timer MouseWheelTimer;
        private ToolStripMenuItem Tools_CreateDescrPredMI;
        private ToolStripSeparator Tools_Sep1MI;
        private ToolStripMenuItem LayersDXF_Layers_CheckReqMI;
        /// <summary>
        /// Panel over the drawing that shows a loaded description text. The Min, Max, Horz and Vert
        /// buttons size it, and InfoP_Resize clamps it to the drawing panel.
        /// </summary>
        private SizeablePanel InfoP;
        private Button Info_CloseB;
        private RichTextBox InfoRTB;
        private ToolStripMenuItem HelpMI;
        private ToolStripMenuItem Help_AboutMI;
        private ToolStripButton Tools_CreateDescrPredTB;
        private ToolStripMenuItem ViewMI;
        private ToolStripMenuItem View_CurvesMI;
        private Button Info_VertB;
        private Button Info_HorzB;
        private Button Info_MaxB;
        private Button Info_MinB;

        private Panel LogoP;
        private PictureBox LogoPB;

        /// <summary>
        /// Value that ReadPoly requires as the first unsigned 32-bit word of the polygon file; any
        /// other header makes the file count as unreadable.
        /// </summary>
        private readonly uint ID = 0x0BC3DDAA;
        /// <summary>
        /// Relative name, so File.Exists and FileStream resolve it against the process's current
        /// directory, not the executable's folder.
        /// </summary>
        private readonly string POL_FILE="ePlanos.pol";
        
        /// <summary>
        /// Created in MainF_Load and released on a polygon-file failure or in MainF_FormClosing;
        /// the open, preferences, info and description paths pass it on.
        /// </summary>
        private CfgMgr m_CfgMgr;

        /// <summary>
        /// Vertices of the region polygon as parallel X and Y lists, filled by ReadPoly with any
        /// repeated closing vertex removed, and read by ExtentsOK.
        /// </summary>
        private List<double> m_OKPolyX;
        private List<double> m_OKPolyY;

        /// <summary>
        /// Loaded document; it is non-null only between a successful load in DoOpen and the next
        /// DoClose.
        /// </summary>
        private DxfDocument m_DXF;
        /// <summary>
        /// Path of the open drawing, shown in the title and passed to PredDescr.Open; it is reset
        /// to "" by DoClose.
        /// </summary>
        private string m_sDXFFileName;
        /// <summary>
        /// Layer names in the enumeration order of m_DXF.Layers. A position in this list is the
        /// layer index used by the renderer, the list views and m_ReqLayerIdxs; for example, layer
        /// 2 is combo item 3.
        /// </summary>
        private List<string> m_LayerNames;
        /// <summary>
        /// Holds 0..n-1, so entry i is always i; built in DoOpen and passed to the renderer.
        /// </summary>
        private List<int> m_LayerIdxs;
        /// <summary>
        /// One flag per layer mirroring the checks in LayersDXF_ListLV. Several handlers compare
        /// its length with the list's item count and bail out when they differ.
        /// </summary>
        private List<bool> m_LayerVis;
        /// <summary>
        /// One flag per entity type (DXFRenderer.ENTITIES_COUNT entries), mirroring
        /// LayersDXF_EntitiesLV for the whole drawing.
        /// </summary>
        private List<bool> m_LayerEntityVis;
        /// <summary>
        /// Per layer, one flag per entity type. Row i is shown in LayersDXF_EntitiesSelLV only
        /// while layer i is selected in LayersDXF_ListLV.
        /// </summary>
        private List<List<bool>> m_LayerEntityLayerVis;
        /// <summary>
        /// Six slots indexed through the PredDescr constants; -1 means no layer is assigned. Each
        /// combo handler writes its slot as combo index minus one.
        /// </summary>
        private List<int> m_ReqLayerIdxs;       // Predios, PredIDs, Manz, ManzIDs, Calles, CallesIDs
        private List<bool> m_ReqLayerVis;       // Predios, PredIDs, Manz, ManzIDs, Calles, CallesIDs
        /// <summary>
        /// Non-null only while a drawing is open, and most handlers return at once when it is null
        /// or reports not open. DoOpen creates it after all the lists are built, and DoClose
        /// unsubscribes from it and drops it.
        /// </summary>
        private DXFRenderer m_DXFRend;

        /// <summary>
        /// Four cursors loaded from embedded resources in the constructor and passed to the
        /// renderer in DoOpen.
        /// </summary>
        private List<Cursor> m_pCursors;
        
        private readonly string TITLE="ePlanos";

        /// <summary>
        /// Standard designer disposal: only the components container is disposed here, and with it
        /// the context menus and the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. Toolbar buttons reuse the matching menu Click handlers, and every
        /// drawing-dependent item starts disabled until DoOpen enables it. Layer-list and combo
        /// events are wired here and later detached and reattached in code.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainF));
            MainMS = new MenuStrip();
            FileMI = new ToolStripMenuItem();
            File_OpenMI = new ToolStripMenuItem();
            File_CloseMI = new ToolStripMenuItem();
            File_Sep1MI = new ToolStripSeparator();
            File_PrefMI = new ToolStripMenuItem();
            File_Sep2MI = new ToolStripSeparator();
            File_ExitMI = new ToolStripMenuItem();
            ViewMI = new ToolStripMenuItem();
            View_CurvesMI = new ToolStripMenuItem();
            ZoomMI = new ToolStripMenuItem();
            Zoom_AllMI = new ToolStripMenuItem();
            Zoom_VisMI = new ToolStripMenuItem();
            Zoom_LayerMI = new ToolStripMenuItem();
            Zoom_Sep1MI = new ToolStripSeparator();
            Zoom_PrevMI = new ToolStripMenuItem();
            Zoom_NextMI = new ToolStripMenuItem();
            ModeMI = new ToolStripMenuItem();
            Mode_PanMI = new ToolStripMenuItem();
            Mode_ZoomRectMI = new ToolStripMenuItem();
            Mode_InfoMI = new ToolStripMenuItem();
            ToolsMI = new ToolStripMenuItem();
            Tools_CreateDescrPredMI = new ToolStripMenuItem();
            Tools_Sep1MI = new ToolStripSeparator();
            Tools_ExportMI = new ToolStripMenuItem();
            HelpMI = new ToolStripMenuItem();
            Help_AboutMI = new ToolStripMenuItem();
            MainTS = new ToolStrip();
            File_OpenTB = new ToolStripButton();
            File_CloseTB = new ToolStripButton();
            Sep1TB = new ToolStripSeparator();
            File_PrefTB = new ToolStripButton();
            Sep2TB = new ToolStripSeparator();
            Zoom_AllTB = new ToolStripButton();
            Zoom_VisTB = new ToolStripButton();
            Zoom_LayerTB = new ToolStripButton();
            Sep3TB = new ToolStripSeparator();
            Zoom_PrevTB = new ToolStripButton();
            Zoom_NextTB = new ToolStripButton();
            Sep4TB = new ToolStripSeparator();
            Mode_PanTB = new ToolStripButton();
            Mode_ZoomRectTB = new ToolStripButton();
            Mode_InfoTB = new ToolStripButton();
            Sep5TB = new ToolStripSeparator();
            Tools_CreateDescrPredTB = new ToolStripButton();
            MainSS = new StatusStrip();
            CoordsSL = new ToolStripStatusLabel();
            ScaleSL = new ToolStripStatusLabel();
            MainP = new Panel();
            MainSC = new SplitContainer();
            CtrlP = new Panel();
            LayersDXFGB = new GroupBox();
            LayersDXFTC = new TabControl();
            LayersDXF_LayersTP = new TabPage();
            LayersDXF_ListLV = new ListView();
            LayersCH = new ColumnHeader();
            LayersDXF_LayersCMS = new ContextMenuStrip(components);
            LayersDXF_Layers_CheckAllMI = new ToolStripMenuItem();
            LayersDXF_Layers_UnCheckAllMI = new ToolStripMenuItem();
            LayersDXF_Layers_CheckReqMI = new ToolStripMenuItem();
            LayersDXF_EntitiesTP = new TabPage();
            LayersDXF_EntitiesLV = new ListView();
            Entity_EntCH = new ColumnHeader();
            Entity_CountCH = new ColumnHeader();
            LayersDXF_EntitiesCMS = new ContextMenuStrip(components);
            LayersDXF_Entities_CheckAllMI = new ToolStripMenuItem();
            LayersDXF_Entities_UnCheckAllMI = new ToolStripMenuItem();
            LayersDXF_EntitiesSelTP = new TabPage();
            LayersDXF_EntitiesSelLV = new ListView();
            EntitySel_EntCH = new ColumnHeader();
            EntitySel_CountCH = new ColumnHeader();
            LayersDXF_EntitiesSelCMS = new ContextMenuStrip(components);
            LayersDXF_EntitiesSel_CheckAllMI = new ToolStripMenuItem();
            LayersDXF_EntitiesSel_UnCheckAllMI = new ToolStripMenuItem();
            LayersDXF_EntitiesSel_Sep1MI = new ToolStripSeparator();
            LayersDXF_EntitiesSel_CheckAllAllMI = new ToolStripMenuItem();
            LayersDXF_EntitiesSel_UnCheckAllAllMI = new ToolStripMenuItem();
            LayersReqGB = new GroupBox();
            LayersReq_CallIDB = new Button();
            LayersReq_CallB = new Button();
            LayersReq_ManzIDB = new Button();
            LayersReq_ManzB = new Button();
            LayersReq_PredIDB = new Button();
            LayersReq_PredB = new Button();
            LayersReq_CallIDChB = new CheckBox();
            LayersReq_CallIDCB = new ComboBox();
            LayersReq_CallChB = new CheckBox();
            LayersReq_CallCB = new ComboBox();
            LayersReq_ManzIDChB = new CheckBox();
            LayersReq_ManzIDCB = new ComboBox();
            LayersReq_ManzChB = new CheckBox();
            LayersReq_ManzCB = new ComboBox();
            LayersReq_PredIDChB = new CheckBox();
            LayersReq_PredIDCB = new ComboBox();
            LayersReq_PredChB = new CheckBox();
            LayersReq_PredCB = new ComboBox();
            DXFOD = new OpenFileDialog();
            ExportSD = new SaveFileDialog();
            MouseWheelTimer = new Timer(components);
            LogoP = new Panel();
            LogoPB = new PictureBox();
            MainDP = new DrawPanel();
            InfoP = new SizeablePanel();
            Info_VertB = new Button();
            Info_HorzB = new Button();
            Info_MaxB = new Button();
            Info_MinB = new Button();
            Info_CloseB = new Button();
            InfoRTB = new RichTextBox();
            MainMS.SuspendLayout();
            MainTS.SuspendLayout();
            MainSS.SuspendLayout();
            MainP.SuspendLayout();
            MainSC.Panel1.SuspendLayout();
            MainSC.Panel2.SuspendLayout();
            MainSC.SuspendLayout();
            CtrlP.SuspendLayout();
            LayersDXFGB.SuspendLayout();
            LayersDXFTC.SuspendLayout();
            LayersDXF_LayersTP.SuspendLayout();
            LayersDXF_LayersCMS.SuspendLayout();
            LayersDXF_EntitiesTP.SuspendLayout();
            LayersDXF_EntitiesCMS.SuspendLayout();
            LayersDXF_EntitiesSelTP.SuspendLayout();
            LayersDXF_EntitiesSelCMS.SuspendLayout();
            LayersReqGB.SuspendLayout();
            LogoP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)LogoPB).BeginInit();
            MainDP.SuspendLayout();
            InfoP.SuspendLayout();
            SuspendLayout();

            // MainMS
            MainMS.Items.AddRange(new ToolStripItem[] { FileMI, ViewMI, ZoomMI, ModeMI, ToolsMI, HelpMI });
            MainMS.Location = new Point(0, 0);
            MainMS.Name = "MainMS";
            MainMS.Size = new Size(784, 24);
            MainMS.TabIndex = 0;
            MainMS.Text = "menuStrip1";

            // FileMI
            FileMI.DropDownItems.AddRange(new ToolStripItem[] { File_OpenMI, File_CloseMI, File_Sep1MI, File_PrefMI, File_Sep2MI, File_ExitMI });
            FileMI.Name = "FileMI";
            FileMI.Size = new Size(60, 20);
            FileMI.Text = "&Archivo";

            File_OpenMI.Image = ePlanos.Properties.Resources.File_Open;
            File_OpenMI.Name = "File_OpenMI";
            File_OpenMI.Size = new Size(147, 22);
            File_OpenMI.Text = "&Abrir...";
            File_OpenMI.Click += new EventHandler(this.File_OpenMI_Click);

            File_CloseMI.Enabled = false;
            File_CloseMI.Image = ePlanos.Properties.Resources.File_Close;
            File_CloseMI.Name = "File_CloseMI";
            File_CloseMI.Size = new Size(147, 22);
            File_CloseMI.Text = "&Cerrar";
            File_CloseMI.Click += new EventHandler(this.File_CloseMI_Click);

            File_Sep1MI.Name = "File_Sep1MI";
            File_Sep1MI.Size = new Size(144, 6);

            File_PrefMI.Image = ePlanos.Properties.Resources.File_Pref;
            File_PrefMI.Name = "File_PrefMI";
            File_PrefMI.Size = new Size(147, 22);
            File_PrefMI.Text = "&Preferencias...";
            File_PrefMI.Click += new EventHandler(this.File_PrefMI_Click);

            File_Sep2MI.Name = "File_Sep2MI";
            File_Sep2MI.Size = new Size(144, 6);

            File_ExitMI.Name = "File_ExitMI";
            File_ExitMI.Size = new Size(147, 22);
            File_ExitMI.Text = "&Salir";
            File_ExitMI.Click += new EventHandler(this.File_ExitMI_Click);

            // ViewMI
            ViewMI.DropDownItems.AddRange(new ToolStripItem[] { View_CurvesMI });
            ViewMI.Enabled = false;
            ViewMI.Name = "ViewMI";
            ViewMI.Size = new Size(36, 20);
            ViewMI.Text = "&Ver";

            View_CurvesMI.Name = "View_CurvesMI";
            View_CurvesMI.Size = new Size(110, 22);
            View_CurvesMI.Text = "&Curvas";
            View_CurvesMI.Click += new EventHandler(this.View_CurvesMI_Click);

            // ZoomMI
            ZoomMI.DropDownItems.AddRange(new ToolStripItem[] { Zoom_AllMI, Zoom_VisMI, Zoom_LayerMI, Zoom_Sep1MI, Zoom_PrevMI, Zoom_NextMI });
            ZoomMI.Enabled = false;
            ZoomMI.Name = "ZoomMI";
            ZoomMI.Size = new Size(51, 20);
            ZoomMI.Text = "&Zoom";

            Zoom_AllMI.Image = ePlanos.Properties.Resources.ZoomAll;
            Zoom_AllMI.Name = "Zoom_AllMI";
            Zoom_AllMI.ShortcutKeys = Keys.F5;
            Zoom_AllMI.Size = new Size(195, 22);
            Zoom_AllMI.Text = "&Todo";
            Zoom_AllMI.Click += new EventHandler(this.Zoom_AllMI_Click);

            Zoom_VisMI.Image = ePlanos.Properties.Resources.ZoomVis;
            Zoom_VisMI.Name = "Zoom_VisMI";
            Zoom_VisMI.ShortcutKeys = Keys.F6;
            Zoom_VisMI.Size = new Size(195, 22);
            Zoom_VisMI.Text = "Entidades &Visibles";
            Zoom_VisMI.Click += new EventHandler(this.Zoom_VisMI_Click);

            Zoom_LayerMI.Image = ePlanos.Properties.Resources.ZoomLayer;
            Zoom_LayerMI.Name = "Zoom_LayerMI";
            Zoom_LayerMI.ShortcutKeys = Keys.F7;
            Zoom_LayerMI.Size = new Size(195, 22);
            Zoom_LayerMI.Text = "&Capa";
            Zoom_LayerMI.Click += new EventHandler(this.Zoom_LayerMI_Click);

            Zoom_Sep1MI.Name = "Zoom_Sep1MI";
            Zoom_Sep1MI.Size = new Size(192, 6);

            Zoom_PrevMI.Image = ePlanos.Properties.Resources.Btn_ZoomPrev;
            Zoom_PrevMI.Name = "Zoom_PrevMI";
            Zoom_PrevMI.ShortcutKeys = Keys.F1;
            Zoom_PrevMI.Size = new Size(195, 22);
            Zoom_PrevMI.Text = "Extensión &Anterior";
            Zoom_PrevMI.Click += new EventHandler(this.Zoom_PrevMI_Click);

            Zoom_NextMI.Image = ePlanos.Properties.Resources.Btn_ZoomNext;
            Zoom_NextMI.Name = "Zoom_NextMI";
            Zoom_NextMI.ShortcutKeys = Keys.F2;
            Zoom_NextMI.Size = new Size(195, 22);
            Zoom_NextMI.Text = "Extensión &Siguiente";
            Zoom_NextMI.Click += new EventHandler(this.Zoom_NextMI_Click);

            // ModeMI
            ModeMI.DropDownItems.AddRange(new ToolStripItem[] { Mode_PanMI, Mode_ZoomRectMI, Mode_InfoMI });
            ModeMI.Enabled = false;
            ModeMI.Name = "ModeMI";
            ModeMI.Size = new Size(51, 20);
            ModeMI.Text = "&Modo";

            Mode_PanMI.Image = ePlanos.Properties.Resources.ModePan;
            Mode_PanMI.Name = "Mode_PanMI";
            Mode_PanMI.ShortcutKeys = Keys.F9;
            Mode_PanMI.Size = new Size(197, 22);
            Mode_PanMI.Text = "&Paneo";
            Mode_PanMI.Click += new EventHandler(this.Mode_PanMI_Click);

            Mode_ZoomRectMI.Image = ePlanos.Properties.Resources.ModeZoom;
            Mode_ZoomRectMI.Name = "Mode_ZoomRectMI";
            Mode_ZoomRectMI.ShortcutKeys = Keys.F10;
            Mode_ZoomRectMI.Size = new Size(197, 22);
            Mode_ZoomRectMI.Text = "&Zoom Rectangular";
            Mode_ZoomRectMI.Click += new EventHandler(this.Mode_ZoomRectMI_Click);

            Mode_InfoMI.Image = ePlanos.Properties.Resources.ModeInfo;
            Mode_InfoMI.Name = "Mode_InfoMI";
            Mode_InfoMI.ShortcutKeys = Keys.F11;
            Mode_InfoMI.Size = new Size(197, 22);
            Mode_InfoMI.Text = "&Información";
            Mode_InfoMI.Click += new EventHandler(this.Mode_InfoMI_Click);

            // ToolsMI
            ToolsMI.DropDownItems.AddRange(new ToolStripItem[] { Tools_CreateDescrPredMI, Tools_Sep1MI, Tools_ExportMI });
            ToolsMI.Enabled = false;
            ToolsMI.Name = "ToolsMI";
            ToolsMI.Size = new Size(90, 20);
            ToolsMI.Text = "&Herramientas";

            Tools_CreateDescrPredMI.Image = ePlanos.Properties.Resources.ProcDescr;
            Tools_CreateDescrPredMI.Name = "Tools_CreateDescrPredMI";
            Tools_CreateDescrPredMI.ShortcutKeys = Keys.Control | Keys.D;
            Tools_CreateDescrPredMI.Size = new Size(296, 22);
            Tools_CreateDescrPredMI.Text = "Crear &Descripciones de los Predios";
            Tools_CreateDescrPredMI.Click += new EventHandler(this.Tools_CreateDescrPredMI_Click);

            Tools_Sep1MI.Name = "Tools_Sep1MI";
            Tools_Sep1MI.Size = new Size(293, 6);

            Tools_ExportMI.Name = "Tools_ExportMI";
            Tools_ExportMI.Size = new Size(296, 22);
            Tools_ExportMI.Text = "&Exportar...";
            Tools_ExportMI.Click += new EventHandler(this.Tools_ExportMI_Click);

            // HelpMI
            HelpMI.DropDownItems.AddRange(new ToolStripItem[] { Help_AboutMI });
            HelpMI.Name = "HelpMI";
            HelpMI.Size = new Size(53, 20);
            HelpMI.Text = "&Ayuda";

            Help_AboutMI.Name = "Help_AboutMI";
            Help_AboutMI.Size = new Size(179, 22);
            Help_AboutMI.Text = "&Acerca de ePlanos...";
            Help_AboutMI.Click += new EventHandler(this.Help_AboutMI_Click);

            // MainTS
            MainTS.Items.AddRange(new ToolStripItem[] {
                File_OpenTB, File_CloseTB, Sep1TB, File_PrefTB, Sep2TB,
                Zoom_AllTB, Zoom_VisTB, Zoom_LayerTB, Sep3TB,
                Zoom_PrevTB, Zoom_NextTB, Sep4TB,
                Mode_PanTB, Mode_ZoomRectTB, Mode_InfoTB, Sep5TB,
                Tools_CreateDescrPredTB });
            MainTS.Location = new Point(0, 24);
            MainTS.Name = "MainTS";
            MainTS.Size = new Size(784, 31);
            MainTS.TabIndex = 1;
            MainTS.Text = "toolStrip1";

            File_OpenTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            File_OpenTB.Image = ePlanos.Properties.Resources.File_Open;
            File_OpenTB.ImageScaling = ToolStripItemImageScaling.None;
            File_OpenTB.ImageTransparentColor = Color.Magenta;
            File_OpenTB.Name = "File_OpenTB";
            File_OpenTB.Size = new Size(28, 28);
            File_OpenTB.ToolTipText = "Abrir";
            File_OpenTB.Click += new EventHandler(this.File_OpenMI_Click);

            File_CloseTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            File_CloseTB.Enabled = false;
            File_CloseTB.Image = ePlanos.Properties.Resources.File_Close;
            File_CloseTB.ImageScaling = ToolStripItemImageScaling.None;
            File_CloseTB.ImageTransparentColor = Color.Magenta;
            File_CloseTB.Name = "File_CloseTB";
            File_CloseTB.Size = new Size(28, 28);
            File_CloseTB.ToolTipText = "Cerrar";
            File_CloseTB.Click += new EventHandler(this.File_CloseMI_Click);

            Sep1TB.Name = "Sep1TB";
            Sep1TB.Size = new Size(6, 31);

            File_PrefTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            File_PrefTB.Image = ePlanos.Properties.Resources.File_Pref;
            File_PrefTB.ImageScaling = ToolStripItemImageScaling.None;
            File_PrefTB.ImageTransparentColor = Color.Magenta;
            File_PrefTB.Name = "File_PrefTB";
            File_PrefTB.Size = new Size(28, 28);
            File_PrefTB.ToolTipText = "Preferencias";
            File_PrefTB.Click += new EventHandler(this.File_PrefMI_Click);

            Sep2TB.Name = "Sep2TB";
            Sep2TB.Size = new Size(6, 31);

            Zoom_AllTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Zoom_AllTB.Enabled = false;
            Zoom_AllTB.Image = ePlanos.Properties.Resources.ZoomAll;
            Zoom_AllTB.ImageScaling = ToolStripItemImageScaling.None;
            Zoom_AllTB.ImageTransparentColor = Color.Magenta;
            Zoom_AllTB.Name = "Zoom_AllTB";
            Zoom_AllTB.Size = new Size(28, 28);
            Zoom_AllTB.ToolTipText = "Zoom Todo";
            Zoom_AllTB.Click += new EventHandler(this.Zoom_AllMI_Click);

            Zoom_VisTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Zoom_VisTB.Enabled = false;
            Zoom_VisTB.Image = ePlanos.Properties.Resources.ZoomVis;
            Zoom_VisTB.ImageScaling = ToolStripItemImageScaling.None;
            Zoom_VisTB.ImageTransparentColor = Color.Magenta;
            Zoom_VisTB.Name = "Zoom_VisTB";
            Zoom_VisTB.Size = new Size(28, 28);
            Zoom_VisTB.ToolTipText = "Zoom Entidades Visibles";
            Zoom_VisTB.Click += new EventHandler(this.Zoom_VisMI_Click);

            Zoom_LayerTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Zoom_LayerTB.Enabled = false;
            Zoom_LayerTB.Image = ePlanos.Properties.Resources.ZoomLayer;
            Zoom_LayerTB.ImageScaling = ToolStripItemImageScaling.None;
            Zoom_LayerTB.ImageTransparentColor = Color.Magenta;
            Zoom_LayerTB.Name = "Zoom_LayerTB";
            Zoom_LayerTB.Size = new Size(28, 28);
            Zoom_LayerTB.ToolTipText = "Zoom Capa";
            Zoom_LayerTB.Click += new EventHandler(this.Zoom_LayerMI_Click);

            Sep3TB.Name = "Sep3TB";
            Sep3TB.Size = new Size(6, 31);

            Zoom_PrevTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Zoom_PrevTB.Enabled = false;
            Zoom_PrevTB.Image = ePlanos.Properties.Resources.Btn_ZoomPrev;
            Zoom_PrevTB.ImageScaling = ToolStripItemImageScaling.None;
            Zoom_PrevTB.ImageTransparentColor = Color.Magenta;
            Zoom_PrevTB.Name = "Zoom_PrevTB";
            Zoom_PrevTB.Size = new Size(28, 28);
            Zoom_PrevTB.ToolTipText = "Extensión Anterior";
            Zoom_PrevTB.Click += new EventHandler(this.Zoom_PrevMI_Click);

            Zoom_NextTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Zoom_NextTB.Enabled = false;
            Zoom_NextTB.Image = ePlanos.Properties.Resources.Btn_ZoomNext;
            Zoom_NextTB.ImageScaling = ToolStripItemImageScaling.None;
            Zoom_NextTB.ImageTransparentColor = Color.Magenta;
            Zoom_NextTB.Name = "Zoom_NextTB";
            Zoom_NextTB.Size = new Size(28, 28);
            Zoom_NextTB.ToolTipText = "Extensión Siguiente";
            Zoom_NextTB.Click += new EventHandler(this.Zoom_NextMI_Click);

            Sep4TB.Name = "Sep4TB";
            Sep4TB.Size = new Size(6, 31);

            Mode_PanTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Mode_PanTB.Enabled = false;
            Mode_PanTB.Image = ePlanos.Properties.Resources.ModePan;
            Mode_PanTB.ImageScaling = ToolStripItemImageScaling.None;
            Mode_PanTB.ImageTransparentColor = Color.Magenta;
            Mode_PanTB.Name = "Mode_PanTB";
            Mode_PanTB.Size = new Size(28, 28);
            Mode_PanTB.ToolTipText = "Modo Paneo";
            Mode_PanTB.Click += new EventHandler(this.Mode_PanMI_Click);

            Mode_ZoomRectTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Mode_ZoomRectTB.Enabled = false;
            Mode_ZoomRectTB.Image = ePlanos.Properties.Resources.ModeZoom;
            Mode_ZoomRectTB.ImageScaling = ToolStripItemImageScaling.None;
            Mode_ZoomRectTB.ImageTransparentColor = Color.Magenta;
            Mode_ZoomRectTB.Name = "Mode_ZoomRectTB";
            Mode_ZoomRectTB.Size = new Size(28, 28);
            Mode_ZoomRectTB.ToolTipText = "Modo Zoom";
            Mode_ZoomRectTB.Click += new EventHandler(this.Mode_ZoomRectMI_Click);

            Mode_InfoTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Mode_InfoTB.Enabled = false;
            Mode_InfoTB.Image = ePlanos.Properties.Resources.ModeInfo;
            Mode_InfoTB.ImageScaling = ToolStripItemImageScaling.None;
            Mode_InfoTB.ImageTransparentColor = Color.Magenta;
            Mode_InfoTB.Name = "Mode_InfoTB";
            Mode_InfoTB.Size = new Size(28, 28);
            Mode_InfoTB.ToolTipText = "Modo Información";
            Mode_InfoTB.Click += new EventHandler(this.Mode_InfoMI_Click);

            Sep5TB.Name = "Sep5TB";
            Sep5TB.Size = new Size(6, 31);

            Tools_CreateDescrPredTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Tools_CreateDescrPredTB.Enabled = false;
            Tools_CreateDescrPredTB.Image = ePlanos.Properties.Resources.ProcDescr;
            Tools_CreateDescrPredTB.ImageScaling = ToolStripItemImageScaling.None;
            Tools_CreateDescrPredTB.ImageTransparentColor = Color.Magenta;
            Tools_CreateDescrPredTB.Name = "Tools_CreateDescrPredTB";
            Tools_CreateDescrPredTB.Size = new Size(28, 28);
            Tools_CreateDescrPredTB.ToolTipText = "Crear Descripciones";
            Tools_CreateDescrPredTB.Click += new EventHandler(this.Tools_CreateDescrPredMI_Click);

            // MainSS
            MainSS.Items.AddRange(new ToolStripItem[] { CoordsSL, ScaleSL });
            MainSS.Location = new Point(0, 540);
            MainSS.Name = "MainSS";
            MainSS.Size = new Size(784, 22);
            MainSS.TabIndex = 2;
            MainSS.Text = "statusStrip1";

            CoordsSL.AutoSize = false;
            CoordsSL.BorderSides = ToolStripStatusLabelBorderSides.All;
            CoordsSL.BorderStyle = Border3DStyle.SunkenOuter;
            CoordsSL.Name = "CoordsSL";
            CoordsSL.Size = new Size(300, 17);
            CoordsSL.TextAlign = ContentAlignment.MiddleLeft;

            ScaleSL.AutoSize = false;
            ScaleSL.BorderSides = ToolStripStatusLabelBorderSides.All;
            ScaleSL.BorderStyle = Border3DStyle.SunkenOuter;
            ScaleSL.Name = "ScaleSL";
            ScaleSL.Size = new Size(300, 17);
            ScaleSL.TextAlign = ContentAlignment.MiddleLeft;

            // MainP
            MainP.Controls.Add(MainSC);
            MainP.Dock = DockStyle.Fill;
            MainP.Location = new Point(0, 55);
            MainP.Name = "MainP";
            MainP.Size = new Size(784, 485);
            MainP.TabIndex = 3;

            // MainSC
            MainSC.BorderStyle = BorderStyle.FixedSingle;
            MainSC.Dock = DockStyle.Fill;
            MainSC.Location = new Point(0, 0);
            MainSC.Name = "MainSC";
            MainSC.Panel1.Controls.Add(CtrlP);
            MainSC.Panel1MinSize = 200;
            MainSC.Panel2.Controls.Add(MainDP);
            MainSC.Size = new Size(784, 485);
            MainSC.SplitterDistance = 200;
            MainSC.SplitterWidth = 6;
            MainSC.TabIndex = 0;
            MainSC.TabStop = false;

            // CtrlP
            CtrlP.Controls.Add(LayersDXFGB);
            CtrlP.Controls.Add(LayersReqGB);
            CtrlP.Dock = DockStyle.Fill;
            CtrlP.Location = new Point(0, 0);
            CtrlP.Name = "CtrlP";
            CtrlP.Size = new Size(198, 483);
            CtrlP.TabIndex = 0;

            // LayersDXFGB
            LayersDXFGB.Controls.Add(LayersDXFTC);
            LayersDXFGB.Dock = DockStyle.Fill;
            LayersDXFGB.Location = new Point(0, 318);
            LayersDXFGB.Name = "LayersDXFGB";
            LayersDXFGB.Size = new Size(198, 165);
            LayersDXFGB.TabIndex = 1;
            LayersDXFGB.TabStop = false;
            LayersDXFGB.Text = " Capas Disponibles ";

            // LayersDXFTC
            LayersDXFTC.Controls.Add(LayersDXF_LayersTP);
            LayersDXFTC.Controls.Add(LayersDXF_EntitiesTP);
            LayersDXFTC.Controls.Add(LayersDXF_EntitiesSelTP);
            LayersDXFTC.Dock = DockStyle.Fill;
            LayersDXFTC.Location = new Point(3, 16);
            LayersDXFTC.Name = "LayersDXFTC";
            LayersDXFTC.SelectedIndex = 0;
            LayersDXFTC.Size = new Size(192, 146);
            LayersDXFTC.TabIndex = 2;

            // LayersDXF_LayersTP
            LayersDXF_LayersTP.BackColor = SystemColors.Control;
            LayersDXF_LayersTP.Controls.Add(LayersDXF_ListLV);
            LayersDXF_LayersTP.Location = new Point(4, 22);
            LayersDXF_LayersTP.Name = "LayersDXF_LayersTP";
            LayersDXF_LayersTP.Padding = new Padding(3);
            LayersDXF_LayersTP.Size = new Size(184, 120);
            LayersDXF_LayersTP.TabIndex = 0;
            LayersDXF_LayersTP.Text = "Capas";

            // LayersDXF_ListLV
            LayersDXF_ListLV.CheckBoxes = true;
            LayersDXF_ListLV.Columns.AddRange(new ColumnHeader[] { LayersCH });
            LayersDXF_ListLV.ContextMenuStrip = LayersDXF_LayersCMS;
            LayersDXF_ListLV.Dock = DockStyle.Fill;
            LayersDXF_ListLV.FullRowSelect = true;
            LayersDXF_ListLV.HeaderStyle = ColumnHeaderStyle.None;
            LayersDXF_ListLV.HideSelection = false;
            LayersDXF_ListLV.LabelWrap = false;
            LayersDXF_ListLV.Location = new Point(3, 3);
            LayersDXF_ListLV.MultiSelect = false;
            LayersDXF_ListLV.Name = "LayersDXF_ListLV";
            LayersDXF_ListLV.Size = new Size(178, 114);
            LayersDXF_ListLV.TabIndex = 2;
            LayersDXF_ListLV.UseCompatibleStateImageBehavior = false;
            LayersDXF_ListLV.View = View.Details;
            LayersDXF_ListLV.ItemChecked += new ItemCheckedEventHandler(this.LayersDXF_ListLV_ItemChecked);
            LayersDXF_ListLV.SelectedIndexChanged += new EventHandler(this.LayersDXF_ListLV_SelectedIndexChanged);
            LayersDXF_ListLV.MouseUp += new MouseEventHandler(this.LayersDXF_ListLV_MouseUp);

            LayersCH.Text = "Capas";

            // LayersDXF_LayersCMS
            LayersDXF_LayersCMS.Items.AddRange(new ToolStripItem[] { LayersDXF_Layers_CheckAllMI, LayersDXF_Layers_UnCheckAllMI, LayersDXF_Layers_CheckReqMI });
            LayersDXF_LayersCMS.Name = "LayersDXF_LayersCMS";
            LayersDXF_LayersCMS.Size = new Size(234, 70);

            LayersDXF_Layers_CheckAllMI.Name = "LayersDXF_Layers_CheckAllMI";
            LayersDXF_Layers_CheckAllMI.Size = new Size(233, 22);
            LayersDXF_Layers_CheckAllMI.Text = "Marcar Todo";
            LayersDXF_Layers_CheckAllMI.Click += new EventHandler(this.LayersDXF_Layers_CheckAllMI_Click);

            LayersDXF_Layers_UnCheckAllMI.Name = "LayersDXF_Layers_UnCheckAllMI";
            LayersDXF_Layers_UnCheckAllMI.Size = new Size(233, 22);
            LayersDXF_Layers_UnCheckAllMI.Text = "Desmarcar Todo";
            LayersDXF_Layers_UnCheckAllMI.Click += new EventHandler(this.LayersDXF_Layers_UnCheckAllMI_Click);

            LayersDXF_Layers_CheckReqMI.Name = "LayersDXF_Layers_CheckReqMI";
            LayersDXF_Layers_CheckReqMI.Size = new Size(233, 22);
            LayersDXF_Layers_CheckReqMI.Text = "Marcar Sólo Capas Requeridas";
            LayersDXF_Layers_CheckReqMI.Click += new EventHandler(this.LayersDXF_Layers_CheckReqMI_Click);

            // LayersDXF_EntitiesTP
            LayersDXF_EntitiesTP.BackColor = SystemColors.Control;
            LayersDXF_EntitiesTP.Controls.Add(LayersDXF_EntitiesLV);
            LayersDXF_EntitiesTP.Location = new Point(4, 22);
            LayersDXF_EntitiesTP.Name = "LayersDXF_EntitiesTP";
            LayersDXF_EntitiesTP.Padding = new Padding(3);
            LayersDXF_EntitiesTP.Size = new Size(184, 120);
            LayersDXF_EntitiesTP.TabIndex = 1;
            LayersDXF_EntitiesTP.Text = "Entidades";

            // LayersDXF_EntitiesLV
            LayersDXF_EntitiesLV.CheckBoxes = true;
            LayersDXF_EntitiesLV.Columns.AddRange(new ColumnHeader[] { Entity_EntCH, Entity_CountCH });
            LayersDXF_EntitiesLV.ContextMenuStrip = LayersDXF_EntitiesCMS;
            LayersDXF_EntitiesLV.Dock = DockStyle.Fill;
            LayersDXF_EntitiesLV.FullRowSelect = true;
            LayersDXF_EntitiesLV.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            LayersDXF_EntitiesLV.HideSelection = false;
            LayersDXF_EntitiesLV.LabelWrap = false;
            LayersDXF_EntitiesLV.Location = new Point(3, 3);
            LayersDXF_EntitiesLV.MultiSelect = false;
            LayersDXF_EntitiesLV.Name = "LayersDXF_EntitiesLV";
            LayersDXF_EntitiesLV.Size = new Size(178, 114);
            LayersDXF_EntitiesLV.TabIndex = 3;
            LayersDXF_EntitiesLV.UseCompatibleStateImageBehavior = false;
            LayersDXF_EntitiesLV.View = View.Details;
            LayersDXF_EntitiesLV.ItemChecked += new ItemCheckedEventHandler(this.LayersDXF_EntitiesLV_ItemChecked);
            LayersDXF_EntitiesLV.MouseUp += new MouseEventHandler(this.LayersDXF_EntitiesLV_MouseUp);

            Entity_EntCH.Text = "Entidad";
            Entity_EntCH.Width = 200;
            Entity_CountCH.Text = "Cantidad";

            // LayersDXF_EntitiesCMS
            LayersDXF_EntitiesCMS.Items.AddRange(new ToolStripItem[] { LayersDXF_Entities_CheckAllMI, LayersDXF_Entities_UnCheckAllMI });
            LayersDXF_EntitiesCMS.Name = "LayersDXF_EntitiesCMS";
            LayersDXF_EntitiesCMS.Size = new Size(162, 48);

            LayersDXF_Entities_CheckAllMI.Name = "LayersDXF_Entities_CheckAllMI";
            LayersDXF_Entities_CheckAllMI.Size = new Size(161, 22);
            LayersDXF_Entities_CheckAllMI.Text = "Marcar Todo";
            LayersDXF_Entities_CheckAllMI.Click += new EventHandler(this.LayersDXF_Entities_CheckAllMI_Click);

            LayersDXF_Entities_UnCheckAllMI.Name = "LayersDXF_Entities_UnCheckAllMI";
            LayersDXF_Entities_UnCheckAllMI.Size = new Size(161, 22);
            LayersDXF_Entities_UnCheckAllMI.Text = "Desmarcar Todo";
            LayersDXF_Entities_UnCheckAllMI.Click += new EventHandler(this.LayersDXF_Entities_UnCheckAllMI_Click);

            // LayersDXF_EntitiesSelTP
            LayersDXF_EntitiesSelTP.BackColor = SystemColors.Control;
            LayersDXF_EntitiesSelTP.Controls.Add(LayersDXF_EntitiesSelLV);
            LayersDXF_EntitiesSelTP.Location = new Point(4, 22);
            LayersDXF_EntitiesSelTP.Name = "LayersDXF_EntitiesSelTP";
            LayersDXF_EntitiesSelTP.Padding = new Padding(3);
            LayersDXF_EntitiesSelTP.Size = new Size(184, 120);
            LayersDXF_EntitiesSelTP.TabIndex = 2;
            LayersDXF_EntitiesSelTP.Text = "Entidades Capa";

            // LayersDXF_EntitiesSelLV
            LayersDXF_EntitiesSelLV.CheckBoxes = true;
            LayersDXF_EntitiesSelLV.Columns.AddRange(new ColumnHeader[] { EntitySel_EntCH, EntitySel_CountCH });
            LayersDXF_EntitiesSelLV.ContextMenuStrip = LayersDXF_EntitiesSelCMS;
            LayersDXF_EntitiesSelLV.Dock = DockStyle.Fill;
            LayersDXF_EntitiesSelLV.FullRowSelect = true;
            LayersDXF_EntitiesSelLV.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            LayersDXF_EntitiesSelLV.HideSelection = false;
            LayersDXF_EntitiesSelLV.LabelWrap = false;
            LayersDXF_EntitiesSelLV.Location = new Point(3, 3);
            LayersDXF_EntitiesSelLV.MultiSelect = false;
            LayersDXF_EntitiesSelLV.Name = "LayersDXF_EntitiesSelLV";
            LayersDXF_EntitiesSelLV.Size = new Size(178, 114);
            LayersDXF_EntitiesSelLV.TabIndex = 4;
            LayersDXF_EntitiesSelLV.UseCompatibleStateImageBehavior = false;
            LayersDXF_EntitiesSelLV.View = View.Details;
            LayersDXF_EntitiesSelLV.ItemChecked += new ItemCheckedEventHandler(this.LayersDXF_EntitiesSelLV_ItemChecked);
            LayersDXF_EntitiesSelLV.MouseUp += new MouseEventHandler(this.LayersDXF_EntitiesSelLV_MouseUp);

            EntitySel_EntCH.Text = "Entidad";
            EntitySel_EntCH.Width = 200;
            EntitySel_CountCH.Text = "Cantidad";

            // LayersDXF_EntitiesSelCMS
            LayersDXF_EntitiesSelCMS.Items.AddRange(new ToolStripItem[] {
                LayersDXF_EntitiesSel_CheckAllMI, LayersDXF_EntitiesSel_UnCheckAllMI, LayersDXF_EntitiesSel_Sep1MI,
                LayersDXF_EntitiesSel_CheckAllAllMI, LayersDXF_EntitiesSel_UnCheckAllAllMI });
            LayersDXF_EntitiesSelCMS.Name = "LayersDXF_EntitiesSelCMS";
            LayersDXF_EntitiesSelCMS.Size = new Size(282, 98);

            LayersDXF_EntitiesSel_CheckAllMI.Name = "LayersDXF_EntitiesSel_CheckAllMI";
            LayersDXF_EntitiesSel_CheckAllMI.Size = new Size(281, 22);
            LayersDXF_EntitiesSel_CheckAllMI.Text = "Marcar Todo";
            LayersDXF_EntitiesSel_CheckAllMI.Click += new EventHandler(this.LayersDXF_EntitiesSel_CheckAllMI_Click);

            LayersDXF_EntitiesSel_UnCheckAllMI.Name = "LayersDXF_EntitiesSel_UnCheckAllMI";
            LayersDXF_EntitiesSel_UnCheckAllMI.Size = new Size(281, 22);
            LayersDXF_EntitiesSel_UnCheckAllMI.Text = "Desmarcar Todo";
            LayersDXF_EntitiesSel_UnCheckAllMI.Click += new EventHandler(this.LayersDXF_EntitiesSel_UnCheckAllMI_Click);

            LayersDXF_EntitiesSel_Sep1MI.Name = "LayersDXF_EntitiesSel_Sep1MI";
            LayersDXF_EntitiesSel_Sep1MI.Size = new Size(278, 6);

            LayersDXF_EntitiesSel_CheckAllAllMI.Name = "LayersDXF_EntitiesSel_CheckAllAllMI";
            LayersDXF_EntitiesSel_CheckAllAllMI.Size = new Size(281, 22);
            LayersDXF_EntitiesSel_CheckAllAllMI.Text = "Marcar Todo para Todas las Capas";
            LayersDXF_EntitiesSel_CheckAllAllMI.Click += new EventHandler(this.LayersDXF_EntitiesSel_CheckAllAllMI_Click);

            LayersDXF_EntitiesSel_UnCheckAllAllMI.Name = "LayersDXF_EntitiesSel_UnCheckAllAllMI";
            LayersDXF_EntitiesSel_UnCheckAllAllMI.Size = new Size(281, 22);
            LayersDXF_EntitiesSel_UnCheckAllAllMI.Text = "Desmarcar Todod para Todas las Capas";
            LayersDXF_EntitiesSel_UnCheckAllAllMI.Click += new EventHandler(this.LayersDXF_EntitiesSel_UnCheckAllAllMI_Click);

            // LayersReqGB
            LayersReqGB.Controls.Add(LayersReq_CallIDB);
            LayersReqGB.Controls.Add(LayersReq_CallB);
            LayersReqGB.Controls.Add(LayersReq_ManzIDB);
            LayersReqGB.Controls.Add(LayersReq_ManzB);
            LayersReqGB.Controls.Add(LayersReq_PredIDB);
            LayersReqGB.Controls.Add(LayersReq_PredB);
            LayersReqGB.Controls.Add(LayersReq_CallIDChB);
            LayersReqGB.Controls.Add(LayersReq_CallIDCB);
            LayersReqGB.Controls.Add(LayersReq_CallChB);
            LayersReqGB.Controls.Add(LayersReq_CallCB);
            LayersReqGB.Controls.Add(LayersReq_ManzIDChB);
            LayersReqGB.Controls.Add(LayersReq_ManzIDCB);
            LayersReqGB.Controls.Add(LayersReq_ManzChB);
            LayersReqGB.Controls.Add(LayersReq_ManzCB);
            LayersReqGB.Controls.Add(LayersReq_PredIDChB);
            LayersReqGB.Controls.Add(LayersReq_PredIDCB);
            LayersReqGB.Controls.Add(LayersReq_PredChB);
            LayersReqGB.Controls.Add(LayersReq_PredCB);
            LayersReqGB.Dock = DockStyle.Top;
            LayersReqGB.Location = new Point(0, 0);
            LayersReqGB.Name = "LayersReqGB";
            LayersReqGB.Size = new Size(198, 318);
            LayersReqGB.TabIndex = 0;
            LayersReqGB.TabStop = false;
            LayersReqGB.Text = " Capas Requeridas ";
            LayersReqGB.Resize += new EventHandler(this.LayersReqGB_Resize);

            // Zoom layer buttons
            LayersReq_CallIDB.Cursor = Cursors.Hand;
            LayersReq_CallIDB.Enabled = false;
            LayersReq_CallIDB.FlatAppearance.BorderSize = 0;
            LayersReq_CallIDB.FlatStyle = FlatStyle.Flat;
            LayersReq_CallIDB.Image = ePlanos.Properties.Resources.ZoomLayer;
            LayersReq_CallIDB.Location = new Point(166, 264);
            LayersReq_CallIDB.Name = "LayersReq_CallIDB";
            LayersReq_CallIDB.Size = new Size(25, 25);
            LayersReq_CallIDB.TabIndex = 17;
            LayersReq_CallIDB.TabStop = false;
            LayersReq_CallIDB.UseVisualStyleBackColor = true;
            LayersReq_CallIDB.Click += new EventHandler(this.LayersReq_CallIDB_Click);

            LayersReq_CallB.Cursor = Cursors.Hand;
            LayersReq_CallB.Enabled = false;
            LayersReq_CallB.FlatAppearance.BorderSize = 0;
            LayersReq_CallB.FlatStyle = FlatStyle.Flat;
            LayersReq_CallB.Image = ePlanos.Properties.Resources.ZoomLayer;
            LayersReq_CallB.Location = new Point(166, 218);
            LayersReq_CallB.Name = "LayersReq_CallB";
            LayersReq_CallB.Size = new Size(25, 25);
            LayersReq_CallB.TabIndex = 16;
            LayersReq_CallB.TabStop = false;
            LayersReq_CallB.UseVisualStyleBackColor = true;
            LayersReq_CallB.Click += new EventHandler(this.LayersReq_CallB_Click);

            LayersReq_ManzIDB.Cursor = Cursors.Hand;
            LayersReq_ManzIDB.Enabled = false;
            LayersReq_ManzIDB.FlatAppearance.BorderSize = 0;
            LayersReq_ManzIDB.FlatStyle = FlatStyle.Flat;
            LayersReq_ManzIDB.Image = ePlanos.Properties.Resources.ZoomLayer;
            LayersReq_ManzIDB.Location = new Point(166, 163);
            LayersReq_ManzIDB.Name = "LayersReq_ManzIDB";
            LayersReq_ManzIDB.Size = new Size(25, 25);
            LayersReq_ManzIDB.TabIndex = 15;
            LayersReq_ManzIDB.TabStop = false;
            LayersReq_ManzIDB.UseVisualStyleBackColor = true;
            LayersReq_ManzIDB.Click += new EventHandler(this.LayersReq_ManzIDB_Click);

            LayersReq_ManzB.Cursor = Cursors.Hand;
            LayersReq_ManzB.Enabled = false;
            LayersReq_ManzB.FlatAppearance.BorderSize = 0;
            LayersReq_ManzB.FlatStyle = FlatStyle.Flat;
            LayersReq_ManzB.Image = ePlanos.Properties.Resources.ZoomLayer;
            LayersReq_ManzB.Location = new Point(166, 117);
            LayersReq_ManzB.Name = "LayersReq_ManzB";
            LayersReq_ManzB.Size = new Size(25, 25);
            LayersReq_ManzB.TabIndex = 14;
            LayersReq_ManzB.TabStop = false;
            LayersReq_ManzB.UseVisualStyleBackColor = true;
            LayersReq_ManzB.Click += new EventHandler(this.LayersReq_ManzB_Click);

            LayersReq_PredIDB.Cursor = Cursors.Hand;
            LayersReq_PredIDB.Enabled = false;
            LayersReq_PredIDB.FlatAppearance.BorderSize = 0;
            LayersReq_PredIDB.FlatStyle = FlatStyle.Flat;
            LayersReq_PredIDB.Image = ePlanos.Properties.Resources.ZoomLayer;
            LayersReq_PredIDB.Location = new Point(166, 62);
            LayersReq_PredIDB.Name = "LayersReq_PredIDB";
            LayersReq_PredIDB.Size = new Size(25, 25);
            LayersReq_PredIDB.TabIndex = 13;
            LayersReq_PredIDB.TabStop = false;
            LayersReq_PredIDB.UseVisualStyleBackColor = true;
            LayersReq_PredIDB.Click += new EventHandler(this.LayersReq_PredIDB_Click);

            LayersReq_PredB.Cursor = Cursors.Hand;
            LayersReq_PredB.Enabled = false;
            LayersReq_PredB.FlatAppearance.BorderSize = 0;
            LayersReq_PredB.FlatStyle = FlatStyle.Flat;
            LayersReq_PredB.Image = ePlanos.Properties.Resources.ZoomLayer;
            LayersReq_PredB.Location = new Point(166, 16);
            LayersReq_PredB.Name = "LayersReq_PredB";
            LayersReq_PredB.Size = new Size(25, 25);
            LayersReq_PredB.TabIndex = 12;
            LayersReq_PredB.TabStop = false;
            LayersReq_PredB.UseVisualStyleBackColor = true;
            LayersReq_PredB.Click += new EventHandler(this.LayersReq_PredB_Click);

            // Required layers check boxes and combos
            LayersReq_CallIDChB.AutoSize = true;
            LayersReq_CallIDChB.Location = new Point(6, 269);
            LayersReq_CallIDChB.Name = "LayersReq_CallIDChB";
            LayersReq_CallIDChB.Size = new Size(74, 17);
            LayersReq_CallIDChB.TabIndex = 10;
            LayersReq_CallIDChB.Text = "Calles, ID:";
            LayersReq_CallIDChB.UseVisualStyleBackColor = true;
            LayersReq_CallIDChB.CheckedChanged += new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);

            LayersReq_CallIDCB.DropDownStyle = ComboBoxStyle.DropDownList;
            LayersReq_CallIDCB.FormattingEnabled = true;
            LayersReq_CallIDCB.Location = new Point(6, 289);
            LayersReq_CallIDCB.Name = "LayersReq_CallIDCB";
            LayersReq_CallIDCB.Size = new Size(186, 21);
            LayersReq_CallIDCB.TabIndex = 11;
            LayersReq_CallIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_CallIDCB_SelectedIndexChanged);

            LayersReq_CallChB.AutoSize = true;
            LayersReq_CallChB.Location = new Point(6, 223);
            LayersReq_CallChB.Name = "LayersReq_CallChB";
            LayersReq_CallChB.Size = new Size(57, 17);
            LayersReq_CallChB.TabIndex = 8;
            LayersReq_CallChB.Text = "Calles:";
            LayersReq_CallChB.UseVisualStyleBackColor = true;
            LayersReq_CallChB.CheckedChanged += new EventHandler(this.LayersReq_CallChB_CheckedChanged);

            LayersReq_CallCB.DropDownStyle = ComboBoxStyle.DropDownList;
            LayersReq_CallCB.FormattingEnabled = true;
            LayersReq_CallCB.Location = new Point(6, 243);
            LayersReq_CallCB.Name = "LayersReq_CallCB";
            LayersReq_CallCB.Size = new Size(186, 21);
            LayersReq_CallCB.TabIndex = 9;
            LayersReq_CallCB.SelectedIndexChanged += new EventHandler(this.LayersReq_CallCB_SelectedIndexChanged);

            LayersReq_ManzIDChB.AutoSize = true;
            LayersReq_ManzIDChB.Location = new Point(6, 168);
            LayersReq_ManzIDChB.Name = "LayersReq_ManzIDChB";
            LayersReq_ManzIDChB.Size = new Size(95, 17);
            LayersReq_ManzIDChB.TabIndex = 6;
            LayersReq_ManzIDChB.Text = "Manzanas, ID:";
            LayersReq_ManzIDChB.UseVisualStyleBackColor = true;
            LayersReq_ManzIDChB.CheckedChanged += new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);

            LayersReq_ManzIDCB.DropDownStyle = ComboBoxStyle.DropDownList;
            LayersReq_ManzIDCB.FormattingEnabled = true;
            LayersReq_ManzIDCB.Location = new Point(6, 188);
            LayersReq_ManzIDCB.Name = "LayersReq_ManzIDCB";
            LayersReq_ManzIDCB.Size = new Size(186, 21);
            LayersReq_ManzIDCB.TabIndex = 7;
            LayersReq_ManzIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_ManzIDCB_SelectedIndexChanged);

            LayersReq_ManzChB.AutoSize = true;
            LayersReq_ManzChB.Location = new Point(6, 122);
            LayersReq_ManzChB.Name = "LayersReq_ManzChB";
            LayersReq_ManzChB.Size = new Size(78, 17);
            LayersReq_ManzChB.TabIndex = 4;
            LayersReq_ManzChB.Text = "Manzanas:";
            LayersReq_ManzChB.UseVisualStyleBackColor = true;
            LayersReq_ManzChB.CheckedChanged += new EventHandler(this.LayersReq_ManzChB_CheckedChanged);

            LayersReq_ManzCB.DropDownStyle = ComboBoxStyle.DropDownList;
            LayersReq_ManzCB.FormattingEnabled = true;
            LayersReq_ManzCB.Location = new Point(6, 142);
            LayersReq_ManzCB.Name = "LayersReq_ManzCB";
            LayersReq_ManzCB.Size = new Size(186, 21);
            LayersReq_ManzCB.TabIndex = 5;
            LayersReq_ManzCB.SelectedIndexChanged += new EventHandler(this.LayersReq_ManzCB_SelectedIndexChanged);

            LayersReq_PredIDChB.AutoSize = true;
            LayersReq_PredIDChB.Location = new Point(6, 67);
            LayersReq_PredIDChB.Name = "LayersReq_PredIDChB";
            LayersReq_PredIDChB.Size = new Size(81, 17);
            LayersReq_PredIDChB.TabIndex = 2;
            LayersReq_PredIDChB.Text = "Predios, ID:";
            LayersReq_PredIDChB.UseVisualStyleBackColor = true;
            LayersReq_PredIDChB.CheckedChanged += new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);

            LayersReq_PredIDCB.DropDownStyle = ComboBoxStyle.DropDownList;
            LayersReq_PredIDCB.FormattingEnabled = true;
            LayersReq_PredIDCB.Location = new Point(6, 87);
            LayersReq_PredIDCB.Name = "LayersReq_PredIDCB";
            LayersReq_PredIDCB.Size = new Size(186, 21);
            LayersReq_PredIDCB.TabIndex = 3;
            LayersReq_PredIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_PredIDCB_SelectedIndexChanged);

            LayersReq_PredChB.AutoSize = true;
            LayersReq_PredChB.Location = new Point(6, 21);
            LayersReq_PredChB.Name = "LayersReq_PredChB";
            LayersReq_PredChB.Size = new Size(64, 17);
            LayersReq_PredChB.TabIndex = 0;
            LayersReq_PredChB.Text = "Predios:";
            LayersReq_PredChB.UseVisualStyleBackColor = true;
            LayersReq_PredChB.CheckedChanged += new EventHandler(this.LayersReq_PredChB_CheckedChanged);

            LayersReq_PredCB.DropDownStyle = ComboBoxStyle.DropDownList;
            LayersReq_PredCB.FormattingEnabled = true;
            LayersReq_PredCB.Location = new Point(6, 41);
            LayersReq_PredCB.Name = "LayersReq_PredCB";
            LayersReq_PredCB.Size = new Size(186, 21);
            LayersReq_PredCB.TabIndex = 1;
            LayersReq_PredCB.SelectedIndexChanged += new EventHandler(this.LayersReq_PredCB_SelectedIndexChanged);

            // Dialogs
            DXFOD.DefaultExt = "*.dxf";
            DXFOD.Filter = "Archivos DXF de Aurocad (*.dxf)|*.dxf";
            DXFOD.Title = "Seleccione un Archivo DXF de Autocad";

            ExportSD.DefaultExt = "*.dxf";
            ExportSD.Filter = "Archivos DXF (*.dxf)|*.dxf";
            ExportSD.Title = "Exportar Información Visible";

            MouseWheelTimer.Interval = 500;

            // LogoP
            LogoP.BackColor = Color.White;
            LogoP.Controls.Add(LogoPB);
            LogoP.Dock = DockStyle.Fill;
            LogoP.Location = new Point(0, 0);
            LogoP.Name = "LogoP";
            LogoP.Size = new Size(784, 562);
            LogoP.TabIndex = 5;
            LogoP.Resize += new EventHandler(this.LogoP_Resize);

            LogoPB.Image = ePlanos.Properties.Resources.Logo;
            LogoPB.Location = new Point(19, 24);
            LogoPB.Name = "LogoPB";
            LogoPB.Size = new Size(369, 165);
            LogoPB.SizeMode = PictureBoxSizeMode.StretchImage;
            LogoPB.TabIndex = 5;
            LogoPB.TabStop = false;

            // MainDP
            MainDP.BackColor = Color.Black;
            MainDP.Controls.Add(InfoP);
            MainDP.Dock = DockStyle.Fill;
            MainDP.Location = new Point(0, 0);
            MainDP.Name = "MainDP";
            MainDP.Size = new Size(576, 483);
            MainDP.TabIndex = 0;

            // InfoP
            InfoP.BackColor = SystemColors.Control;
            InfoP.BorderStyle = BorderStyle.Fixed3D;
            InfoP.Controls.Add(Info_VertB);
            InfoP.Controls.Add(Info_HorzB);
            InfoP.Controls.Add(Info_MaxB);
            InfoP.Controls.Add(Info_MinB);
            InfoP.Controls.Add(Info_CloseB);
            InfoP.Controls.Add(InfoRTB);
            InfoP.Location = new Point(45, 62);
            InfoP.Name = "InfoP";
            InfoP.Size = new Size(409, 299);
            InfoP.TabIndex = 0;
            InfoP.Resize += new EventHandler(this.InfoP_Resize);

            Info_VertB.Cursor = Cursors.Hand;
            Info_VertB.FlatAppearance.BorderSize = 0;
            Info_VertB.FlatStyle = FlatStyle.Flat;
            Info_VertB.Image = ePlanos.Properties.Resources.Info_Vert;
            Info_VertB.Location = new Point(388, 111);
            Info_VertB.Name = "Info_VertB";
            Info_VertB.Size = new Size(16, 16);
            Info_VertB.TabIndex = 6;
            Info_VertB.UseVisualStyleBackColor = true;
            Info_VertB.Click += new EventHandler(this.Info_VertB_Click);

            Info_HorzB.Cursor = Cursors.Hand;
            Info_HorzB.FlatAppearance.BorderSize = 0;
            Info_HorzB.FlatStyle = FlatStyle.Flat;
            Info_HorzB.Image = ePlanos.Properties.Resources.Info_Horz;
            Info_HorzB.Location = new Point(388, 89);
            Info_HorzB.Name = "Info_HorzB";
            Info_HorzB.Size = new Size(16, 16);
            Info_HorzB.TabIndex = 5;
            Info_HorzB.UseVisualStyleBackColor = true;
            Info_HorzB.Click += new EventHandler(this.Info_HorzB_Click);

            Info_MaxB.Cursor = Cursors.Hand;
            Info_MaxB.FlatAppearance.BorderSize = 0;
            Info_MaxB.FlatStyle = FlatStyle.Flat;
            Info_MaxB.Image = ePlanos.Properties.Resources.Info_Max;
            Info_MaxB.Location = new Point(388, 67);
            Info_MaxB.Name = "Info_MaxB";
            Info_MaxB.Size = new Size(16, 16);
            Info_MaxB.TabIndex = 4;
            Info_MaxB.UseVisualStyleBackColor = true;
            Info_MaxB.Click += new EventHandler(this.Info_MaxB_Click);

            Info_MinB.Cursor = Cursors.Hand;
            Info_MinB.FlatAppearance.BorderSize = 0;
            Info_MinB.FlatStyle = FlatStyle.Flat;
            Info_MinB.Image = ePlanos.Properties.Resources.Info_Min;
            Info_MinB.Location = new Point(388, 45);
            Info_MinB.Name = "Info_MinB";
            Info_MinB.Size = new Size(16, 16);
            Info_MinB.TabIndex = 3;
            Info_MinB.UseVisualStyleBackColor = true;
            Info_MinB.Click += new EventHandler(this.Info_MinB_Click);

            Info_CloseB.Cursor = Cursors.Hand;
            Info_CloseB.FlatAppearance.BorderSize = 0;
            Info_CloseB.FlatStyle = FlatStyle.Flat;
            Info_CloseB.Image = ePlanos.Properties.Resources.CloseInfo;
            Info_CloseB.Location = new Point(388, 1);
            Info_CloseB.Name = "Info_CloseB";
            Info_CloseB.Size = new Size(16, 16);
            Info_CloseB.TabIndex = 1;
            Info_CloseB.UseVisualStyleBackColor = true;
            Info_CloseB.Click += new EventHandler(this.Info_CloseB_Click);

            InfoRTB.BackColor = Color.White;
            InfoRTB.Dock = DockStyle.Left;
            InfoRTB.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            InfoRTB.ForeColor = SystemColors.WindowText;
            InfoRTB.Location = new Point(0, 0);
            InfoRTB.Name = "InfoRTB";
            InfoRTB.ReadOnly = true;
            InfoRTB.Size = new Size(386, 295);
            InfoRTB.TabIndex = 0;
            InfoRTB.Text = "";
            InfoRTB.WordWrap = false;
            InfoRTB.MouseMove += new MouseEventHandler(this.InfoRTB_MouseMove);

            // MainF
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(784, 562);
            Controls.Add(MainP);
            Controls.Add(MainSS);
            Controls.Add(MainTS);
            Controls.Add(MainMS);
            Controls.Add(LogoP);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MainMenuStrip = MainMS;
            MinimumSize = new Size(800, 600);
            Name = "MainF";
            Text = "ePlanos";
            WindowState = FormWindowState.Maximized;
            FormClosing += new FormClosingEventHandler(this.MainF_FormClosing);
            Load += new EventHandler(this.MainF_Load);

            MainMS.ResumeLayout(false);
            MainMS.PerformLayout();
            MainTS.ResumeLayout(false);
            MainTS.PerformLayout();
            MainSS.ResumeLayout(false);
            MainSS.PerformLayout();
            MainP.ResumeLayout(false);
            MainSC.Panel1.ResumeLayout(false);
            MainSC.Panel2.ResumeLayout(false);
            MainSC.ResumeLayout(false);
            CtrlP.ResumeLayout(false);
            LayersDXFGB.ResumeLayout(false);
            LayersDXFTC.ResumeLayout(false);
            LayersDXF_LayersTP.ResumeLayout(false);
            LayersDXF_LayersCMS.ResumeLayout(false);
            LayersDXF_EntitiesTP.ResumeLayout(false);
            LayersDXF_EntitiesCMS.ResumeLayout(false);
            LayersDXF_EntitiesSelTP.ResumeLayout(false);
            LayersDXF_EntitiesSelCMS.ResumeLayout(false);
            LayersReqGB.ResumeLayout(false);
            LayersReqGB.PerformLayout();
            LogoP.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)LogoPB).EndInit();
            MainDP.ResumeLayout(false);
            InfoP.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        // Constructor
        public MainF()
        {
            // Controls must exist before the fields below are set, because later handlers read
            // both.
            InitializeComponent();

            // Every drawing-related field starts null; DoOpen creates them and DoClose returns
            // them to null, and handlers test for null to mean "no drawing".
            m_CfgMgr = null;

            m_OKPolyX = null;
            m_OKPolyY = null;

            m_DXF = null;
            m_sDXFFileName = "";
            m_LayerNames = null;
            m_LayerIdxs = null;
            m_LayerVis = null;
            m_LayerEntityLayerVis = null;
            m_LayerEntityVis = null;
            m_ReqLayerIdxs = null;
            m_ReqLayerVis = null;
            m_DXFRend = null;

            // Loaded in the order pan, pan-move, zoom-in, zoom-out from resources embedded in this
            // assembly, and passed as one list to DXFRenderer.Open.
            m_pCursors = new List<Cursor>();
            m_pCursors.Add(new Cursor(this.GetType().Assembly.GetManifestResourceStream("ePlanos.imgs.Cursor_Pan.cur")));
            m_pCursors.Add(new Cursor(this.GetType().Assembly.GetManifestResourceStream("ePlanos.imgs.Cursor_PanMove.cur")));
            m_pCursors.Add(new Cursor(this.GetType().Assembly.GetManifestResourceStream("ePlanos.imgs.Cursor_ZoomIn.cur")));
            m_pCursors.Add(new Cursor(this.GetType().Assembly.GetManifestResourceStream("ePlanos.imgs.Cursor_ZoomOut.cur")));
        }

        /// <summary>
        /// Startup: sets the panel visibility, then opens the configuration and the polygon file;
        /// if either fails, the Open and Preferences commands are disabled for the whole session.
        /// </summary>
        private void MainF_Load(object sender, EventArgs e)
        {
            // Panels are hidden and shown again with the splitter set to 200 in between; MainP is
            // left hidden, so only the fill-docked logo panel shows until DoOpen makes MainP
            // visible.
            LogoP.Visible = false;
            MainDP.Visible = false;
            CtrlP.Visible = false;
            MainSC.Visible = false;
            MainSC.SplitterDistance = 200;
            MainP.Visible = false;

            MainDP.Visible = true;
            CtrlP.Visible = true;
            MainSC.Visible = true;
            LogoP.Visible = true;

            // Config
            m_CfgMgr = new CfgMgr();
            // Zero means success; any other value is an error code that GetErrStr turns into the
            // text shown below.
            int res = m_CfgMgr.Open();
            if (res != 0)
            {
                // With no usable configuration the only way to load a drawing is disabled, so the
                // later code never runs with m_CfgMgr unusable.
                File_OpenMI.Enabled = false;
                File_PrefMI.Enabled = false;

                File_OpenTB.Enabled = false;
                File_PrefTB.Enabled = false;

                MessageBox.Show("Error leyendo el Archivo de Configuración:\n" + m_CfgMgr.GetErrStr(res), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Poly File
            if (!ReadPoly())
            {
                // No region polygon means no drawing can pass ExtentsOK, so the configuration is
                // released as well and opening is disabled, as on a configuration error.
                if (m_CfgMgr != null)
                {
                    m_CfgMgr.Close();
                    m_CfgMgr = null;
                }
                // Forces a collection after dropping the configuration manager; the close and exit
                // paths do the same after releasing state.
                GC.Collect();

                File_OpenMI.Enabled = false;
                File_PrefMI.Enabled = false;

                File_OpenTB.Enabled = false;
                File_PrefTB.Enabled = false;

                MessageBox.Show("Error al abrir Archivo " + POL_FILE + ".", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Asks for confirmation and cancels the close on "No". Otherwise it tears down the drawing
        /// and then the configuration and polygon data; every step has a null check, so it also
        /// works when nothing is open.
        /// </summary>
        private void MainF_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MessageBox.Show("Salir: está seguro(a)?", "CONFIRMACION", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }

            DoClose();

            if (m_CfgMgr != null)
            {
                m_CfgMgr.Close();
                m_CfgMgr = null;
            }

            if (m_OKPolyX != null)
            {
                m_OKPolyX.Clear();
                m_OKPolyX = null;
            }
            if (m_OKPolyY != null)
            {
                m_OKPolyY.Clear();
                m_OKPolyY = null;
            }

            GC.Collect();
        }

        /// <summary>
        /// Stretches the logo to the panel width, sets its height to width*289/1061 and centres it
        /// vertically; for example, a 784-pixel-wide panel gives a height of 213 by integer
        /// division.
        /// </summary>
        private void LogoP_Resize(object sender, EventArgs e)
        {
            LogoPB.Left = 0;
            LogoPB.Width = LogoP.Width;
            LogoPB.Height = (LogoPB.Width * 289) / 1061;
            LogoPB.Top = (LogoP.Height - LogoPB.Height) / 2;
        }
        
        /// <summary>
        /// Resets the info panel to a hidden strip over the top third of the drawing panel before a
        /// new drawing loads, so no old description stays on screen.
        /// </summary>
        private void File_OpenMI_Click(object sender, EventArgs e)
        {
            InfoP.Left = 0;
            InfoP.Top = 0;
            InfoP.Width = MainDP.Width;
            InfoP.Height = MainDP.Height / 3;
            InfoP.Visible = false;

            if (DXFOD.ShowDialog() == DialogResult.OK)
            {
                // DoOpen reports its own errors and restores the form, so a failure here just
                // stops.
                if (!DoOpen(DXFOD.FileName))
                {
                    return;
                }

                // Reads the configured layer name for each of the six roles; each one that exists
                // in the drawing and passes its content check is preselected.
                string sPredLayer, sPredIDLayer, sManzLayer, sManzIDLayer, sCallLyr, sCallIDLyr;
                m_CfgMgr.GetRLNs(out sPredLayer, out sPredIDLayer, out sManzLayer, out sManzIDLayer, out sCallLyr, out sCallIDLyr);

                // List.IndexOf uses exact, case-sensitive string equality and returns -1 when the
                // name is absent, in which case that combo stays on "Ninguna".
                int Idx = m_LayerNames.IndexOf(sPredLayer);
                if (Idx != -1 && CanAddPred(Idx) == "OK")
                {
                    // Setting SelectedIndex raises the combo's handler, which repeats the
                    // duplicate and content checks and records the layer in m_ReqLayerIdxs.
                    // Checking CanAddPred first avoids that handler's error box for a configured
                    // layer that does not fit. For example, layer 4 becomes combo item 5.
                    LayersReq_PredCB.SelectedIndex = Idx + 1;
                }

                Idx = m_LayerNames.IndexOf(sPredIDLayer);
                if (Idx != -1 && CanAddPredID(Idx) == "OK")
                {
                    LayersReq_PredIDCB.SelectedIndex = Idx + 1;
                }

                Idx = m_LayerNames.IndexOf(sManzLayer);
                if (Idx != -1 && CanAddManz(Idx) == "OK")
                {
                    LayersReq_ManzCB.SelectedIndex = Idx + 1;
                }

                Idx = m_LayerNames.IndexOf(sManzIDLayer);
                if (Idx != -1 && CanAddManzID(Idx) == "OK")
                {
                    LayersReq_ManzIDCB.SelectedIndex = Idx + 1;
                }

                Idx = m_LayerNames.IndexOf(sCallLyr);
                if (Idx != -1 && CanAddCall(Idx) == "OK")
                {
                    LayersReq_CallCB.SelectedIndex = Idx + 1;
                }

                Idx = m_LayerNames.IndexOf(sCallIDLyr);
                if (Idx != -1 && CanAddCallID(Idx) == "OK")
                {
                    LayersReq_CallIDCB.SelectedIndex = Idx + 1;
                }

                // Puts the splitter back at 200 after the lists are filled.
                MainSC.SplitterDistance = 200;
            }
        }

        /// <summary>
        /// Confirms before DoClose; without a drawing the menu item and button are disabled, so
        /// this runs only while one is open.
        /// </summary>
        private void File_CloseMI_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Cerrar: está seguro(a)?", "CONFIRMACION", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            DoClose();

            GC.Collect();
        }

        /// <summary>
        /// Modal preferences dialog. With no drawing open, the renderer and both lists passed here
        /// are null.
        /// </summary>
        private void File_PrefMI_Click(object sender, EventArgs e)
        {
            PrefDlg Dlg = new PrefDlg(m_CfgMgr, m_DXFRend, m_LayerNames, m_ReqLayerIdxs);
            Dlg.ShowDialog();
            Dlg.Dispose();
            Dlg = null;
        }

        /// <summary>
        /// Application.Exit raises FormClosing on open forms, so the confirmation in
        /// MainF_FormClosing still applies and can cancel the exit.
        /// </summary>
        private void File_ExitMI_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Every zoom, mode and view handler first requires a renderer that is open; the toolbar
        /// buttons call the same handlers.
        /// </summary>
        private void Zoom_AllMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            m_DXFRend.SetZoomAll();
        }

        private void Zoom_VisMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            m_DXFRend.SetZoomVis();
        }

        /// <summary>
        /// Zooms to the layer selected in the Capas list; it does nothing when GetSelLayerIdx finds
        /// no selection.
        /// </summary>
        private void Zoom_LayerMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            Int32 Idx = GetSelLayerIdx();
            if (Idx == -1)
            {
                return;
            }

            m_DXFRend.SetZoomLayer(Idx);
        }

        /// <summary>
        /// The renderer moves back one step in its zoom history and reports whether each direction
        /// is still possible; menu and toolbar are both updated from that.
        /// </summary>
        private void Zoom_PrevMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            bool PrevEnabled, NextEnabled;
            m_DXFRend.SetZoom_Prev(out PrevEnabled, out NextEnabled);

            Zoom_PrevMI.Enabled = PrevEnabled;
            Zoom_PrevTB.Enabled = PrevEnabled;
            Zoom_NextMI.Enabled = NextEnabled;
            Zoom_NextTB.Enabled = NextEnabled;
        }

        /// <summary>
        /// Toggles the check mark first, then loads or clears curves to match it. LoadCurves works
        /// on the renderer's m_sCurvesFileName, which DXFRenderer_OnInfo sets for the last picked
        /// description.
        /// </summary>
        private void View_CurvesMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            View_CurvesMI.Checked = !View_CurvesMI.Checked;
            if (View_CurvesMI.Checked)
            {
                m_DXFRend.LoadCurves();
            }
            else
            {
                m_DXFRend.ClearCurves();
            }
            MainDP.Invalidate();
        }

        /// <summary>
        /// Mirror of Zoom_PrevMI_Click, stepping forward through the zoom history.
        /// </summary>
        private void Zoom_NextMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            bool PrevEnabled, NextEnabled;
            m_DXFRend.SetZoom_Next(out PrevEnabled, out NextEnabled);

            Zoom_PrevMI.Enabled = PrevEnabled;
            Zoom_PrevTB.Enabled = PrevEnabled;
            Zoom_NextMI.Enabled = NextEnabled;
            Zoom_NextTB.Enabled = NextEnabled;
        }

        /// <summary>
        /// The three mode items act as one exclusive group: each mode handler checks its own menu
        /// item and toolbar button and unchecks the other two.
        /// </summary>
        private void Mode_PanMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            m_DXFRend.SetMode_Pan();

            Mode_PanMI.Checked = true;
            Mode_ZoomRectMI.Checked = false;
            Mode_InfoMI.Checked = false;

            Mode_PanTB.Checked = true;
            Mode_ZoomRectTB.Checked = false;
            Mode_InfoTB.Checked = false;
        }

        /// <summary>
        /// Switches the renderer to rectangle zoom and updates the exclusive mode checks.
        /// </summary>
        private void Mode_ZoomRectMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }
            
            m_DXFRend.SetMode_Zoom();

            Mode_PanMI.Checked = false;
            Mode_ZoomRectMI.Checked = true;
            Mode_InfoMI.Checked = false;

            Mode_PanTB.Checked = false;
            Mode_ZoomRectTB.Checked = true;
            Mode_InfoTB.Checked = false;
        }

        /// <summary>
        /// Switches the renderer to info mode and updates the exclusive mode checks.
        /// </summary>
        private void Mode_InfoMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            m_DXFRend.SetMode_Info();

            Mode_PanMI.Checked = false;
            Mode_ZoomRectMI.Checked = false;
            Mode_InfoMI.Checked = true;

            Mode_PanTB.Checked = false;
            Mode_ZoomRectTB.Checked = false;
            Mode_InfoTB.Checked = true;
        }

        /// <summary>
        /// Shared by the Tools menu item and its toolbar button.
        /// </summary>
        private void Tools_CreateDescrPredMI_Click(object sender, EventArgs e)
        {
            DoCreateDescrPred();
        }

        /// <summary>
        /// While Export runs, the form is disabled with a wait cursor. The finally block restores
        /// both even if Export throws; the exception is not caught here.
        /// </summary>
        private void Tools_ExportMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (ExportSD.ShowDialog() == DialogResult.OK)
            {
                Enabled = false;
                Cursor = Cursors.WaitCursor;
                try
                {
                    m_DXFRend.Export(ExportSD.FileName);
                }
                finally
                {
                    Enabled = true;
                    Cursor = Cursors.Default;
                }
            }
        }

        private void Help_AboutMI_Click(object sender, EventArgs e)
        {
            MessageBox.Show("ePlanos, Versión 1.7, 29/09/2015 10:00\n(C) Copyright IxvoZa, S.A. de C.V., 2015", "Acerca de ePlanos", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Keeps the combos 6 pixels from each side and the zoom buttons 32 pixels from the right
        /// edge; at the designer width of 198 this gives combo width 186 and button left 166.
        /// </summary>
        private void LayersReqGB_Resize(object sender, EventArgs e)
        {
            LayersReq_PredCB.Width = LayersReqGB.Width - 12;
            LayersReq_PredB.Left = LayersReqGB.Width - 32;
            
            LayersReq_PredIDCB.Width = LayersReq_PredCB.Width;
            LayersReq_PredIDB.Left = LayersReq_PredB.Left;

            LayersReq_ManzCB.Width = LayersReqGB.Width - 12;
            LayersReq_ManzB.Left = LayersReqGB.Width - 32;
            
            LayersReq_ManzIDCB.Width = LayersReq_ManzCB.Width;
            LayersReq_ManzIDB.Left = LayersReq_ManzB.Left;

            LayersReq_CallCB.Width = LayersReqGB.Width - 12;
            LayersReq_CallB.Left = LayersReqGB.Width - 32;

            LayersReq_CallIDCB.Width = LayersReq_CallCB.Width;
            LayersReq_CallIDB.Left = LayersReq_CallB.Left;
        }

        /// <summary>
        /// Copies the Pred check box onto that layer's item in the Capas list. That raises
        /// LayersDXF_ListLV_ItemChecked, which updates m_LayerVis and repaints. SelectedIndex below
        /// 1 ("Ninguna" or no selection) has no layer to change.
        /// </summary>
        private void LayersReq_PredChB_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_PredCB.SelectedIndex < 1)
            {
                return;
            }
            LayersDXF_ListLV.Items[LayersReq_PredCB.SelectedIndex-1].Checked = LayersReq_PredChB.Checked;
        }

        /// <summary>
        /// Zooms to the layer assigned to Pred; combo index minus one is its layer index.
        /// </summary>
        private void LayersReq_PredB_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_PredCB.SelectedIndex < 1)
            {
                return;
            }
            m_DXFRend.SetZoomLayer(LayersReq_PredCB.SelectedIndex-1);
        }

        /// <summary>
        /// Validates and records the layer chosen as Pred. "Ninguna" clears the slot; a layer
        /// already used by another role, or one that fails CanAddPred, shows an error and falls
        /// back to "Ninguna". Otherwise the slot gets the layer index and the check box gets that
        /// layer's current visibility. While DoOpen resets the combo, the renderer is still null,
        /// so this returns at the first test.
        /// </summary>
        private void LayersReq_PredCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }
            
            // -1 happens while the item list is cleared or before anything is selected.
            int Idx = LayersReq_PredCB.SelectedIndex;
            if (Idx == -1)
            {
                return;
            }
            // Detached because the code below sets SelectedIndex and Checked itself. Without this,
            // the reset to 0 would re-enter this handler, and clearing the check box would uncheck
            // the layer in the Capas list. Every exit path reattaches both handlers.
            LayersReq_PredChB.CheckedChanged -= new EventHandler(this.LayersReq_PredChB_CheckedChanged);
            LayersReq_PredCB.SelectedIndexChanged -= new EventHandler(this.LayersReq_PredCB_SelectedIndexChanged);

            // Item 0 is "Ninguna": the role becomes unassigned and its check box and zoom button
            // are disabled.
            if (Idx == 0)
            {
                LayersReq_PredChB.Checked = false;
                LayersReq_PredChB.Enabled = false;
                LayersReq_PredB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.PRED_IDX] = -1;
                m_ReqLayerVis[PredDescr.PRED_IDX] = false;

                LayersReq_PredChB.CheckedChanged += new EventHandler(this.LayersReq_PredChB_CheckedChanged);
                LayersReq_PredCB.SelectedIndexChanged += new EventHandler(this.LayersReq_PredCB_SelectedIndexChanged);
                return;
            }

            // All six combos hold the same items, so an equal index means the same layer; for
            // example, Pred and Manz both at index 3 would both point at layer 2. Index 0 returned
            // earlier, so "Ninguna" never counts as a duplicate.
            if (Idx == LayersReq_PredIDCB.SelectedIndex ||
                Idx == LayersReq_ManzCB.SelectedIndex ||
                Idx == LayersReq_ManzIDCB.SelectedIndex ||
                Idx == LayersReq_CallCB.SelectedIndex ||
                    Idx == LayersReq_CallIDCB.SelectedIndex)
            {
                MessageBox.Show("Esta Capa ya se encuentra dentro de las Capas Requeridas.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

                LayersReq_PredCB.SelectedIndex = 0;
                LayersReq_PredChB.Checked = false;
                LayersReq_PredChB.Enabled = false;
                LayersReq_PredB.Enabled = false;
                
                m_ReqLayerIdxs[PredDescr.PRED_IDX] = -1;
                m_ReqLayerVis[PredDescr.PRED_IDX] = false;

                LayersReq_PredChB.CheckedChanged += new EventHandler(this.LayersReq_PredChB_CheckedChanged);
                LayersReq_PredCB.SelectedIndexChanged += new EventHandler(this.LayersReq_PredCB_SelectedIndexChanged);
                return;
            }

            // Pred layers must contain polygons and nothing else; any other text is an error
            // message.
            string sErr = CanAddPred(Idx - 1);
            if (sErr != "OK")
            {
                MessageBox.Show("No se puede agregar esta Capa como Capa de Predios:\n" + sErr, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

                LayersReq_PredCB.SelectedIndex = 0;
                LayersReq_PredChB.Checked = false;
                LayersReq_PredChB.Enabled = false;
                LayersReq_PredB.Enabled = false;
                
                m_ReqLayerIdxs[PredDescr.PRED_IDX] = -1;
                m_ReqLayerVis[PredDescr.PRED_IDX] = false;

                LayersReq_PredChB.CheckedChanged += new EventHandler(this.LayersReq_PredChB_CheckedChanged);
                LayersReq_PredCB.SelectedIndexChanged += new EventHandler(this.LayersReq_PredCB_SelectedIndexChanged);
                return;
            }

            // The slot stores the layer index, and the check box follows the layer's current check
            // in the Capas list rather than forcing it on.
            m_ReqLayerIdxs[PredDescr.PRED_IDX] = Idx-1;
            m_ReqLayerVis[PredDescr.PRED_IDX] = LayersDXF_ListLV.Items[Idx-1].Checked;

            LayersReq_PredChB.Checked = m_ReqLayerVis[PredDescr.PRED_IDX];
            LayersReq_PredChB.Enabled = true;
            LayersReq_PredB.Enabled = true;

            LayersReq_PredChB.CheckedChanged += new EventHandler(this.LayersReq_PredChB_CheckedChanged);
            LayersReq_PredCB.SelectedIndexChanged += new EventHandler(this.LayersReq_PredCB_SelectedIndexChanged);
        }

        /// <summary>
        /// Same as LayersReq_PredChB_CheckedChanged, for the layer assigned to PredID.
        /// </summary>
        private void LayersReq_PredIDChB_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_PredIDCB.SelectedIndex < 1)
            {
                return;
            }
            LayersDXF_ListLV.Items[LayersReq_PredIDCB.SelectedIndex - 1].Checked = LayersReq_PredIDChB.Checked;
        }

        /// <summary>
        /// Zooms to the layer assigned to PredID.
        /// </summary>
        private void LayersReq_PredIDB_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_PredIDCB.SelectedIndex < 1)
            {
                return;
            }
            m_DXFRend.SetZoomLayer(LayersReq_PredIDCB.SelectedIndex - 1);
        }

        /// <summary>
        /// Same flow as LayersReq_PredCB_SelectedIndexChanged, writing the PREDID_IDX slot;
        /// CanAddPredID accepts only layers made entirely of text entities.
        /// </summary>
        private void LayersReq_PredIDCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            int Idx = LayersReq_PredIDCB.SelectedIndex;
            if (Idx == -1)
            {
                return;
            }
            LayersReq_PredIDChB.CheckedChanged -= new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
            LayersReq_PredIDCB.SelectedIndexChanged -= new EventHandler(this.LayersReq_PredIDCB_SelectedIndexChanged);

            if (Idx == 0)
            {
                LayersReq_PredIDChB.Checked = false;
                LayersReq_PredIDChB.Enabled = false;
                LayersReq_PredIDB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.PREDID_IDX] = -1;
                m_ReqLayerVis[PredDescr.PREDID_IDX] = false;

                LayersReq_PredIDChB.CheckedChanged += new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
                LayersReq_PredIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_PredIDCB_SelectedIndexChanged);
                return;
            }

            if (Idx == LayersReq_PredCB.SelectedIndex ||
                Idx == LayersReq_ManzCB.SelectedIndex ||
                Idx == LayersReq_ManzIDCB.SelectedIndex ||
                Idx == LayersReq_CallCB.SelectedIndex ||
                Idx == LayersReq_CallIDCB.SelectedIndex)
            {
                MessageBox.Show("Esta Capa ya se encuentra dentro de las Capas Requeridas.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

                LayersReq_PredIDCB.SelectedIndex = 0;
                LayersReq_PredIDChB.Checked = false;
                LayersReq_PredIDChB.Enabled = false;
                LayersReq_PredIDB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.PREDID_IDX] = -1;
                m_ReqLayerVis[PredDescr.PREDID_IDX] = false;

                LayersReq_PredIDChB.CheckedChanged += new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
                LayersReq_PredIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_PredIDCB_SelectedIndexChanged);
                return;
            }

            string sErr = CanAddPredID(Idx - 1);
            if (sErr != "OK")
            {
                MessageBox.Show("No se puede agregar esta Capa como Capa de IDs de Predios:\n" + sErr, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

                LayersReq_PredIDCB.SelectedIndex = 0;
                LayersReq_PredIDChB.Checked = false;
                LayersReq_PredIDChB.Enabled = false;
                LayersReq_PredIDB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.PREDID_IDX] = -1;
                m_ReqLayerVis[PredDescr.PREDID_IDX] = false;

                LayersReq_PredIDChB.CheckedChanged += new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
                LayersReq_PredIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_PredIDCB_SelectedIndexChanged);
                return;
            }

            m_ReqLayerIdxs[PredDescr.PREDID_IDX] = Idx-1;
            m_ReqLayerVis[PredDescr.PREDID_IDX] = LayersDXF_ListLV.Items[Idx-1].Checked;

            LayersReq_PredIDChB.Checked = m_ReqLayerVis[PredDescr.PREDID_IDX];
            LayersReq_PredIDChB.Enabled = true;
            LayersReq_PredIDB.Enabled = true;

            LayersReq_PredIDChB.CheckedChanged += new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
            LayersReq_PredIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_PredIDCB_SelectedIndexChanged);
        }

        /// <summary>
        /// Same as the Pred check box handler, for the layer assigned to Manz.
        /// </summary>
        private void LayersReq_ManzChB_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_ManzCB.SelectedIndex < 1)
            {
                return;
            }
            LayersDXF_ListLV.Items[LayersReq_ManzCB.SelectedIndex-1].Checked = LayersReq_ManzChB.Checked;
        }

        /// <summary>
        /// Zooms to the layer assigned to Manz.
        /// </summary>
        private void LayersReq_ManzB_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_ManzCB.SelectedIndex < 1)
            {
                return;
            }
            m_DXFRend.SetZoomLayer(LayersReq_ManzCB.SelectedIndex-1);
        }

        /// <summary>
        /// Same flow as the Pred combo handler, writing the MANZ_IDX slot; CanAddManz accepts only
        /// layers made entirely of polygons.
        /// </summary>
        private void LayersReq_ManzCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            int Idx = LayersReq_ManzCB.SelectedIndex;
            if (Idx == -1)
            {
                return;
            }
            LayersReq_ManzChB.CheckedChanged -= new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
            LayersReq_ManzCB.SelectedIndexChanged -= new EventHandler(this.LayersReq_ManzCB_SelectedIndexChanged);

            if (Idx == 0)
            {
                LayersReq_ManzChB.Checked = false;
                LayersReq_ManzChB.Enabled = false;
                LayersReq_ManzB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.MANZ_IDX] = -1;
                m_ReqLayerVis[PredDescr.MANZ_IDX] = false;

                LayersReq_ManzChB.CheckedChanged += new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
                LayersReq_ManzCB.SelectedIndexChanged += new EventHandler(this.LayersReq_ManzCB_SelectedIndexChanged);
                return;
            }

            if (Idx == LayersReq_PredCB.SelectedIndex ||
                Idx == LayersReq_PredIDCB.SelectedIndex ||
                Idx == LayersReq_ManzIDCB.SelectedIndex ||
                Idx == LayersReq_CallCB.SelectedIndex ||
                    Idx == LayersReq_CallIDCB.SelectedIndex)
            {
                MessageBox.Show("Esta Capa ya se encuentra dentro de las Capas Requeridas.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

                LayersReq_ManzCB.SelectedIndex = 0;
                LayersReq_ManzChB.Checked = false;
                LayersReq_ManzChB.Enabled = false;
                LayersReq_ManzB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.MANZ_IDX] = -1;
                m_ReqLayerVis[PredDescr.MANZ_IDX] = false;

                LayersReq_ManzChB.CheckedChanged += new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
                LayersReq_ManzCB.SelectedIndexChanged += new EventHandler(this.LayersReq_ManzCB_SelectedIndexChanged);
                return;
            }

            string sErr = CanAddManz(Idx - 1);
            if (sErr != "OK")
            {
                MessageBox.Show("No se puede agregar esta Capa como Capa de Manzanas:\n" + sErr, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                
                LayersReq_ManzCB.SelectedIndex = 0;
                LayersReq_ManzChB.Checked = false;
                LayersReq_ManzChB.Enabled = false;
                LayersReq_ManzB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.MANZ_IDX] = -1;
                m_ReqLayerVis[PredDescr.MANZ_IDX] = false;

                LayersReq_ManzChB.CheckedChanged += new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
                LayersReq_ManzCB.SelectedIndexChanged += new EventHandler(this.LayersReq_ManzCB_SelectedIndexChanged);
                return;
            }

            m_ReqLayerIdxs[PredDescr.MANZ_IDX] = Idx-1;
            m_ReqLayerVis[PredDescr.MANZ_IDX] = LayersDXF_ListLV.Items[Idx-1].Checked;

            LayersReq_ManzChB.Checked = m_ReqLayerVis[PredDescr.MANZ_IDX];
            LayersReq_ManzChB.Enabled = true;
            LayersReq_ManzB.Enabled = true;

            LayersReq_ManzChB.CheckedChanged += new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
            LayersReq_ManzCB.SelectedIndexChanged += new EventHandler(this.LayersReq_ManzCB_SelectedIndexChanged);
        }

        /// <summary>
        /// Same as the Pred check box handler, for the layer assigned to ManzID.
        /// </summary>
        private void LayersReq_ManzIDChB_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_ManzIDCB.SelectedIndex < 1)
            {
                return;
            }
            LayersDXF_ListLV.Items[LayersReq_ManzIDCB.SelectedIndex - 1].Checked = LayersReq_ManzIDChB.Checked;
        }

        /// <summary>
        /// Zooms to the layer assigned to ManzID.
        /// </summary>
        private void LayersReq_ManzIDB_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_ManzIDCB.SelectedIndex < 1)
            {
                return;
            }
            m_DXFRend.SetZoomLayer(LayersReq_ManzIDCB.SelectedIndex-1);
        }

        /// <summary>
        /// Same flow as the Pred combo handler, writing the MANZID_IDX slot; CanAddManzID accepts
        /// only layers made entirely of text entities.
        /// </summary>
        private void LayersReq_ManzIDCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            int Idx = LayersReq_ManzIDCB.SelectedIndex;
            if (Idx == -1)
            {
                return;
            }
            LayersReq_ManzIDChB.CheckedChanged -= new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
            LayersReq_ManzIDCB.SelectedIndexChanged -= new EventHandler(this.LayersReq_ManzIDCB_SelectedIndexChanged);

            if (Idx == 0)
            {
                LayersReq_ManzIDChB.Checked = false;
                LayersReq_ManzIDChB.Enabled = false;
                LayersReq_ManzIDB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.MANZID_IDX] = -1;
                m_ReqLayerVis[PredDescr.MANZID_IDX] = false;

                LayersReq_ManzIDChB.CheckedChanged += new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
                LayersReq_ManzIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_ManzIDCB_SelectedIndexChanged);
                return;
            }

            if (Idx == LayersReq_PredCB.SelectedIndex ||
                Idx == LayersReq_PredIDCB.SelectedIndex ||
                Idx == LayersReq_ManzCB.SelectedIndex ||
                Idx == LayersReq_CallCB.SelectedIndex ||
                Idx == LayersReq_CallIDCB.SelectedIndex)
            {
                MessageBox.Show("Esta Capa ya se encuentra dentro de las Capas Requeridas.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

                LayersReq_ManzIDCB.SelectedIndex = 0;
                LayersReq_ManzIDChB.Checked = false;
                LayersReq_ManzIDChB.Enabled = false;
                LayersReq_ManzIDB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.MANZID_IDX] = -1;
                m_ReqLayerVis[PredDescr.MANZID_IDX] = false;

                LayersReq_ManzIDChB.CheckedChanged += new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
                LayersReq_ManzIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_ManzIDCB_SelectedIndexChanged);
                return;
            }

            string sErr = CanAddManzID(Idx - 1);
            if (sErr != "OK")
            {
                MessageBox.Show("No se puede agregar esta Capa como Capa de IDs de Manzanas:\n" + sErr, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

                LayersReq_ManzIDCB.SelectedIndex = 0;
                LayersReq_ManzIDChB.Checked = false;
                LayersReq_ManzIDChB.Enabled = false;
                LayersReq_ManzIDB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.MANZID_IDX] = -1;
                m_ReqLayerVis[PredDescr.MANZID_IDX] = false;

                LayersReq_ManzIDChB.CheckedChanged += new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
                LayersReq_ManzIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_ManzIDCB_SelectedIndexChanged);
                return;
            }

            m_ReqLayerIdxs[PredDescr.MANZID_IDX] = Idx - 1;
            m_ReqLayerVis[PredDescr.MANZID_IDX] = LayersDXF_ListLV.Items[Idx-1].Checked;

            LayersReq_ManzIDChB.Checked = m_ReqLayerVis[PredDescr.MANZID_IDX];
            LayersReq_ManzIDChB.Enabled = true;
            LayersReq_ManzIDB.Enabled = true;

            LayersReq_ManzIDChB.CheckedChanged += new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
            LayersReq_ManzIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_ManzIDCB_SelectedIndexChanged);
        }

        /// <summary>
        /// Same as the Pred check box handler, for the layer assigned to Call.
        /// </summary>
        private void LayersReq_CallChB_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_CallCB.SelectedIndex < 1)
            {
                return;
            }
            LayersDXF_ListLV.Items[LayersReq_CallCB.SelectedIndex-1].Checked = LayersReq_CallChB.Checked;
        }

        /// <summary>
        /// Zooms to the layer assigned to Call.
        /// </summary>
        private void LayersReq_CallB_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_CallCB.SelectedIndex < 1)
            {
                return;
            }
            m_DXFRend.SetZoomLayer(LayersReq_CallCB.SelectedIndex-1);
        }

        /// <summary>
        /// Same flow as the Pred combo handler, writing the CALL_IDX slot; CanAddCall accepts only
        /// layers made of lines and polylines.
        /// </summary>
        private void LayersReq_CallCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            int Idx = LayersReq_CallCB.SelectedIndex;
            if (Idx == -1)
            {
                return;
            }
            LayersReq_CallChB.CheckedChanged -= new EventHandler(this.LayersReq_CallChB_CheckedChanged);
            LayersReq_CallCB.SelectedIndexChanged -= new EventHandler(this.LayersReq_CallCB_SelectedIndexChanged);

            if (Idx == 0)
            {
                LayersReq_CallChB.Checked = false;
                LayersReq_CallChB.Enabled = false;
                LayersReq_CallB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.CALL_IDX] = -1;
                m_ReqLayerVis[PredDescr.CALL_IDX] = false;

                LayersReq_CallChB.CheckedChanged += new EventHandler(this.LayersReq_CallChB_CheckedChanged);
                LayersReq_CallCB.SelectedIndexChanged += new EventHandler(this.LayersReq_CallCB_SelectedIndexChanged);
                return;
            }

            if (Idx == LayersReq_PredCB.SelectedIndex ||
                Idx == LayersReq_PredIDCB.SelectedIndex ||
                Idx == LayersReq_ManzCB.SelectedIndex ||
                Idx == LayersReq_ManzIDCB.SelectedIndex ||
                Idx == LayersReq_CallIDCB.SelectedIndex)
            {
                MessageBox.Show("Esta Capa ya se encuentra dentro de las Capas Requeridas.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

                LayersReq_CallCB.SelectedIndex = 0;
                LayersReq_CallChB.Checked = false;
                LayersReq_CallChB.Enabled = false;
                LayersReq_CallB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.CALL_IDX] = -1;
                m_ReqLayerVis[PredDescr.CALL_IDX] = false;

                LayersReq_CallChB.CheckedChanged += new EventHandler(this.LayersReq_CallChB_CheckedChanged);
                LayersReq_CallCB.SelectedIndexChanged += new EventHandler(this.LayersReq_CallCB_SelectedIndexChanged);
                return;
            }

            string sErr = CanAddCall(Idx - 1);
            if (sErr != "OK")
            {
                MessageBox.Show("No se puede agregar esta Capa como Capa de Calles:\n" + sErr, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

                LayersReq_CallCB.SelectedIndex = 0;
                LayersReq_CallChB.Checked = false;
                LayersReq_CallChB.Enabled = false;
                LayersReq_CallB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.CALL_IDX] = -1;
                m_ReqLayerVis[PredDescr.CALL_IDX] = false;

                LayersReq_CallChB.CheckedChanged += new EventHandler(this.LayersReq_CallChB_CheckedChanged);
                LayersReq_CallCB.SelectedIndexChanged += new EventHandler(this.LayersReq_CallCB_SelectedIndexChanged);
                return;
            }

            m_ReqLayerIdxs[PredDescr.CALL_IDX] = Idx-1;
            m_ReqLayerVis[PredDescr.CALL_IDX] = LayersDXF_ListLV.Items[Idx-1].Checked;

            LayersReq_CallChB.Checked = m_ReqLayerVis[PredDescr.CALL_IDX];
            LayersReq_CallChB.Enabled = true;
            LayersReq_CallB.Enabled = true;

            LayersReq_CallChB.CheckedChanged += new EventHandler(this.LayersReq_CallChB_CheckedChanged);
            LayersReq_CallCB.SelectedIndexChanged += new EventHandler(this.LayersReq_CallCB_SelectedIndexChanged);
        }

        /// <summary>
        /// Same as the Pred check box handler, for the layer assigned to CallID.
        /// </summary>
        private void LayersReq_CallIDChB_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_CallIDCB.SelectedIndex < 1)
            {
                return;
            }
            LayersDXF_ListLV.Items[LayersReq_CallIDCB.SelectedIndex - 1].Checked = LayersReq_CallIDChB.Checked;
        }

        /// <summary>
        /// Zooms to the layer assigned to CallID.
        /// </summary>
        private void LayersReq_CallIDB_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_CallIDCB.SelectedIndex < 1)
            {
                return;
            }
            m_DXFRend.SetZoomLayer(LayersReq_CallIDCB.SelectedIndex-1);
        }

        /// <summary>
        /// Same flow as the Pred combo handler, writing the CALLID_IDX slot; CanAddCallID accepts
        /// only layers made entirely of text entities.
        /// </summary>
        private void LayersReq_CallIDCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            int Idx = LayersReq_CallIDCB.SelectedIndex;
            if (Idx == -1)
            {
                return;
            }
            LayersReq_CallIDChB.CheckedChanged -= new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
            LayersReq_CallIDCB.SelectedIndexChanged -= new EventHandler(this.LayersReq_CallIDCB_SelectedIndexChanged);

            if (Idx == 0)
            {
                LayersReq_CallIDChB.Checked = false;
                LayersReq_CallIDChB.Enabled = false;
                LayersReq_CallIDB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.CALLID_IDX] = -1;
                m_ReqLayerVis[PredDescr.CALLID_IDX] = false;

                LayersReq_CallIDChB.CheckedChanged += new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
                LayersReq_CallIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_CallIDCB_SelectedIndexChanged);
                return;
            }

            if (Idx == LayersReq_PredCB.SelectedIndex ||
                Idx == LayersReq_PredIDCB.SelectedIndex ||
                Idx == LayersReq_ManzCB.SelectedIndex ||
                Idx == LayersReq_ManzIDCB.SelectedIndex ||
                Idx == LayersReq_CallCB.SelectedIndex)
            {
                MessageBox.Show("Esta Capa ya se encuentra dentro de las Capas Requeridas.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

                LayersReq_CallIDCB.SelectedIndex = 0;
                LayersReq_CallIDChB.Checked = false;
                LayersReq_CallIDChB.Enabled = false;
                LayersReq_CallIDB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.CALLID_IDX] = -1;
                m_ReqLayerVis[PredDescr.CALLID_IDX] = false;

                LayersReq_CallIDChB.CheckedChanged += new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
                LayersReq_CallIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_CallIDCB_SelectedIndexChanged);
                return;
            }

            string sErr = CanAddCallID(Idx - 1);
            if (sErr != "OK")
            {
                MessageBox.Show("No se puede agregar esta Capa como Capa de IDs de Calles:\n" + sErr, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

                LayersReq_CallIDCB.SelectedIndex = 0;
                LayersReq_CallIDChB.Checked = false;
                LayersReq_CallIDChB.Enabled = false;
                LayersReq_CallIDB.Enabled = false;

                m_ReqLayerIdxs[PredDescr.CALLID_IDX] = -1;
                m_ReqLayerVis[PredDescr.CALLID_IDX] = false;

                LayersReq_CallIDChB.CheckedChanged += new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
                LayersReq_CallIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_CallIDCB_SelectedIndexChanged);
                return;
            }

            m_ReqLayerIdxs[PredDescr.CALLID_IDX] = Idx-1;
            m_ReqLayerVis[PredDescr.CALLID_IDX] = LayersDXF_ListLV.Items[Idx-1].Checked;

            LayersReq_CallIDChB.Checked = m_ReqLayerVis[PredDescr.CALLID_IDX];
            LayersReq_CallIDChB.Enabled = true;
            LayersReq_CallIDB.Enabled = true;

            LayersReq_CallIDChB.CheckedChanged += new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
            LayersReq_CallIDCB.SelectedIndexChanged += new EventHandler(this.LayersReq_CallIDCB_SelectedIndexChanged);
        }
        
        /// <summary>
        /// On any check change, this copies every item's check into m_LayerVis rather than only the
        /// changed one, and syncs the six required-layer check boxes, then repaints. The length
        /// test skips the update while the list and m_LayerVis are out of step.
        /// </summary>
        private void LayersDXF_ListLV_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (m_LayerVis == null)
            {
                return;
            }

            int Count = LayersDXF_ListLV.Items.Count;
            if (Count != m_LayerVis.Count)
            {
                return;
            }

            for (int i = 0; i < Count; ++i)
            {
                if (LayersReq_PredCB.SelectedIndex == i+1)
                {
                    // The check box handlers write back into this list, so they are detached while
                    // a box is brought in line with its layer's item.
                    LayersReq_PredChB.CheckedChanged -= new EventHandler(this.LayersReq_PredChB_CheckedChanged);
                    LayersReq_PredChB.Checked = LayersDXF_ListLV.Items[i].Checked;
                    LayersReq_PredChB.CheckedChanged += new EventHandler(this.LayersReq_PredChB_CheckedChanged);
                }
                if (LayersReq_PredIDCB.SelectedIndex == i+1)
                {
                    LayersReq_PredIDChB.CheckedChanged -= new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
                    LayersReq_PredIDChB.Checked = LayersDXF_ListLV.Items[i].Checked;
                    LayersReq_PredIDChB.CheckedChanged += new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
                }

                if (LayersReq_ManzCB.SelectedIndex == i+1)
                {
                    LayersReq_ManzChB.CheckedChanged -= new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
                    LayersReq_ManzChB.Checked = LayersDXF_ListLV.Items[i].Checked;
                    LayersReq_ManzChB.CheckedChanged += new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
                }
                if (LayersReq_ManzIDCB.SelectedIndex == i+1)
                {
                    LayersReq_ManzIDChB.CheckedChanged -= new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
                    LayersReq_ManzIDChB.Checked = LayersDXF_ListLV.Items[i].Checked;
                    LayersReq_ManzIDChB.CheckedChanged += new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
                }

                if (LayersReq_CallCB.SelectedIndex == i+1)
                {
                    LayersReq_CallChB.CheckedChanged -= new EventHandler(this.LayersReq_CallChB_CheckedChanged);
                    LayersReq_CallChB.Checked = LayersDXF_ListLV.Items[i].Checked;
                    LayersReq_CallChB.CheckedChanged += new EventHandler(this.LayersReq_CallChB_CheckedChanged);
                }
                if (LayersReq_CallIDCB.SelectedIndex == i+1)
                {
                    LayersReq_CallIDChB.CheckedChanged -= new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
                    LayersReq_CallIDChB.Checked = LayersDXF_ListLV.Items[i].Checked;
                    LayersReq_CallIDChB.CheckedChanged += new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
                }

                // Entry i follows item i, because both were built in the same layer order in
                // DoOpen.
                m_LayerVis[i] = LayersDXF_ListLV.Items[i].Checked;
            }

            MainDP.Invalidate();
        }

        /// <summary>
        /// A click on empty space can clear the selection. Reselecting the focused item keeps one
        /// layer selected, which GetSelLayerIdx and the per-layer entity tab depend on.
        /// </summary>
        private void LayersDXF_ListLV_MouseUp(object sender, MouseEventArgs e)
        {
            if (LayersDXF_ListLV.FocusedItem != null && LayersDXF_ListLV.SelectedItems.Count == 0)
            {
                LayersDXF_ListLV.FocusedItem.Selected = true;
            }
        }

        /// <summary>
        /// Refreshes the per-layer entity tab for the newly selected layer, using the renderer's
        /// counts for that layer and its row of m_LayerEntityLayerVis. GetSelLayerIdx returns -1
        /// when no renderer exists, so the renderer access below only runs with a drawing open.
        /// </summary>
        private void LayersDXF_ListLV_SelectedIndexChanged(object sender, EventArgs e)
        {
            int Idx = GetSelLayerIdx();
            if (Idx == -1)
            {
                return;
            }

            // Writing the checks would otherwise raise ItemChecked, which copies them back into
            // whatever layer is selected at that moment.
            LayersDXF_EntitiesSelLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_EntitiesSelLV_ItemChecked);

            for (int i = 0; i < DXFRenderer.ENTITIES_COUNT; ++i)
            {
                LayersDXF_EntitiesSelLV.Items[i].SubItems[1].Text = m_DXFRend.m_EntitiesByLayerCount[Idx][i].ToString();
                LayersDXF_EntitiesSelLV.Items[i].Checked = m_LayerEntityLayerVis[Idx][i];
            }
            
            LayersDXF_EntitiesSelLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_EntitiesSelLV_ItemChecked);
        }

        /// <summary>
        /// Copies every entity-type check into the drawing-wide m_LayerEntityVis and repaints; the
        /// length test skips the update while the two are out of step.
        /// </summary>
        private void LayersDXF_EntitiesLV_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (m_LayerEntityVis == null)
            {
                return;
            }

            int Count = LayersDXF_EntitiesLV.Items.Count;
            if (Count != m_LayerEntityVis.Count)
            {
                return;
            }

            for (int i = 0; i < Count; ++i)
            {
                m_LayerEntityVis[i] = LayersDXF_EntitiesLV.Items[i].Checked;
            }

            MainDP.Invalidate();
        }

        /// <summary>
        /// Keeps one entity row selected after a click on empty space, as the layer list does.
        /// </summary>
        private void LayersDXF_EntitiesLV_MouseUp(object sender, MouseEventArgs e)
        {
            if (LayersDXF_EntitiesLV.FocusedItem != null && LayersDXF_EntitiesLV.SelectedItems.Count == 0)
            {
                LayersDXF_EntitiesLV.FocusedItem.Selected = true;
            }
        }
        
        /// <summary>
        /// Stores all of the tab's checks into the selected layer's row only; the other layers keep
        /// their own settings.
        /// </summary>
        private void LayersDXF_EntitiesSelLV_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            int Idx = GetSelLayerIdx();
            if (Idx == -1)
            {
                return;
            }

            for (int i = 0; i < DXFRenderer.ENTITIES_COUNT; ++i)
            {
                m_LayerEntityLayerVis[Idx][i] = LayersDXF_EntitiesSelLV.Items[i].Checked;
            }

            MainDP.Invalidate();
        }

        /// <summary>
        /// Keeps one row selected in the per-layer entity list after a click on empty space.
        /// </summary>
        private void LayersDXF_EntitiesSelLV_MouseUp(object sender, MouseEventArgs e)
        {
            if (LayersDXF_EntitiesSelLV.FocusedItem != null && LayersDXF_EntitiesSelLV.SelectedItems.Count == 0)
            {
                LayersDXF_EntitiesSelLV.FocusedItem.Selected = true;
            }
        }
        
        /// <summary>
        /// Checks every layer. ItemChecked is detached so it does not rerun its full sync once per
        /// item; the loop does the same work itself, setting m_LayerVis and the required-layer
        /// boxes directly, and repaints once.
        /// </summary>
        private void LayersDXF_Layers_CheckAllMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (m_LayerVis == null)
            {
                return;
            }

            int Count = LayersDXF_ListLV.Items.Count;
            if (Count != m_LayerVis.Count)
            {
                return;
            }

            LayersDXF_ListLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_ListLV_ItemChecked);

            for (int i = 0; i < Count; ++i)
            {
                if (LayersReq_PredCB.SelectedIndex == i+1)
                {
                    LayersReq_PredChB.CheckedChanged -= new EventHandler(this.LayersReq_PredChB_CheckedChanged);
                    LayersReq_PredChB.Checked = true;
                    LayersReq_PredChB.CheckedChanged += new EventHandler(this.LayersReq_PredChB_CheckedChanged);
                }
                if (LayersReq_PredIDCB.SelectedIndex == i+1)
                {
                    LayersReq_PredIDChB.CheckedChanged -= new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
                    LayersReq_PredIDChB.Checked = true;
                    LayersReq_PredIDChB.CheckedChanged += new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
                }

                if (LayersReq_ManzCB.SelectedIndex == i+1)
                {
                    LayersReq_ManzChB.CheckedChanged -= new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
                    LayersReq_ManzChB.Checked = true;
                    LayersReq_ManzChB.CheckedChanged += new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
                }
                if (LayersReq_ManzIDCB.SelectedIndex == i+1)
                {
                    LayersReq_ManzIDChB.CheckedChanged -= new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
                    LayersReq_ManzIDChB.Checked = true;
                    LayersReq_ManzIDChB.CheckedChanged += new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
                }

                if (LayersReq_CallCB.SelectedIndex == i+1)
                {
                    LayersReq_CallChB.CheckedChanged -= new EventHandler(this.LayersReq_CallChB_CheckedChanged);
                    LayersReq_CallChB.Checked = true;
                    LayersReq_CallChB.CheckedChanged += new EventHandler(this.LayersReq_CallChB_CheckedChanged);
                }
                if (LayersReq_CallIDCB.SelectedIndex == i+1)
                {
                    LayersReq_CallIDChB.CheckedChanged -= new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
                    LayersReq_CallIDChB.Checked = true;
                    LayersReq_CallIDChB.CheckedChanged += new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
                }

                m_LayerVis[i] = true;
                LayersDXF_ListLV.Items[i].Checked = true;
            }

            LayersDXF_ListLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_ListLV_ItemChecked);
            MainDP.Invalidate();
        }

        /// <summary>
        /// Unchecks every layer, in the same way as LayersDXF_Layers_CheckAllMI_Click.
        /// </summary>
        private void LayersDXF_Layers_UnCheckAllMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (m_LayerVis == null)
            {
                return;
            }

            int Count = LayersDXF_ListLV.Items.Count;
            if (Count != m_LayerVis.Count)
            {
                return;
            }

            LayersDXF_ListLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_ListLV_ItemChecked);

            for (int i = 0; i < Count; ++i)
            {
                if (LayersReq_PredCB.SelectedIndex == i+1)
                {
                    LayersReq_PredChB.CheckedChanged -= new EventHandler(this.LayersReq_PredChB_CheckedChanged);
                    LayersReq_PredChB.Checked = false;
                    LayersReq_PredChB.CheckedChanged += new EventHandler(this.LayersReq_PredChB_CheckedChanged);
                }
                if (LayersReq_PredIDCB.SelectedIndex == i+1)
                {
                    LayersReq_PredIDChB.CheckedChanged -= new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
                    LayersReq_PredIDChB.Checked = false;
                    LayersReq_PredIDChB.CheckedChanged += new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
                }

                if (LayersReq_ManzCB.SelectedIndex == i+1)
                {
                    LayersReq_ManzChB.CheckedChanged -= new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
                    LayersReq_ManzChB.Checked = false;
                    LayersReq_ManzChB.CheckedChanged += new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
                }
                if (LayersReq_ManzIDCB.SelectedIndex == i+1)
                {
                    LayersReq_ManzIDChB.CheckedChanged -= new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
                    LayersReq_ManzIDChB.Checked = false;
                    LayersReq_ManzIDChB.CheckedChanged += new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
                }

                if (LayersReq_CallCB.SelectedIndex == i+1)
                {
                    LayersReq_CallChB.CheckedChanged -= new EventHandler(this.LayersReq_CallChB_CheckedChanged);
                    LayersReq_CallChB.Checked = false;
                    LayersReq_CallChB.CheckedChanged += new EventHandler(this.LayersReq_CallChB_CheckedChanged);
                }
                if (LayersReq_CallIDCB.SelectedIndex == i+1)
                {
                    LayersReq_CallIDChB.CheckedChanged -= new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
                    LayersReq_CallIDChB.Checked = false;
                    LayersReq_CallIDChB.CheckedChanged += new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
                }

                m_LayerVis[i] = false;
                LayersDXF_ListLV.Items[i].Checked = false;
            }

            LayersDXF_ListLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_ListLV_ItemChecked);
            MainDP.Invalidate();
        }

        /// <summary>
        /// Makes only the assigned required layers visible. Each layer is first cleared, then
        /// turned back on if any combo points at it; for example, with Pred on combo index 3, only
        /// layer 2 of that group stays checked.
        /// </summary>
        private void LayersDXF_Layers_CheckReqMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (m_LayerVis == null)
            {
                return;
            }

            int Count = LayersDXF_ListLV.Items.Count;
            if (Count != m_LayerVis.Count)
            {
                return;
            }

            LayersDXF_ListLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_ListLV_ItemChecked);

            // Unchecks ALL CBs
            for (int i = 0; i < Count; ++i)
            {
                m_LayerVis[i] = false;
                LayersDXF_ListLV.Items[i].Checked = false;

                if (LayersReq_PredCB.SelectedIndex == i + 1)
                {
                    LayersReq_PredChB.CheckedChanged -= new EventHandler(this.LayersReq_PredChB_CheckedChanged);
                    LayersReq_PredChB.Checked = true;
                    m_LayerVis[i] = true;
                    LayersDXF_ListLV.Items[i].Checked = true;
                    LayersReq_PredChB.CheckedChanged += new EventHandler(this.LayersReq_PredChB_CheckedChanged);
                }
                if (LayersReq_PredIDCB.SelectedIndex == i + 1)
                {
                    LayersReq_PredIDChB.CheckedChanged -= new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
                    LayersReq_PredIDChB.Checked = true;
                    m_LayerVis[i] = true;
                    LayersDXF_ListLV.Items[i].Checked = true;
                    LayersReq_PredIDChB.CheckedChanged += new EventHandler(this.LayersReq_PredIDChB_CheckedChanged);
                }

                if (LayersReq_ManzCB.SelectedIndex == i + 1)
                {
                    LayersReq_ManzChB.CheckedChanged -= new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
                    LayersReq_ManzChB.Checked = true;
                    m_LayerVis[i] = true;
                    LayersDXF_ListLV.Items[i].Checked = true;
                    LayersReq_ManzChB.CheckedChanged += new EventHandler(this.LayersReq_ManzChB_CheckedChanged);
                }
                if (LayersReq_ManzIDCB.SelectedIndex == i + 1)
                {
                    LayersReq_ManzIDChB.CheckedChanged -= new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
                    LayersReq_ManzIDChB.Checked = true;
                    m_LayerVis[i] = true;
                    LayersDXF_ListLV.Items[i].Checked = true;
                    LayersReq_ManzIDChB.CheckedChanged += new EventHandler(this.LayersReq_ManzIDChB_CheckedChanged);
                }

                if (LayersReq_CallCB.SelectedIndex == i + 1)
                {
                    LayersReq_CallChB.CheckedChanged -= new EventHandler(this.LayersReq_CallChB_CheckedChanged);
                    LayersReq_CallChB.Checked = true;
                    m_LayerVis[i] = true;
                    LayersDXF_ListLV.Items[i].Checked = true;
                    LayersReq_CallChB.CheckedChanged += new EventHandler(this.LayersReq_CallChB_CheckedChanged);
                }
                if (LayersReq_CallIDCB.SelectedIndex == i + 1)
                {
                    LayersReq_CallIDChB.CheckedChanged -= new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
                    LayersReq_CallIDChB.Checked = true;
                    m_LayerVis[i] = true;
                    LayersDXF_ListLV.Items[i].Checked = true;
                    LayersReq_CallIDChB.CheckedChanged += new EventHandler(this.LayersReq_CallIDChB_CheckedChanged);
                }
            }

            LayersDXF_ListLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_ListLV_ItemChecked);
            MainDP.Invalidate();
        }

        /// <summary>
        /// Checks every row of the drawing-wide entity list; ItemChecked is detached so the flags
        /// and checks are set together and the panel repaints once.
        /// </summary>
        private void LayersDXF_Entities_CheckAllMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (m_LayerEntityVis == null)
            {
                return;
            }

            int Count = LayersDXF_EntitiesLV.Items.Count;
            if (Count != m_LayerEntityVis.Count)
            {
                return;
            }

            LayersDXF_EntitiesLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_EntitiesLV_ItemChecked);

            for (int i = 0; i < Count; ++i)
            {
                m_LayerEntityVis[i] = true;
                LayersDXF_EntitiesLV.Items[i].Checked = true;
            }

            LayersDXF_EntitiesLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_EntitiesLV_ItemChecked);
            MainDP.Invalidate();
        }

        /// <summary>
        /// Unchecks every row of the drawing-wide entity list in the same way.
        /// </summary>
        private void LayersDXF_Entities_UnCheckAllMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (m_LayerEntityVis == null)
            {
                return;
            }

            int Count = LayersDXF_EntitiesLV.Items.Count;
            if (Count != m_LayerEntityVis.Count)
            {
                return;
            }

            LayersDXF_EntitiesLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_EntitiesLV_ItemChecked);

            for (int i = 0; i < Count; ++i)
            {
                m_LayerEntityVis[i] = false;
                LayersDXF_EntitiesLV.Items[i].Checked = false;
            }

            LayersDXF_EntitiesLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_EntitiesLV_ItemChecked);
            MainDP.Invalidate();
        }

        /// <summary>
        /// Checks every entity type for the selected layer only; it does nothing when no layer is
        /// selected.
        /// </summary>
        private void LayersDXF_EntitiesSel_CheckAllMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (m_LayerEntityLayerVis == null)
            {
                return;
            }

            int Idx = GetSelLayerIdx();
            if (Idx == -1)
            {
                return;
            }

            LayersDXF_EntitiesSelLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_EntitiesSelLV_ItemChecked);

            for (int i = 0; i < DXFRenderer.ENTITIES_COUNT; ++i)
            {
                m_LayerEntityLayerVis[Idx][i] = true;
                LayersDXF_EntitiesSelLV.Items[i].Checked = true;
            }

            LayersDXF_EntitiesSelLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_EntitiesSelLV_ItemChecked);
            MainDP.Invalidate();
        }

        /// <summary>
        /// Unchecks every entity type for the selected layer only.
        /// </summary>
        private void LayersDXF_EntitiesSel_UnCheckAllMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (m_LayerEntityLayerVis == null)
            {
                return;
            }

            int Idx = GetSelLayerIdx();
            if (Idx == -1)
            {
                return;
            }

            LayersDXF_EntitiesSelLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_EntitiesSelLV_ItemChecked);

            for (int i = 0; i < DXFRenderer.ENTITIES_COUNT; ++i)
            {
                m_LayerEntityLayerVis[Idx][i] = false;
                LayersDXF_EntitiesSelLV.Items[i].Checked = false;
            }

            LayersDXF_EntitiesSelLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_EntitiesSelLV_ItemChecked);
            MainDP.Invalidate();
        }

        /// <summary>
        /// Sets every entity-type flag for every layer. The list shows only the selected layer, but
        /// since all rows now match, its checks agree with any layer selected later.
        /// </summary>
        private void LayersDXF_EntitiesSel_CheckAllAllMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (m_LayerEntityLayerVis == null)
            {
                return;
            }

            LayersDXF_EntitiesSelLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_EntitiesSelLV_ItemChecked);

            int nLayers = m_LayerEntityLayerVis.Count;
            int i, j;
            for (j = 0; j < DXFRenderer.ENTITIES_COUNT; ++j)
            {
                for (i = 0; i < nLayers; ++i)
                {
                    m_LayerEntityLayerVis[i][j] = true;
                }
                LayersDXF_EntitiesSelLV.Items[j].Checked = true;
            }

            LayersDXF_EntitiesSelLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_EntitiesSelLV_ItemChecked);
            MainDP.Invalidate();
        }

        /// <summary>
        /// Clears every entity-type flag for every layer, in the same way.
        /// </summary>
        private void LayersDXF_EntitiesSel_UnCheckAllAllMI_Click(object sender, EventArgs e)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (m_LayerEntityLayerVis == null)
            {
                return;
            }

            LayersDXF_EntitiesSelLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_EntitiesSelLV_ItemChecked);

            int nLayers = m_LayerEntityLayerVis.Count;
            int i, j;
            for (j = 0; j < DXFRenderer.ENTITIES_COUNT; ++j)
            {
                for (i = 0; i < nLayers; ++i)
                {
                    m_LayerEntityLayerVis[i][j] = false;
                }
                LayersDXF_EntitiesSelLV.Items[j].Checked = false;
            }

            LayersDXF_EntitiesSelLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_EntitiesSelLV_ItemChecked);
            MainDP.Invalidate();
        }

        /// <summary>
        /// Clamps the info panel to at least 25x150 and at most the drawing panel's size, then
        /// keeps the text box 23 pixels narrower and the buttons 21 pixels from the right. Width
        /// 409 gives a text width of 386 and button left 388. Setting Width or Height here raises
        /// Resize again, and that second pass finds the values in range.
        /// </summary>
        private void InfoP_Resize(object sender, EventArgs e)
        {
            if (InfoP.Width < 25)
            {
                InfoP.Width = 25;
            }
            if (InfoP.Height < 150)
            {
                InfoP.Height = 150;
            }
            if (InfoP.Width > MainDP.Width)
            {
                InfoP.Width = MainDP.Width;
            }
            if (InfoP.Height > MainDP.Height)
            {
                InfoP.Height = MainDP.Height;
            }

            InfoRTB.Width = InfoP.Width - 23;

            Info_CloseB.Left = InfoP.Width - 21;
            Info_MinB.Left = Info_CloseB.Left;
            Info_MaxB.Left = Info_CloseB.Left;
            Info_HorzB.Left = Info_CloseB.Left;
            Info_VertB.Left = Info_CloseB.Left;
        }

        /// <summary>
        /// Hides the panel and, with a drawing open, clears the renderer's selected entity and
        /// curves file, so the highlight and curves from the last pick disappear on repaint.
        /// </summary>
        private void Info_CloseB_Click(object sender, EventArgs e)
        {
            InfoP.Visible = false;
            if (m_DXFRend != null && m_DXFRend.IsOpen())
            {
                m_DXFRend.m_nSelLayerIdx = -1;
                m_DXFRend.m_nSelIdx = -1;
                m_DXFRend.m_sCurvesFileName = "";
                m_DXFRend.ClearCurves();
                MainDP.Invalidate();
            }
        }

        /// <summary>
        /// Smallest size allowed by InfoP_Resize.
        /// </summary>
        private void Info_MinB_Click(object sender, EventArgs e)
        {
            InfoP.Width = 25;
            InfoP.Height = 150;
        }

        /// <summary>
        /// Covers the whole drawing panel.
        /// </summary>
        private void Info_MaxB_Click(object sender, EventArgs e)
        {
            InfoP.Width = MainDP.Width;
            InfoP.Height = MainDP.Height;
        }

        /// <summary>
        /// Full width, one third of the height; for example, a 576x483 drawing panel gives 576x161.
        /// </summary>
        private void Info_HorzB_Click(object sender, EventArgs e)
        {
            InfoP.Width = MainDP.Width;
            InfoP.Height = MainDP.Height / 3;
        }

        /// <summary>
        /// One third of the width, full height.
        /// </summary>
        private void Info_VertB_Click(object sender, EventArgs e)
        {
            InfoP.Width = MainDP.Width / 3;
            InfoP.Height = MainDP.Height;
        }

        #region Support Functions

        /// <summary>
        /// Loads a DXF and rebuilds all per-drawing state: the layer and visibility lists, the six
        /// combos, the three list views and the renderer. It then enables the drawing commands and
        /// rejects the file if it lies outside the region polygon. Open is disabled while a drawing
        /// is loaded, so this always starts from the cleared state. It returns false after showing
        /// an error on a load failure or a bad extent.
        /// </summary>
        private bool DoOpen(string FileName)
        {
            // The form stays disabled with a wait cursor until loading succeeds; each failure path
            // restores both before its message box.
            Enabled = false;
            Cursor = Cursors.WaitCursor;
            try
            {
                // netDxf parses the file here; any exception is shown as an error and leaves the
                // earlier state untouched.
                m_DXF = DxfDocument.Load(FileName);
            }
            catch (System.Exception exc)
            {
                Enabled = true;
                Cursor = Cursors.Default;

                MessageBox.Show("Error al abrir DXF:\n" + exc.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (m_DXF == null)
            {
                Enabled = true;
                Cursor = Cursors.Default;

                MessageBox.Show("Error al abrir DXF.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // BeginUpdate defers repainting of each combo and list until its EndUpdate further
            // down.
            LayersReq_PredCB.BeginUpdate();
            LayersReq_PredCB.Items.Clear();
            LayersReq_PredIDCB.BeginUpdate();
            LayersReq_PredIDCB.Items.Clear();

            LayersReq_ManzCB.BeginUpdate();
            LayersReq_ManzCB.Items.Clear();
            LayersReq_ManzIDCB.BeginUpdate();
            LayersReq_ManzIDCB.Items.Clear();

            LayersReq_CallCB.BeginUpdate();
            LayersReq_CallCB.Items.Clear();
            LayersReq_CallIDCB.BeginUpdate();
            LayersReq_CallIDCB.Items.Clear();

            // Handlers are detached while items are added and checked, so none of them runs
            // against half-built lists; each is reattached once its list is complete.
            LayersDXF_ListLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_ListLV_ItemChecked);
            LayersDXF_ListLV.SelectedIndexChanged -= new EventHandler(LayersDXF_ListLV_SelectedIndexChanged);

            LayersDXF_EntitiesLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_EntitiesLV_ItemChecked);
            
            LayersDXF_EntitiesSelLV.ItemChecked -= new ItemCheckedEventHandler(LayersDXF_EntitiesSelLV_ItemChecked);

            LayersDXF_ListLV.BeginUpdate();
            LayersDXF_ListLV.Items.Clear();

            LayersDXF_EntitiesLV.BeginUpdate();
            LayersDXF_EntitiesLV.Items.Clear();

            LayersDXF_EntitiesSelLV.BeginUpdate();
            LayersDXF_EntitiesSelLV.Items.Clear();

            m_LayerNames = new List<string>();
            m_LayerIdxs = new List<int>();
            m_LayerVis = new List<bool>();
            m_LayerEntityVis = new List<bool>();
            m_LayerEntityLayerVis = new List<List<bool>>();

            int i;
            // All entity types start visible for the whole drawing.
            for (i = 0; i < DXFRenderer.ENTITIES_COUNT; ++i)
            {
                m_LayerEntityVis.Add(true);
            }

            i = 0;
            // Each layer starts visible with all its entity types on; position i in every list is
            // that layer.
            foreach (Layer L in m_DXF.Layers)
            {
                m_LayerNames.Add(L.Name);
                m_LayerIdxs.Add(i);
                m_LayerVis.Add(true);
                m_LayerEntityLayerVis.Add(new List<bool>());
                for (int j = 0; j < DXFRenderer.ENTITIES_COUNT; ++j)
                {
                    m_LayerEntityLayerVis[i].Add(true);
                }
                ++i;
            }

            m_ReqLayerIdxs = new List<int>();
            m_ReqLayerVis = new List<bool>();
            // Six slots, one per required role, all unassigned at first.
            for (i = 0; i < 6; ++i)
            {
                m_ReqLayerIdxs.Add(-1);
                m_ReqLayerVis.Add(false);
            }

            // "Ninguna" goes first in each combo, which is why combo index minus one is the layer
            // index everywhere else.
            LayersReq_PredCB.Items.Add("Ninguna");
            LayersReq_PredIDCB.Items.Add("Ninguna");

            LayersReq_ManzCB.Items.Add("Ninguna");
            LayersReq_ManzIDCB.Items.Add("Ninguna");

            LayersReq_CallCB.Items.Add("Ninguna");
            LayersReq_CallIDCB.Items.Add("Ninguna");

            int Count = m_DXF.Layers.Count;
            for (i = 0; i < Count; ++i)
            {
                LayersReq_PredCB.Items.Add(m_LayerNames[i]);
                LayersReq_PredIDCB.Items.Add(m_LayerNames[i]);

                LayersReq_ManzCB.Items.Add(m_LayerNames[i]);
                LayersReq_ManzIDCB.Items.Add(m_LayerNames[i]);

                LayersReq_CallCB.Items.Add(m_LayerNames[i]);
                LayersReq_CallIDCB.Items.Add(m_LayerNames[i]);

                LayersDXF_ListLV.Items.Add(m_LayerNames[i]);
                // Added items start checked to match the true entries in m_LayerVis; ItemChecked
                // is detached, so this raises no handler.
                LayersDXF_ListLV.Items[LayersDXF_ListLV.Items.Count - 1].Checked = true;
            }

            // Setting these raises the combo and check box handlers, but m_DXFRend is still null,
            // so they return at once and leave the slots at -1.
            LayersReq_PredCB.SelectedIndex = 0;
            LayersReq_PredIDCB.SelectedIndex = 0;
            LayersReq_PredChB.Checked = false;
            LayersReq_PredChB.Enabled = false;
            LayersReq_PredIDChB.Checked = false;
            LayersReq_PredIDChB.Enabled = false;

            LayersReq_ManzCB.SelectedIndex = 0;
            LayersReq_ManzIDCB.SelectedIndex = 0;
            LayersReq_ManzChB.Checked = false;
            LayersReq_ManzChB.Enabled = false;
            LayersReq_ManzIDChB.Checked = false;
            LayersReq_ManzIDChB.Enabled = false;

            LayersReq_CallCB.SelectedIndex = 0;
            LayersReq_CallIDCB.SelectedIndex = 0;
            LayersReq_CallChB.Checked = false;
            LayersReq_CallChB.Enabled = false;
            LayersReq_CallIDChB.Checked = false;
            LayersReq_CallIDChB.Enabled = false;
            
            if (LayersDXF_ListLV.Items.Count > 0)
            {
                LayersDXF_ListLV.Items[0].Selected = true;
            }

            LayersReq_PredCB.EndUpdate();
            LayersReq_PredIDCB.EndUpdate();

            LayersReq_ManzCB.EndUpdate();
            LayersReq_ManzIDCB.EndUpdate();

            LayersReq_CallCB.EndUpdate();
            LayersReq_CallIDCB.EndUpdate();

            LayersDXF_ListLV.EndUpdate();
            // A width of -1 sizes the single column to its widest item.
            LayersDXF_ListLV.Columns[0].Width = -1;

            // Switches from the logo view to the working view.
            LogoP.Visible = false;
            LogoPB.Visible = false;
            MainP.Visible = true;
            
            // Opening a second drawing over the first is blocked until DoClose runs.
            File_OpenMI.Enabled = false;
            File_OpenTB.Enabled = false;
            File_CloseMI.Enabled = true;
            File_CloseTB.Enabled = true;

            ViewMI.Enabled = true;
            ZoomMI.Enabled = true;
            ToolsMI.Enabled = true;

            Zoom_AllTB.Enabled = true;
            Zoom_VisTB.Enabled = true;
            Zoom_LayerTB.Enabled = true;

            Zoom_PrevMI.Enabled = false;
            Zoom_NextMI.Enabled = false;
            Zoom_PrevTB.Enabled = false;
            Zoom_NextTB.Enabled = false;

            ModeMI.Enabled = true;

            Mode_PanMI.Checked = true;
            Mode_ZoomRectMI.Checked = false;
            Mode_InfoMI.Checked = false;

            Mode_PanTB.Enabled = true;
            Mode_PanTB.Checked = true;
            Mode_ZoomRectTB.Enabled = true;
            Mode_ZoomRectTB.Checked = false;
            Mode_InfoTB.Enabled = true;
            Mode_InfoTB.Checked = false;

            Tools_CreateDescrPredTB.Enabled = true;

            // Created only after the layer and visibility lists exist, because Open receives them;
            // the three events are subscribed before Open and removed again in DoClose.
            m_DXFRend = new DXFRenderer();
            m_DXFRend.OnHistChanged += new DXFRenderer.OnHistChangedHandler(this.DXFRenderer_OnHistChanged);
            m_DXFRend.OnInfo += new DXFRenderer.OnInfoHandler(this.DXFRenderer_OnInfo);
            m_DXFRend.OnDPResize += new DXFRenderer.OnDPResizeHandler(this.DXFRenderer_OnDPResize);
            m_DXFRend.Open(m_CfgMgr, m_DXF, m_LayerNames, m_LayerIdxs, m_LayerVis, m_LayerEntityVis, m_LayerEntityLayerVis,
                MainDP, this, CoordsSL, ScaleSL, InfoP, MouseWheelTimer, m_pCursors);

            string[] aItems = new string[2];

            // Each entity tab is selected and messages are pumped before its list is filled and
            // its columns auto-sized, and the Capas tab is selected again at the end.
            LayersDXFTC.SelectedIndex = 1;
            Application.DoEvents();

            // These rows need the renderer's total counts per entity type, so they can only be
            // filled after Open.
            for (i = 0; i < DXFRenderer.ENTITIES_COUNT; ++i)
            {
                aItems[0] = DXFRenderer.ENTITIES[i];
                aItems[1] = m_DXFRend.m_EntitiesCount[i].ToString();

                LayersDXF_EntitiesLV.Items.Add(new ListViewItem(aItems));
                LayersDXF_EntitiesLV.Items[i].Checked = true;
            }
            LayersDXF_EntitiesLV.EndUpdate();
            // A width of -2 sizes a column to fit its contents and header.
            LayersDXF_EntitiesLV.Columns[0].Width = -2;
            LayersDXF_EntitiesLV.Columns[1].Width = -2;
            LayersDXF_EntitiesLV.Items[0].Selected = true;
            LayersDXF_EntitiesLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_EntitiesLV_ItemChecked);

            LayersDXFTC.SelectedIndex = 2;
            Application.DoEvents();

            for (i = 0; i < DXFRenderer.ENTITIES_COUNT; ++i)
            {
                aItems[0] = DXFRenderer.ENTITIES[i];
                // Counts start at zero; LayersDXF_ListLV_SelectedIndexChanged fills in the real
                // per-layer counts when a layer is selected.
                aItems[1] = "0";

                LayersDXF_EntitiesSelLV.Items.Add(new ListViewItem(aItems));
                LayersDXF_EntitiesSelLV.Items[i].Checked = true;
            }
            LayersDXF_EntitiesSelLV.EndUpdate();
            LayersDXF_EntitiesSelLV.Columns[0].Width = -2;
            LayersDXF_EntitiesSelLV.Columns[1].Width = -2;
            LayersDXF_EntitiesSelLV.Items[0].Selected = true;
            LayersDXF_EntitiesSelLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_EntitiesSelLV_ItemChecked);

            LayersDXFTC.SelectedIndex = 0;
            Application.DoEvents();

            aItems = null;

            LayersDXF_ListLV.ItemChecked += new ItemCheckedEventHandler(LayersDXF_ListLV_ItemChecked);
            LayersDXF_ListLV.SelectedIndexChanged += new EventHandler(LayersDXF_ListLV_SelectedIndexChanged);
            if (LayersDXF_ListLV.Items.Count > 0)
            {
                LayersDXF_ListLV.Items[0].Selected = true;
            }

            m_sDXFFileName = FileName;
            // Title shows the application name and the open file.
            Text = TITLE + " [" + m_sDXFFileName + "]";

            Enabled = true;
            Cursor = Cursors.Default;

            // The region test needs the renderer's extents, so it runs last. On failure, DoClose
            // undoes everything built above, and false makes File_OpenMI_Click skip preselecting
            // the layers.
            if (!ExtentsOK())
            {
                DoClose();

                MessageBox.Show("Error: Fuera de la región geográfica permitida.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts the drawing only if all four corners of the renderer's bounding box are inside
        /// the region polygon; a box from (0,0) to (4,2) tests (0,0), (4,0), (4,2) and (0,2).
        /// </summary>
        private bool ExtentsOK()
        {
            double MinX = m_DXFRend.GetMinX();
            double MinY = m_DXFRend.GetMinY();
            double MaxX = m_DXFRend.GetMaxX();
            double MaxY = m_DXFRend.GetMaxY();

            double p1X = MaxX;
            double p1Y = MinY;

            double p2X = MinX;
            double p2Y = MaxY;

            if (!PointInPoly(MinX, MinY, m_OKPolyX, m_OKPolyY))
            {
                return false;
            }
            if (!PointInPoly(p1X, p1Y, m_OKPolyX, m_OKPolyY))
            {
                return false;
            }
            if (!PointInPoly(MaxX, MaxY, m_OKPolyX, m_OKPolyY))
            {
                return false;
            }
            if (!PointInPoly(p2X, p2Y, m_OKPolyX, m_OKPolyY))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Even-odd ray-casting test: for every edge that straddles the horizontal line through the
        /// point, it flips the result when the crossing lies left of the point. In the square
        /// (0,0),(10,0),(10,10),(0,10), point (5,5) has one crossing at x=0 on the left, so it is
        /// inside. A horizontal edge never passes the straddle test, so the division never has a
        /// zero denominator.
        /// </summary>
        private bool PointInPoly(double Xp, double Yp, List<double> PolyX, List<double> PolyY)
        {
            int i, j;
            int npol = PolyX.Count;
            j = npol - 1;
            bool c = false;
            for (i = 0; i < npol; j = i++)
            {
                if ((((PolyY[i] < Yp) && (PolyY[j] >= Yp)) || ((PolyY[j] < Yp) && (PolyY[i] >= Yp)))) 
                {
                    if (PolyX[i] + (Yp - PolyY[i]) / (PolyY[j] - PolyY[i]) * (PolyX[j] - PolyX[i]) < Xp)
                    {
                        c = !c;
                    }
                }
            }
            return c;
        }
        
        /// <summary>
        /// Returns the form to the no-drawing state: unsubscribes and closes the renderer, drops
        /// the document and every per-drawing list, shows the logo, and disables the drawing
        /// commands with Pan checked again. Every step has a null check, so calling it with nothing
        /// open only resets the UI.
        /// </summary>
        private void DoClose()
        {
            if (m_DXFRend != null)
            {
                // Removing a newly built delegate with the same target and method detaches the one
                // added in DoOpen.
                m_DXFRend.OnHistChanged -= new DXFRenderer.OnHistChangedHandler(this.DXFRenderer_OnHistChanged);
                m_DXFRend.OnInfo -= new DXFRenderer.OnInfoHandler(this.DXFRenderer_OnInfo);
                m_DXFRend.OnDPResize -= new DXFRenderer.OnDPResizeHandler(this.DXFRenderer_OnDPResize);
                m_DXFRend.Close();
                m_DXFRend = null;
            }
            m_DXF = null;
            m_sDXFFileName = "";
            Text = TITLE;
            
            if (m_LayerNames != null)
            {
                m_LayerNames.Clear();
                m_LayerNames = null;
            }
            if (m_LayerIdxs != null)
            {
                m_LayerIdxs.Clear();
                m_LayerIdxs = null;
            }
            if (m_LayerVis != null)
            {
                m_LayerVis.Clear();
                m_LayerVis = null;
            }
            if (m_LayerEntityLayerVis != null)
            {
                int i;
                int LayerCount = m_LayerEntityLayerVis.Count;
                for (i = 0; i < LayerCount; ++i)
                {
                    m_LayerEntityLayerVis[i].Clear();
                    m_LayerEntityLayerVis[i] = null;
                }
                m_LayerEntityLayerVis.Clear();
                m_LayerEntityLayerVis = null;
            }
            if (m_LayerEntityVis != null)
            {
                m_LayerEntityVis.Clear();
                m_LayerEntityVis = null;
            }
            if (m_ReqLayerIdxs != null)
            {
                m_ReqLayerIdxs.Clear();
                m_ReqLayerIdxs = null;
            }
            if (m_ReqLayerVis != null)
            {
                m_ReqLayerVis.Clear();
                m_ReqLayerVis = null;
            }

            // Shows the logo view again.
            MainP.Visible = false;
            LogoP.Visible = true;
            LogoPB.Visible = true;
            
            // Reopens the way to DoOpen.
            File_OpenMI.Enabled = true;
            File_OpenTB.Enabled = true;
            File_CloseMI.Enabled = false;
            File_CloseTB.Enabled = false;

            ViewMI.Enabled = false;
            ZoomMI.Enabled = false;
            ToolsMI.Enabled = false;

            Zoom_AllTB.Enabled = false;
            Zoom_VisTB.Enabled = false;
            Zoom_LayerTB.Enabled = false;

            Zoom_PrevMI.Enabled = false;
            Zoom_NextMI.Enabled = false;
            Zoom_PrevTB.Enabled = false;
            Zoom_NextTB.Enabled = false;

            ModeMI.Enabled = false;
            
            Mode_PanMI.Checked = true;
            Mode_ZoomRectMI.Checked = false;
            Mode_InfoMI.Checked = false;

            Mode_PanTB.Enabled = false;
            Mode_PanTB.Checked = true;
            Mode_ZoomRectTB.Enabled = false;
            Mode_ZoomRectTB.Checked = false;
            Mode_InfoTB.Enabled = false;
            Mode_InfoTB.Checked = false;

            Tools_CreateDescrPredTB.Enabled = false;
        }

        /// <summary>
        /// Returns the index of the first selected item in the Capas list (MultiSelect is off, so
        /// there is at most one), or -1 when nothing is selected, no drawing is open, or the list
        /// and m_LayerVis differ in length.
        /// </summary>
        private int GetSelLayerIdx()
        {
            if (m_DXFRend == null)
            {
                return -1;
            }
            if (m_LayerVis == null)
            {
                return -1;
            }

            int Count = LayersDXF_ListLV.Items.Count;
            if (Count != m_LayerVis.Count)
            {
                return -1;
            }

            int i;
            int LayerIdx = -1;
            for (i = 0; i < Count; ++i)
            {
                if (LayersDXF_ListLV.Items[i].Selected)
                {
                    LayerIdx = i;
                    break;
                }
            }
            return LayerIdx;
        }

        #region DXFRenderer Handlers

        /// <summary>
        /// The renderer reports which zoom-history directions are available; this keeps the menu
        /// items and toolbar buttons in line with it.
        /// </summary>
        private void DXFRenderer_OnHistChanged(bool PrevEnabled, bool NextEnabled)
        {
            Zoom_PrevMI.Enabled = PrevEnabled;
            Zoom_PrevTB.Enabled = PrevEnabled;
            Zoom_NextMI.Enabled = NextEnabled;
            Zoom_NextTB.Enabled = NextEnabled;
        }

        /// <summary>
        /// Handles a point picked through the renderer's OnInfo event. All six required layers must
        /// be assigned; PredDescr then finds the description file and entity index under the world
        /// point. The text is loaded into the info panel, and the renderer gets the selected entity
        /// and the curves file. When nothing is found, the selection is cleared and the panel
        /// hidden.
        /// </summary>
        private void DXFRenderer_OnInfo(double WrldX, double WrldY)
        {
            if (m_DXFRend == null)
            {
                return;
            }
            if (!m_DXFRend.IsOpen())
            {
                return;
            }

            if (LayersReq_PredCB.SelectedIndex == 0 ||
                LayersReq_PredIDCB.SelectedIndex == 0 ||
                LayersReq_ManzCB.SelectedIndex == 0 ||
                LayersReq_ManzIDCB.SelectedIndex == 0 ||
                LayersReq_CallCB.SelectedIndex == 0 ||
                    LayersReq_CallIDCB.SelectedIndex == 0)
            {
                MessageBox.Show("No todas las Capas Requeridas están definidas.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Enabled = false;
            Cursor = Cursors.WaitCursor;

            PredDescr DDlg = new PredDescr();
            // A nonzero result is an error code; the object is closed before the message, and the
            // form is re-enabled.
            int res = DDlg.Open(m_CfgMgr, m_DXFRend, m_sDXFFileName, m_ReqLayerIdxs, 1.0);
            if (res != 0)
            {
                string sErr = DDlg.GetErrStr(res);
                DDlg.Close();
                DDlg = null;
                Enabled = true;
                Cursor = Cursors.Default;
                MessageBox.Show("Error:\n" + sErr, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            int PredIdx;
            string FullFileName = DDlg.GetDescrFileNameByCoords(WrldX, WrldY, out PredIdx);

            string sCurvesFileName;
            if (FullFileName == "")
            {
                sCurvesFileName = "";
            }
            else
            {
                // The curves file sits next to the description with the same base name and a .crv
                // extension; for example, dir\P12.txt gives dir\P12.crv.
                sCurvesFileName = Path.GetDirectoryName(FullFileName) + "\\" + Path.GetFileNameWithoutExtension(FullFileName) + ".crv";
            }

            DDlg.Close();
            DDlg = null;

            Enabled = true;
            Cursor = Cursors.Default;

            // -1 means the point hit no entity, so the selection and curves are cleared without a
            // message.
            if (PredIdx == -1)
            {
                m_DXFRend.m_nSelLayerIdx = -1;
                m_DXFRend.m_nSelIdx = -1;
                m_DXFRend.m_sCurvesFileName = "";
                m_DXFRend.ClearCurves();
                MainDP.Invalidate();

                InfoP.Visible = false;
                return;
            }

            // An entity was hit but has no description file; the user is told, and the selection
            // is cleared as above.
            if (FullFileName == "")
            {
                m_DXFRend.m_nSelLayerIdx = -1;
                m_DXFRend.m_nSelIdx = -1;
                m_DXFRend.m_sCurvesFileName = "";
                m_DXFRend.ClearCurves();
                MainDP.Invalidate();

                InfoP.Visible = false;
                MessageBox.Show("La Descripción del Predio no existe.", "INFORMACION", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            InfoRTB.LoadFile(FullFileName, RichTextBoxStreamType.PlainText);
            InfoP.Visible = true;

            // The selected layer is the Pred layer, so combo index minus one gives its layer index
            // for the highlight.
            m_DXFRend.m_nSelLayerIdx = LayersReq_PredCB.SelectedIndex - 1;
            m_DXFRend.m_nSelIdx = PredIdx;
            m_DXFRend.m_sCurvesFileName = sCurvesFileName;
            // Curves are loaded only while Ver > Curvas is checked; otherwise any earlier ones are
            // cleared.
            if (View_CurvesMI.Checked)
            {
                m_DXFRend.LoadCurves();
            }
            else
            {
                m_DXFRend.ClearCurves();
            }
        }
        
        /// <summary>
        /// Shrinks the info panel whenever the renderer reports a smaller drawing-panel size, so
        /// the panel never extends past it.
        /// </summary>
        private void DXFRenderer_OnDPResize(int W, int H)
        {
            if (InfoP.Width > W)
            {
                InfoP.Width = W;
            }
            if (InfoP.Height > H)
            {
                InfoP.Height = H;
            }
        }

        #endregion
        
        #region Reporte Functions
        
        /// <summary>
        /// The role checks map onto three content rules: Pred and Manz need polygons only, the
        /// three ID roles need text only, and Call needs lines or polylines only. Each returns "OK"
        /// or an error text.
        /// </summary>
        private string CanAddPred(int LayerIdx)
        {
            return CanAdd_CheckPolygons(LayerIdx);
        }

        private string CanAddPredID(int LayerIdx)
        {
            return CanAdd_CheckTexts(LayerIdx);
        }

        private string CanAddManz(int LayerIdx)
        {
            return CanAdd_CheckPolygons(LayerIdx);
        }

        private string CanAddManzID(int LayerIdx)
        {
            return CanAdd_CheckTexts(LayerIdx);
        }

        private string CanAddCall(int LayerIdx)
        {
            return CanAdd_CheckLines(LayerIdx);
        }

        private string CanAddCallID(int LayerIdx)
        {
            return CanAdd_CheckTexts(LayerIdx);
        }

        /// <summary>
        /// Adds up the renderer's per-layer counts for the two polygon types and for every other
        /// type. The layer passes only with at least one polygon and nothing else; for example, 5
        /// polygons and 2 texts fail on the second test.
        /// </summary>
        private string CanAdd_CheckPolygons(int LayerIdx)
        {
            if (m_DXFRend == null)
            {
                return "m_DXFRend es NULL.";
            }
            // The layer index must lie within m_LayerNames, which DoOpen built from the same
            // layers.
            if (LayerIdx < 0 || LayerIdx > m_LayerNames.Count - 1)
            {
                return "Indice de la Capa es inválido.";
            }

            int i;
            int PolyCount = 0;
            int OtherCount = 0;

            for (i = 0; i < DXFRenderer.ENTITIES_COUNT; ++i)
            {
                if (i == DXFRenderer.ENTITY_POLYGON_IDX || i == DXFRenderer.ENTITY_LWPOLYGON_IDX)
                {
                    PolyCount += m_DXFRend.m_EntitiesByLayerCount[LayerIdx][i];
                }
                else
                {
                    OtherCount += m_DXFRend.m_EntitiesByLayerCount[LayerIdx][i];
                }
            }

            if (PolyCount == 0)
            {
                return "Capa seleccionada no contiene Polígonos.";
            }
            if (OtherCount > 0)
            {
                return "Capa seleccionada contiene entidades distintos de Polígonos.";
            }

            return "OK";
        }

        /// <summary>
        /// Same counting as CanAdd_CheckPolygons, with TEXT and MTEXT as the accepted types.
        /// </summary>
        private string CanAdd_CheckTexts(int LayerIdx)
        {
            if (m_DXFRend == null)
            {
                return "m_DXFRend es NULL.";
            }
            if (LayerIdx < 0 || LayerIdx > m_LayerNames.Count - 1)
            {
                return "Indice de la Capa es inválido.";
            }

            int i;
            int IDCount = 0;
            int OtherCount = 0;

            for (i = 0; i < DXFRenderer.ENTITIES_COUNT; ++i)
            {
                if (i == DXFRenderer.ENTITY_TEXT_IDX || i == DXFRenderer.ENTITY_MTEXT_IDX)
                {
                    IDCount += m_DXFRend.m_EntitiesByLayerCount[LayerIdx][i];
                }
                else
                {
                    OtherCount += m_DXFRend.m_EntitiesByLayerCount[LayerIdx][i];
                }
            }

            if (IDCount == 0)
            {
                return "Capa seleccionada no contiene Textos.";
            }
            if (OtherCount > 0)
            {
                return "Capa seleccionada contiene entidades distintos de Textos.";
            }

            return "OK";
        }

        /// <summary>
        /// Same counting as CanAdd_CheckPolygons, with LINE, POLYLINE and LWPOLYLINE as the
        /// accepted types.
        /// </summary>
        private string CanAdd_CheckLines(int LayerIdx)
        {
            if (m_DXFRend == null)
            {
                return "m_DXFRend es NULL.";
            }
            if (LayerIdx < 0 || LayerIdx > m_LayerNames.Count - 1)
            {
                return "Indice de la Capa es inválido.";
            }

            int i;
            int LineCount = 0;
            int OtherCount = 0;

            for (i = 0; i < DXFRenderer.ENTITIES_COUNT; ++i)
            {
                if (i == DXFRenderer.ENTITY_LINE_IDX || i == DXFRenderer.ENTITY_POLYLINE_IDX || i == DXFRenderer.ENTITY_LWPOLYLINE_IDX)
                {
                    LineCount += m_DXFRend.m_EntitiesByLayerCount[LayerIdx][i];
                }
                else
                {
                    OtherCount += m_DXFRend.m_EntitiesByLayerCount[LayerIdx][i];
                }
            }

            if (LineCount == 0)
            {
                return "Capa seleccionada no contiene Líneas o Polilíneas.";
            }
            if (OtherCount > 0)
            {
                return "Capa seleccionada contiene entidades distintos de Líneas o Polilíneas.";
            }

            return "OK";
        }

        /// <summary>
        /// Accepts a layer holding any mix of line types and polygon types, as long as there is at
        /// least one of them and no other entity type.
        /// </summary>
        private string CanAdd_CheckLines_OrPolygons(int LayerIdx)
        {
            if (m_DXFRend == null)
            {
                return "m_DXFRend es NULL.";
            }
            if (LayerIdx < 0 || LayerIdx > m_LayerNames.Count - 1)
            {
                return "Indice de la Capa es inválido.";
            }

            int i;
            int LineCount = 0;
            int PolyCount = 0;
            int OtherCount = 0;

            for (i = 0; i < DXFRenderer.ENTITIES_COUNT; ++i)
            {
                if (i == DXFRenderer.ENTITY_LINE_IDX || i == DXFRenderer.ENTITY_POLYLINE_IDX || i == DXFRenderer.ENTITY_LWPOLYLINE_IDX)
                {
                    LineCount += m_DXFRend.m_EntitiesByLayerCount[LayerIdx][i];
                }
                else if (i == DXFRenderer.ENTITY_POLYGON_IDX || i == DXFRenderer.ENTITY_LWPOLYGON_IDX)
                {
                    PolyCount += m_DXFRend.m_EntitiesByLayerCount[LayerIdx][i];
                }
                else
                {
                    OtherCount += m_DXFRend.m_EntitiesByLayerCount[LayerIdx][i];
                }
            }

            if (LineCount == 0 && PolyCount == 0)
            {
                return "Capa seleccionada no contiene Líneas, Polilíneas o Polígonos.";
            }
            if (OtherCount > 0)
            {
                return "Capa seleccionada contiene entidades distintos de Líneas, Polilíneas o Polígonos.";
            }

            return "OK";
        }

        /// <summary>
        /// Builds the descriptions for all entities of the drawing through PredDescr. It runs only
        /// from the Tools menu and button, which are enabled only while a drawing is open. All six
        /// roles must be assigned first.
        /// </summary>
        private void DoCreateDescrPred()
        {
            if (LayersReq_PredCB.SelectedIndex == 0 ||
                LayersReq_PredIDCB.SelectedIndex == 0 ||
                LayersReq_ManzCB.SelectedIndex == 0 ||
                LayersReq_ManzIDCB.SelectedIndex == 0 ||
                LayersReq_CallCB.SelectedIndex == 0 ||
                LayersReq_CallIDCB.SelectedIndex == 0)
            {
                MessageBox.Show("No todas las Capas Requeridas están definidas.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Enabled = false;
            Cursor = Cursors.WaitCursor;

            PredDescr DDlg = new PredDescr();
            // A nonzero result is an error code; the object is closed and the form re-enabled
            // before the message.
            int res = DDlg.Open(m_CfgMgr, m_DXFRend, m_sDXFFileName, m_ReqLayerIdxs, 1.0);
            if (res != 0)
            {
                string sErr = DDlg.GetErrStr(res);
                DDlg.Close();
                DDlg = null;
                Enabled = true;
                Cursor = Cursors.Default;
                MessageBox.Show("Error:\n" + sErr, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The finally block closes PredDescr and re-enables the form even if Process throws;
            // the exception itself is not caught here.
            try
            {
                DDlg.Process();
            }
            finally
            {
                DDlg.Close();
                DDlg = null;

                Enabled = true;
                Cursor = Cursors.Default;
            }
        }
        #endregion

        #region Poly Functions

        /// <summary>
        /// Reads the region polygon: a 32-bit header that must equal ID, a 32-bit vertex count,
        /// then that many pairs of doubles. Even-numbered vertices are stored X then Y, and
        /// odd-numbered ones Y then X. A missing file, wrong header, truncated data or fewer than
        /// three distinct vertices returns false.
        /// </summary>
        private bool ReadPoly()
        {
            if (!File.Exists(POL_FILE))
            {
                return false;
            }

            m_OKPolyX = new List<double>();
            m_OKPolyY = new List<double>();

            try
            {
                BinaryReader br = new BinaryReader(new FileStream(POL_FILE, FileMode.Open, FileAccess.Read));
                uint ID_ = br.ReadUInt32();
                if (ID_ != ID)
                {
                    return false;
                }
                double X, Y;
                int nPols;
                int npol = br.ReadInt32();
                for (nPols = 0; nPols < npol; ++nPols)
                {
                    // Vertex 0 is read as X,Y, vertex 1 as Y,X, vertex 2 as X,Y, and so on; both
                    // are stored into the parallel lists as X and Y.
                    if (nPols % 2 == 0)
                    {
                        X = br.ReadDouble();
                        Y = br.ReadDouble(); 
                    }
                    else
                    {
                        Y = br.ReadDouble();
                        X = br.ReadDouble(); 
                    }
                    m_OKPolyX.Add(X);
                    m_OKPolyY.Add(Y);
                }
                br.Close();
                br = null;
            }
            catch (System.Exception)
            {
                return false;
            }

            if (m_OKPolyX.Count < 3)
            {
                return false;
            }
            // A last vertex within 1e-10 of the first is a repeated closing point and is dropped,
            // since PointInPoly already joins the last vertex to the first; four stored points
            // closing a triangle leave three.
            if (Math.Abs(m_OKPolyX[m_OKPolyX.Count - 1] - m_OKPolyX[0]) < 0.0000000001 &&
                Math.Abs(m_OKPolyY[m_OKPolyY.Count - 1] - m_OKPolyY[0]) < 0.0000000001)
            {
                m_OKPolyX.RemoveAt(m_OKPolyX.Count - 1);
                m_OKPolyY.RemoveAt(m_OKPolyY.Count - 1);
            }
            if (m_OKPolyX.Count < 3)
            {
                return false;
            }

            return true;
        }
        #endregion

        #endregion

        /// <summary>
        /// Moves focus to the text box whenever the mouse moves over it.
        /// </summary>
        private void InfoRTB_MouseMove(object sender, MouseEventArgs e)
        {
            InfoRTB.Select();
        }
    }
}
