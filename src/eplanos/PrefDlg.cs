/*
 * A three-tab preferences dialog that reads every setting from the shared CfgMgr when the form
 * loads and writes changes back through that same object. Background colour changes are stored at
 * once and, when a renderer was supplied, followed by a call to its CfgMgrChanged. Required layer
 * names are stored through SetRLNs, either from whatever is typed or from the renderer's current
 * layer matches. Numeric description parameters are checked together and stored in one batch,
 * while each option checkbox stores its own value as soon as it changes. Whenever the code fills
 * the checkboxes itself, it first detaches their CheckedChanged handlers so that those assignments
 * do not write anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ePlanos
{
    /// <summary>
    /// Modal-style form holding no settings of its own: every value shown is read from m_CfgMgr on
    /// Load, and every edit is pushed back to it by an event handler.
    /// </summary>
    public class PrefDlg : Form
    {
        /// <summary>
        /// Configuration object shared with the caller. All reads, sets, defaults and writes to
        /// storage go through it, so it must be non-null before Load runs.
        /// </summary>
        private CfgMgr m_CfgMgr;
        /// <summary>
        /// Renderer to notify after a colour change. It may be null; in that case the "Actuales"
        /// button is disabled and no refresh is attempted.
        /// </summary>
        private DXFRenderer m_DXFRend;
        /// <summary>
        /// Layer names known to the caller. Entries are looked up by the values held in
        /// m_ReqLayerIdxs.
        /// </summary>
        private List<string> m_LayerNames;
        /// <summary>
        /// One slot per required layer, addressed by the PredDescr index constants. Each slot holds
        /// an index into m_LayerNames, or -1 when that layer has no match.
        /// </summary>
        private List<int> m_ReqLayerIdxs;

        private IContainer components;
        private TabControl MainTC;
        private TabPage GenTP;
        private TabPage ReqLayersTP;
        private TabPage DescrTP;
        private Panel Gen_BGColorP;
        private Label Gen_BGColorL;
        private ColorDialog Gen_BGColorCD;
        private Button Gen_BGColorDefB;
        private TextBox ReqLayers_PredTB;
        private Label ReqLayers_PredL;
        private TextBox ReqLayers_ManzIDTB;
        private Label ReqLayers_ManzIDL;
        private TextBox ReqLayers_ManzTB;
        private Label ReqLayers_ManzL;
        private TextBox ReqLayers_PredIDTB;
        private Label ReqLayers_PredIDL;
        private TextBox ReqLayers_CallIDTB;
        private Label ReqLayers_CallIDL;
        private TextBox ReqLayers_CallTB;
        private Label ReqLayers_CallL;
        private Button ReqLayers_ActB;
        private Button ReqLayers_ApplyB;
        private GroupBox DescrParamsGB;
        private Label Descr_PDP_TolDist_OtherL;
        private TextBox Descr_PDP_TolDist_OtherTB;
        private Label Descr_PDP_TolDist_CallL;
        private TextBox Descr_PDP_TolDist_CallTB;
        private Label Descr_PDP_TolDist_PredL;
        private TextBox Descr_PDP_TolDist_PredTB;
        private Label Descr_PDP_TolDist_BufferL;
        private TextBox Descr_PDP_TolDist_BufferTB;
        private Button Descr_PDPApplyB;
        private Button Descr_PDPDefB;
        private GroupBox DescrOptionsGB;
        private CheckBox Descr_PDO_Descr_EdgeChB;
        private CheckBox Descr_PDO_Descr_VertChB;
        private Button Descr_PDO_Descr_DefB;
        private CheckBox Descr_PDO_Num_StrChB;
        private Label Descr_PDP_MaxR_CurveL;
        private TextBox Descr_PDP_MaxR_CurveTB;
        private Label Descr_PDP_TolFit_CurveL;
        private TextBox Descr_PDP_TolFit_CurveTB;
        private Label Descr_PDP_TolCount_CurveL;
        private TextBox Descr_PDP_TolCount_CurveTB;
        private Label Descr_PDP_TolLen_CurveL;
        private TextBox Descr_PDP_TolLen_CurveTB;
        private CheckBox Descr_PDO_Descr_CurvChB;
        private CheckBox Descr_PDO_Descr_EdgeCurvChB;
        private CheckBox Descr_PDO_Descr_VertCurvChB;
        private CheckBox Descr_PDO_Col_RumbChB;
        private CheckBox Descr_PDO_Col_SegChB;

        /// <summary>
        /// InitializeComponent runs first, so every control exists and every handler is wired
        /// before the fields are assigned. Controls stay empty until the Load event copies values
        /// in from m_CfgMgr. The two lists are kept by reference, not copied here.
        /// </summary>
        public PrefDlg(CfgMgr CfgMngr, DXFRenderer DXFRend, List<string> LayerNames, List<int> ReqLayerIdxs)
        {
            this.InitializeComponent();
            m_CfgMgr = CfgMngr;
            m_DXFRend = DXFRend;
            m_LayerNames = LayerNames;
            m_ReqLayerIdxs = ReqLayerIdxs;
        }

        /// <summary>
        /// Fills all three tabs from the current configuration. This runs once, when the form is
        /// first shown, after the constructor has set m_CfgMgr.
        /// </summary>
        private void PrefDlg_Load(object sender, EventArgs e)
        {
            Gen_BGColorP.BackColor = m_CfgMgr.GetBGColor();

            string predName;
            string predIDName;
            string manzName;
            string manzIDName;
            string callName;
            string callIDName;
            // GetRLNs returns the six layer names as out values in the order predios, predio IDs,
            // manzanas, manzana IDs, calles, calle IDs. SetRLNs later takes them back in the same
            // order.
            m_CfgMgr.GetRLNs(out predName, out predIDName, out manzName, out manzIDName, out callName, out callIDName);
            ReqLayers_PredTB.Text = predName;
            ReqLayers_PredIDTB.Text = predIDName;
            ReqLayers_ManzTB.Text = manzName;
            ReqLayers_ManzIDTB.Text = manzIDName;
            ReqLayers_CallTB.Text = callName;
            ReqLayers_CallIDTB.Text = callIDName;

            // The "Actuales" button copies names from the renderer's current matches, so it is
            // only enabled when a renderer exists. Its click handler also checks for null.
            if (m_DXFRend != null)
            {
                ReqLayers_ActB.Enabled = true;
            }
            else
            {
                ReqLayers_ActB.Enabled = false;
            }

            // double.ToString and the double.TryParse used later in Descr_PDPApplyB_Click both
            // follow the current culture. Because of that, a value shown as "0,5" under a
            // comma-decimal culture parses back unchanged when the user applies it.
            Descr_PDP_TolDist_BufferTB.Text = m_CfgMgr.GetPDP_TolDist_Buffer().ToString();
            Descr_PDP_TolDist_PredTB.Text = m_CfgMgr.GetPDP_TolDist_Pred().ToString();
            Descr_PDP_TolDist_CallTB.Text = m_CfgMgr.GetPDP_TolDist_Call().ToString();
            Descr_PDP_TolDist_OtherTB.Text = m_CfgMgr.GetPDP_TolDist_Other().ToString();
            Descr_PDP_TolLen_CurveTB.Text = m_CfgMgr.GetPDP_TolLen_Curve().ToString();
            Descr_PDP_TolCount_CurveTB.Text = m_CfgMgr.GetPDP_TolCount_Curve().ToString();
            Descr_PDP_TolFit_CurveTB.Text = m_CfgMgr.GetPDP_TolFit_Curve().ToString();
            Descr_PDP_MaxR_CurveTB.Text = m_CfgMgr.GetPDP_MaxR_Curve().ToString();

            // The designer attached these handlers in InitializeComponent. Setting Checked below
            // raises CheckedChanged whenever the value differs, which would call each setter with
            // true for values that were only just read. Detaching first prevents that.
            Descr_PDO_Descr_VertChB.CheckedChanged -= Descr_PDO_Descr_VertChB_CheckedChanged;
            Descr_PDO_Descr_VertCurvChB.CheckedChanged -= Descr_PDO_Descr_VertCurvChB_CheckedChanged;
            Descr_PDO_Descr_EdgeChB.CheckedChanged -= Descr_PDO_Descr_EdgeChB_CheckedChanged;
            Descr_PDO_Descr_EdgeCurvChB.CheckedChanged -= Descr_PDO_Descr_EdgeCurvChB_CheckedChanged;
            Descr_PDO_Descr_CurvChB.CheckedChanged -= Descr_PDO_Descr_CurvChB_CheckedChanged;
            Descr_PDO_Col_SegChB.CheckedChanged -= Descr_PDO_Col_SegChB_CheckedChanged;
            Descr_PDO_Col_RumbChB.CheckedChanged -= Descr_PDO_Col_RumbChB_CheckedChanged;
            Descr_PDO_Num_StrChB.CheckedChanged -= Descr_PDO_Num_StrChB_CheckedChanged;
            Descr_PDO_Descr_VertChB.Checked = m_CfgMgr.GetPDO_Descr_Vert();
            // The sub-option's enabled state follows its parent before the sub-option's own stored
            // value is loaded. A child of an unchecked parent therefore still shows its saved
            // value, but greyed out.
            Descr_PDO_Descr_VertCurvChB.Enabled = Descr_PDO_Descr_VertChB.Checked;
            Descr_PDO_Descr_VertCurvChB.Checked = m_CfgMgr.GetPDO_Descr_VertCurv();
            Descr_PDO_Descr_EdgeChB.Checked = m_CfgMgr.GetPDO_Descr_Edge();
            Descr_PDO_Descr_EdgeCurvChB.Enabled = Descr_PDO_Descr_EdgeChB.Checked;
            Descr_PDO_Descr_EdgeCurvChB.Checked = m_CfgMgr.GetPDO_Descr_EdgeCurv();
            Descr_PDO_Descr_CurvChB.Checked = m_CfgMgr.GetPDO_Descr_Curv();
            Descr_PDO_Col_SegChB.Checked = m_CfgMgr.GetPDO_Col_Seg();
            Descr_PDO_Col_RumbChB.Checked = m_CfgMgr.GetPDO_Col_Rumb();
            Descr_PDO_Num_StrChB.Checked = m_CfgMgr.GetPDO_Num_Str();
            // Handlers are reattached only after every box holds its loaded value. From this point
            // on, only user clicks reach the setters.
            Descr_PDO_Descr_VertChB.CheckedChanged += Descr_PDO_Descr_VertChB_CheckedChanged;
            Descr_PDO_Descr_VertCurvChB.CheckedChanged += Descr_PDO_Descr_VertCurvChB_CheckedChanged;
            Descr_PDO_Descr_EdgeChB.CheckedChanged += Descr_PDO_Descr_EdgeChB_CheckedChanged;
            Descr_PDO_Descr_EdgeCurvChB.CheckedChanged += Descr_PDO_Descr_EdgeCurvChB_CheckedChanged;
            Descr_PDO_Descr_CurvChB.CheckedChanged += Descr_PDO_Descr_CurvChB_CheckedChanged;
            Descr_PDO_Col_SegChB.CheckedChanged += Descr_PDO_Col_SegChB_CheckedChanged;
            Descr_PDO_Col_RumbChB.CheckedChanged += Descr_PDO_Col_RumbChB_CheckedChanged;
            Descr_PDO_Num_StrChB.CheckedChanged += Descr_PDO_Num_StrChB_CheckedChanged;
        }

        /// <summary>
        /// Clicking the colour swatch opens the colour picker, starting from the colour currently
        /// shown. If the user cancels, both the swatch and the configuration are left as they were.
        /// </summary>
        private void Gen_BGColorP_Click(object sender, EventArgs e)
        {
            Gen_BGColorCD.Color = Gen_BGColorP.BackColor;
            if (Gen_BGColorCD.ShowDialog() == DialogResult.OK)
            {
                Gen_BGColorP.BackColor = Gen_BGColorCD.Color;
                // The new colour is stored before the renderer is notified, so CfgMgrChanged can
                // read the new value from m_CfgMgr.
                m_CfgMgr.SetBGColor(Gen_BGColorP.BackColor);
                if (m_DXFRend != null)
                {
                    m_DXFRend.CfgMgrChanged();
                }
            }
        }

        /// <summary>
        /// Resets the background to CfgMgr's default colour. It updates the swatch, the stored
        /// setting and the renderer exactly as a picked colour would.
        /// </summary>
        private void Gen_BGColorDefB_Click(object sender, EventArgs e)
        {
            Gen_BGColorP.BackColor = m_CfgMgr.GetBGColorDef();
            m_CfgMgr.SetBGColor(Gen_BGColorP.BackColor);
            if (m_DXFRend != null)
            {
                m_DXFRend.CfgMgrChanged();
            }
        }

        /// <summary>
        /// Replaces the six layer-name boxes with the names of the layers the caller's index list
        /// currently points to, then stores them immediately. The "Aplicar" button is not needed
        /// after this.
        /// </summary>
        private void ReqLayers_ActB_Click(object sender, EventArgs e)
        {
            // Any missing input makes the click do nothing, so the boxes and the stored names stay
            // as they are.
            if (m_DXFRend == null || m_LayerNames == null || m_ReqLayerIdxs == null)
            {
                return;
            }

            // A slot value of -1 means that layer has no match, and its box is cleared. Otherwise
            // the slot's value is used as an index into m_LayerNames. For example, a calles slot
            // holding 3 puts m_LayerNames[3] into ReqLayers_CallTB.
            if (m_ReqLayerIdxs[PredDescr.PRED_IDX] != -1)
            {
                ReqLayers_PredTB.Text = m_LayerNames[m_ReqLayerIdxs[PredDescr.PRED_IDX]];
            }
            else
            {
                ReqLayers_PredTB.Text = "";
            }

            if (m_ReqLayerIdxs[PredDescr.PREDID_IDX] != -1)
            {
                ReqLayers_PredIDTB.Text = m_LayerNames[m_ReqLayerIdxs[PredDescr.PREDID_IDX]];
            }
            else
            {
                ReqLayers_PredIDTB.Text = "";
            }

            if (m_ReqLayerIdxs[PredDescr.MANZ_IDX] != -1)
            {
                ReqLayers_ManzTB.Text = m_LayerNames[m_ReqLayerIdxs[PredDescr.MANZ_IDX]];
            }
            else
            {
                ReqLayers_ManzTB.Text = "";
            }

            if (m_ReqLayerIdxs[PredDescr.MANZID_IDX] != -1)
            {
                ReqLayers_ManzIDTB.Text = m_LayerNames[m_ReqLayerIdxs[PredDescr.MANZID_IDX]];
            }
            else
            {
                ReqLayers_ManzIDTB.Text = "";
            }

            if (m_ReqLayerIdxs[PredDescr.CALL_IDX] != -1)
            {
                ReqLayers_CallTB.Text = m_LayerNames[m_ReqLayerIdxs[PredDescr.CALL_IDX]];
            }
            else
            {
                ReqLayers_CallTB.Text = "";
            }

            if (m_ReqLayerIdxs[PredDescr.CALLID_IDX] != -1)
            {
                ReqLayers_CallIDTB.Text = m_LayerNames[m_ReqLayerIdxs[PredDescr.CALLID_IDX]];
            }
            else
            {
                ReqLayers_CallIDTB.Text = "";
            }

            // The values stored are the text box contents just written, including any empty
            // strings that came from -1 slots.
            m_CfgMgr.SetRLNs(
                ReqLayers_PredTB.Text, ReqLayers_PredIDTB.Text,
                ReqLayers_ManzTB.Text, ReqLayers_ManzIDTB.Text,
                ReqLayers_CallTB.Text, ReqLayers_CallIDTB.Text);
        }

        /// <summary>
        /// Stores the six names exactly as typed. No check is made here, so empty or unmatched
        /// names are passed to SetRLNs as they are.
        /// </summary>
        private void ReqLayers_ApplyB_Click(object sender, EventArgs e)
        {
            m_CfgMgr.SetRLNs(
                ReqLayers_PredTB.Text, ReqLayers_PredIDTB.Text,
                ReqLayers_ManzTB.Text, ReqLayers_ManzIDTB.Text,
                ReqLayers_CallTB.Text, ReqLayers_CallIDTB.Text);
        }

        /// <summary>
        /// Restores all eight description parameters to CfgMgr's defaults. It shows them in the
        /// boxes, sets each value in configuration, and then writes the configuration once.
        /// </summary>
        private void Descr_PDPDefB_Click(object sender, EventArgs e)
        {
            double defTolDist_Buffer = m_CfgMgr.GetPDP_TolDist_BufferDef();
            double defTolDist_Pred = m_CfgMgr.GetPDP_TolDist_PredDef();
            double defTolDist_Call = m_CfgMgr.GetPDP_TolDist_CallDef();
            double defTolDist_Other = m_CfgMgr.GetPDP_TolDist_OtherDef();
            double defTolLen_Curve = m_CfgMgr.GetPDP_TolLen_CurveDef();
            int defTolCount_Curve = m_CfgMgr.GetPDP_TolCount_CurveDef();
            double defTolFit_Curve = m_CfgMgr.GetPDP_TolFit_CurveDef();
            double defMaxR_Curve = m_CfgMgr.GetPDP_MaxR_CurveDef();

            Descr_PDP_TolDist_BufferTB.Text = defTolDist_Buffer.ToString();
            Descr_PDP_TolDist_PredTB.Text = defTolDist_Pred.ToString();
            Descr_PDP_TolDist_CallTB.Text = defTolDist_Call.ToString();
            Descr_PDP_TolDist_OtherTB.Text = defTolDist_Other.ToString();
            Descr_PDP_TolLen_CurveTB.Text = defTolLen_Curve.ToString();
            Descr_PDP_TolCount_CurveTB.Text = defTolCount_Curve.ToString();
            Descr_PDP_TolFit_CurveTB.Text = defTolFit_Curve.ToString();
            Descr_PDP_MaxR_CurveTB.Text = defMaxR_Curve.ToString();

            // As in the Apply handler, each setter here is given false and the batch ends with a
            // single DoWriteCfg call. The per-checkbox handlers instead pass true and make no
            // DoWriteCfg call.
            m_CfgMgr.SetPDP_TolDist_Buffer(defTolDist_Buffer, false);
            m_CfgMgr.SetPDP_TolDist_Pred(defTolDist_Pred, false);
            m_CfgMgr.SetPDP_TolDist_Call(defTolDist_Call, false);
            m_CfgMgr.SetPDP_TolDist_Other(defTolDist_Other, false);
            m_CfgMgr.SetPDP_TolLen_Curve(defTolLen_Curve, false);
            m_CfgMgr.SetPDP_TolCount_Curve(defTolCount_Curve, false);
            m_CfgMgr.SetPDP_TolFit_Curve(defTolFit_Curve, false);
            m_CfgMgr.SetPDP_MaxR_Curve(defMaxR_Curve, false);

            m_CfgMgr.DoWriteCfg();
        }

        /// <summary>
        /// Validates the eight parameter boxes top to bottom. The first box that fails shows an
        /// error, receives focus, and returns before any setter runs, so a bad entry leaves every
        /// stored parameter unchanged, including the ones already checked.
        /// </summary>
        private void Descr_PDPApplyB_Click(object sender, EventArgs e)
        {
            double bufTolDist_Buffer;
            bool valid = double.TryParse(Descr_PDP_TolDist_BufferTB.Text, out bufTolDist_Buffer);
            if (!valid)
            {
                MessageBox.Show("Tamaño del Búfer no es un número válido.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolDist_BufferTB.Select();
                return;
            }
            // Zero and negative values are rejected alongside unparsable text. For example, "0"
            // passes TryParse but is stopped by this check.
            if (bufTolDist_Buffer <= 0)
            {
                MessageBox.Show("Tamaño del Búfer debe ser mayor a cero.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolDist_BufferTB.Select();
                return;
            }

            double bufTolDist_Pred;
            valid = double.TryParse(Descr_PDP_TolDist_PredTB.Text, out bufTolDist_Pred);
            if (!valid)
            {
                MessageBox.Show("Tolerancia de la Distancia Predios no es un número válido.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolDist_PredTB.Select();
                return;
            }
            if (bufTolDist_Pred <= 0)
            {
                MessageBox.Show("Tolerancia de la Distancia Predios debe ser mayor a cero.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolDist_PredTB.Select();
                return;
            }

            double bufTolDist_Call;
            valid = double.TryParse(Descr_PDP_TolDist_CallTB.Text, out bufTolDist_Call);
            if (!valid)
            {
                MessageBox.Show("Tolerancia de la Distancia Calles no es un número válido.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolDist_CallTB.Select();
                return;
            }
            if (bufTolDist_Call <= 0)
            {
                MessageBox.Show("Tolerancia de la Distancia Calles debe ser mayor a cero.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolDist_CallTB.Select();
                return;
            }

            double bufTolDist_Other;
            valid = double.TryParse(Descr_PDP_TolDist_OtherTB.Text, out bufTolDist_Other);
            if (!valid)
            {
                MessageBox.Show("Tolerancia de la Distancia Otros no es un número válido.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolDist_OtherTB.Select();
                return;
            }
            if (bufTolDist_Other <= 0)
            {
                MessageBox.Show("Tolerancia de la Distancia Otros debe ser mayor a cero.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolDist_OtherTB.Select();
                return;
            }

            double bufTolLen_Curve;
            valid = double.TryParse(Descr_PDP_TolLen_CurveTB.Text, out bufTolLen_Curve);
            if (!valid)
            {
                MessageBox.Show("Curvas, Tolerancia Tamaño Lado no es un número válido.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolLen_CurveTB.Select();
                return;
            }
            if (bufTolLen_Curve <= 0)
            {
                MessageBox.Show("Curvas, Tolerancia Tamaño Lado debe ser mayor a cero.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolLen_CurveTB.Select();
                return;
            }

            int bufTolCount_Curve;
            // This is an integer count, so text such as "2.5" fails int.TryParse and is reported
            // as not a valid number.
            valid = int.TryParse(Descr_PDP_TolCount_CurveTB.Text, out bufTolCount_Curve);
            if (!valid)
            {
                MessageBox.Show("Curvas, Mínimo Número de Lados no es un número válido.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolCount_CurveTB.Select();
                return;
            }
            // The message says "greater than one"; for integers that is the same as the check
            // against 2. So 1 is rejected and 2 is the smallest value accepted.
            if (bufTolCount_Curve < 2)
            {
                MessageBox.Show("Curvas, Mínimo Número de Lados debe ser mayor a uno.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolCount_CurveTB.Select();
                return;
            }

            double bufTolFit_Curve;
            valid = double.TryParse(Descr_PDP_TolFit_CurveTB.Text, out bufTolFit_Curve);
            if (!valid)
            {
                MessageBox.Show("Curvas, Tolerancia Desviación no es un número válido.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolFit_CurveTB.Select();
                return;
            }
            if (bufTolFit_Curve <= 0)
            {
                MessageBox.Show("Curvas, Tolerancia Desviación debe ser mayor a cero.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_TolFit_CurveTB.Select();
                return;
            }

            double bufMaxR_Curve;
            valid = double.TryParse(Descr_PDP_MaxR_CurveTB.Text, out bufMaxR_Curve);
            if (!valid)
            {
                MessageBox.Show("Curvas, Máximo Radio del Círculo no es un número válido.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_MaxR_CurveTB.Select();
                return;
            }
            if (bufMaxR_Curve <= 0)
            {
                MessageBox.Show("Curvas, Máximo Radio del Círculo debe ser mayor a cero.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Descr_PDP_MaxR_CurveTB.Select();
                return;
            }

            // This point is reached only when all eight values have parsed and passed their range
            // checks. They are then stored together and written once by DoWriteCfg below.
            m_CfgMgr.SetPDP_TolDist_Buffer(bufTolDist_Buffer, false);
            m_CfgMgr.SetPDP_TolDist_Pred(bufTolDist_Pred, false);
            m_CfgMgr.SetPDP_TolDist_Call(bufTolDist_Call, false);
            m_CfgMgr.SetPDP_TolDist_Other(bufTolDist_Other, false);
            m_CfgMgr.SetPDP_TolLen_Curve(bufTolLen_Curve, false);
            m_CfgMgr.SetPDP_TolCount_Curve(bufTolCount_Curve, false);
            m_CfgMgr.SetPDP_TolFit_Curve(bufTolFit_Curve, false);
            m_CfgMgr.SetPDP_MaxR_Curve(bufMaxR_Curve, false);

            m_CfgMgr.DoWriteCfg();
        }

        /// <summary>
        /// Stores the vertex option as soon as it is clicked. It also enables or disables the
        /// vertex-curve sub-option to match, without changing that sub-option's checked value or
        /// stored setting.
        /// </summary>
        private void Descr_PDO_Descr_VertChB_CheckedChanged(object sender, EventArgs e)
        {
            m_CfgMgr.SetPDO_Descr_Vert(Descr_PDO_Descr_VertChB.Checked, true);
            Descr_PDO_Descr_VertCurvChB.Enabled = Descr_PDO_Descr_VertChB.Checked;
        }

        private void Descr_PDO_Descr_VertCurvChB_CheckedChanged(object sender, EventArgs e)
        {
            m_CfgMgr.SetPDO_Descr_VertCurv(Descr_PDO_Descr_VertCurvChB.Checked, true);
        }

        /// <summary>
        /// Same pattern as the vertex option: it stores the edge option and makes the edge-curve
        /// sub-option usable only while edges are described.
        /// </summary>
        private void Descr_PDO_Descr_EdgeChB_CheckedChanged(object sender, EventArgs e)
        {
            m_CfgMgr.SetPDO_Descr_Edge(Descr_PDO_Descr_EdgeChB.Checked, true);
            Descr_PDO_Descr_EdgeCurvChB.Enabled = Descr_PDO_Descr_EdgeChB.Checked;
        }

        private void Descr_PDO_Descr_EdgeCurvChB_CheckedChanged(object sender, EventArgs e)
        {
            m_CfgMgr.SetPDO_Descr_EdgeCurv(Descr_PDO_Descr_EdgeCurvChB.Checked, true);
        }

        private void Descr_PDO_Descr_CurvChB_CheckedChanged(object sender, EventArgs e)
        {
            m_CfgMgr.SetPDO_Descr_Curv(Descr_PDO_Descr_CurvChB.Checked, true);
        }

        private void Descr_PDO_Col_SegChB_CheckedChanged(object sender, EventArgs e)
        {
            m_CfgMgr.SetPDO_Col_Seg(Descr_PDO_Col_SegChB.Checked, true);
        }

        private void Descr_PDO_Col_RumbChB_CheckedChanged(object sender, EventArgs e)
        {
            m_CfgMgr.SetPDO_Col_Rumb(Descr_PDO_Col_RumbChB.Checked, true);
        }

        private void Descr_PDO_Num_StrChB_CheckedChanged(object sender, EventArgs e)
        {
            m_CfgMgr.SetPDO_Num_Str(Descr_PDO_Num_StrChB.Checked, true);
        }

        /// <summary>
        /// Resets the eight option checkboxes to CfgMgr's defaults. Handlers are detached for the
        /// same reason as in Load, so the defaults are stored once in a batch rather than written
        /// again box by box.
        /// </summary>
        private void Descr_PDO_Descr_DefB_Click(object sender, EventArgs e)
        {
            Descr_PDO_Descr_VertChB.CheckedChanged -= Descr_PDO_Descr_VertChB_CheckedChanged;
            Descr_PDO_Descr_VertCurvChB.CheckedChanged -= Descr_PDO_Descr_VertCurvChB_CheckedChanged;
            Descr_PDO_Descr_EdgeChB.CheckedChanged -= Descr_PDO_Descr_EdgeChB_CheckedChanged;
            Descr_PDO_Descr_EdgeCurvChB.CheckedChanged -= Descr_PDO_Descr_EdgeCurvChB_CheckedChanged;
            Descr_PDO_Descr_CurvChB.CheckedChanged -= Descr_PDO_Descr_CurvChB_CheckedChanged;
            Descr_PDO_Col_SegChB.CheckedChanged -= Descr_PDO_Col_SegChB_CheckedChanged;
            Descr_PDO_Col_RumbChB.CheckedChanged -= Descr_PDO_Col_RumbChB_CheckedChanged;
            Descr_PDO_Num_StrChB.CheckedChanged -= Descr_PDO_Num_StrChB_CheckedChanged;
            Descr_PDO_Descr_VertChB.Checked = m_CfgMgr.GetPDO_Descr_VertDef();
            // The sub-option's enabled state is set from the parent's default before the
            // sub-option's own default is assigned, keeping the same rule Load applies.
            Descr_PDO_Descr_VertCurvChB.Enabled = Descr_PDO_Descr_VertChB.Checked;
            Descr_PDO_Descr_VertCurvChB.Checked = m_CfgMgr.GetPDO_Descr_VertCurvDef();
            Descr_PDO_Descr_EdgeChB.Checked = m_CfgMgr.GetPDO_Descr_EdgeDef();
            Descr_PDO_Descr_EdgeCurvChB.Enabled = Descr_PDO_Descr_EdgeChB.Checked;
            Descr_PDO_Descr_EdgeCurvChB.Checked = m_CfgMgr.GetPDO_Descr_EdgeCurvDef();
            Descr_PDO_Descr_CurvChB.Checked = m_CfgMgr.GetPDO_Descr_CurvDef();
            Descr_PDO_Col_SegChB.Checked = m_CfgMgr.GetPDO_Col_SegDef();
            Descr_PDO_Col_RumbChB.Checked = m_CfgMgr.GetPDO_Col_RumbDef();
            Descr_PDO_Num_StrChB.Checked = m_CfgMgr.GetPDO_Num_StrDef();

            // Reads the Checked values back, which at this point equal the defaults just assigned.
            // Each is stored with false, followed by one DoWriteCfg.
            m_CfgMgr.SetPDO_Descr_Vert(Descr_PDO_Descr_VertChB.Checked, false);
            m_CfgMgr.SetPDO_Descr_VertCurv(Descr_PDO_Descr_VertCurvChB.Checked, false);
            m_CfgMgr.SetPDO_Descr_Edge(Descr_PDO_Descr_EdgeChB.Checked, false);
            m_CfgMgr.SetPDO_Descr_EdgeCurv(Descr_PDO_Descr_EdgeCurvChB.Checked, false);
            m_CfgMgr.SetPDO_Descr_Curv(Descr_PDO_Descr_CurvChB.Checked, false);
            m_CfgMgr.SetPDO_Col_Seg(Descr_PDO_Col_SegChB.Checked, false);
            m_CfgMgr.SetPDO_Col_Rumb(Descr_PDO_Col_RumbChB.Checked, false);
            m_CfgMgr.SetPDO_Num_Str(Descr_PDO_Num_StrChB.Checked, false);

            m_CfgMgr.DoWriteCfg();

            // Reattaching only after the write means later user clicks go back to storing each box
            // on its own.
            Descr_PDO_Descr_VertChB.CheckedChanged += Descr_PDO_Descr_VertChB_CheckedChanged;
            Descr_PDO_Descr_VertCurvChB.CheckedChanged += Descr_PDO_Descr_VertCurvChB_CheckedChanged;
            Descr_PDO_Descr_EdgeChB.CheckedChanged += Descr_PDO_Descr_EdgeChB_CheckedChanged;
            Descr_PDO_Descr_EdgeCurvChB.CheckedChanged += Descr_PDO_Descr_EdgeCurvChB_CheckedChanged;
            Descr_PDO_Descr_CurvChB.CheckedChanged += Descr_PDO_Descr_CurvChB_CheckedChanged;
            Descr_PDO_Col_SegChB.CheckedChanged += Descr_PDO_Col_SegChB_CheckedChanged;
            Descr_PDO_Col_RumbChB.CheckedChanged += Descr_PDO_Col_RumbChB_CheckedChanged;
            Descr_PDO_Num_StrChB.CheckedChanged += Descr_PDO_Num_StrChB_CheckedChanged;
        }

        /// <summary>
        /// Standard form disposal: it frees the component container when present, then lets the
        /// base Form dispose the controls.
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
        /// Builds the three tab pages and their controls. It wires every Click and CheckedChanged
        /// handler, and Load, at construction time, which is why Load and the options-default
        /// handler must detach the checkbox handlers before filling values.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PrefDlg));
            MainTC = new TabControl();
            GenTP = new TabPage();
            Gen_BGColorDefB = new Button();
            Gen_BGColorP = new Panel();
            Gen_BGColorL = new Label();
            ReqLayersTP = new TabPage();
            ReqLayers_ApplyB = new Button();
            ReqLayers_ActB = new Button();
            ReqLayers_CallIDTB = new TextBox();
            ReqLayers_CallIDL = new Label();
            ReqLayers_CallTB = new TextBox();
            ReqLayers_CallL = new Label();
            ReqLayers_ManzIDTB = new TextBox();
            ReqLayers_ManzIDL = new Label();
            ReqLayers_ManzTB = new TextBox();
            ReqLayers_ManzL = new Label();
            ReqLayers_PredIDTB = new TextBox();
            ReqLayers_PredIDL = new Label();
            ReqLayers_PredTB = new TextBox();
            ReqLayers_PredL = new Label();
            DescrTP = new TabPage();
            DescrOptionsGB = new GroupBox();
            Descr_PDO_Descr_EdgeCurvChB = new CheckBox();
            Descr_PDO_Descr_VertCurvChB = new CheckBox();
            Descr_PDO_Descr_CurvChB = new CheckBox();
            Descr_PDO_Num_StrChB = new CheckBox();
            Descr_PDO_Descr_DefB = new Button();
            Descr_PDO_Descr_EdgeChB = new CheckBox();
            Descr_PDO_Descr_VertChB = new CheckBox();
            DescrParamsGB = new GroupBox();
            Descr_PDP_MaxR_CurveL = new Label();
            Descr_PDP_MaxR_CurveTB = new TextBox();
            Descr_PDP_TolFit_CurveL = new Label();
            Descr_PDP_TolFit_CurveTB = new TextBox();
            Descr_PDP_TolCount_CurveL = new Label();
            Descr_PDP_TolCount_CurveTB = new TextBox();
            Descr_PDP_TolLen_CurveL = new Label();
            Descr_PDP_TolLen_CurveTB = new TextBox();
            Descr_PDPApplyB = new Button();
            Descr_PDPDefB = new Button();
            Descr_PDP_TolDist_OtherL = new Label();
            Descr_PDP_TolDist_OtherTB = new TextBox();
            Descr_PDP_TolDist_CallL = new Label();
            Descr_PDP_TolDist_CallTB = new TextBox();
            Descr_PDP_TolDist_PredL = new Label();
            Descr_PDP_TolDist_PredTB = new TextBox();
            Descr_PDP_TolDist_BufferL = new Label();
            Descr_PDP_TolDist_BufferTB = new TextBox();
            Gen_BGColorCD = new ColorDialog();
            Descr_PDO_Col_SegChB = new CheckBox();
            Descr_PDO_Col_RumbChB = new CheckBox();
            MainTC.SuspendLayout();
            GenTP.SuspendLayout();
            ReqLayersTP.SuspendLayout();
            DescrTP.SuspendLayout();
            DescrOptionsGB.SuspendLayout();
            DescrParamsGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainTC
            // 
            MainTC.Controls.Add(GenTP);
            MainTC.Controls.Add(ReqLayersTP);
            MainTC.Controls.Add(DescrTP);
            MainTC.Dock = DockStyle.Fill;
            MainTC.Location = new Point(0, 0);
            MainTC.Name = "MainTC";
            MainTC.SelectedIndex = 0;
            MainTC.Size = new Size(596, 372);
            MainTC.TabIndex = 0;
            // 
            // GenTP
            // 
            GenTP.BackColor = SystemColors.Control;
            GenTP.Controls.Add(Gen_BGColorDefB);
            GenTP.Controls.Add(Gen_BGColorP);
            GenTP.Controls.Add(Gen_BGColorL);
            GenTP.Location = new Point(4, 22);
            GenTP.Name = "GenTP";
            GenTP.Padding = new Padding(3);
            GenTP.Size = new Size(588, 346);
            GenTP.TabIndex = 0;
            GenTP.Text = "General";
            // 
            // Gen_BGColorDefB
            // 
            Gen_BGColorDefB.Cursor = Cursors.Hand;
            Gen_BGColorDefB.Location = new Point(154, 4);
            Gen_BGColorDefB.Name = "Gen_BGColorDefB";
            Gen_BGColorDefB.Size = new Size(75, 23);
            Gen_BGColorDefB.TabIndex = 2;
            Gen_BGColorDefB.Text = "Por Omisión";
            Gen_BGColorDefB.UseVisualStyleBackColor = true;
            Gen_BGColorDefB.Click += Gen_BGColorDefB_Click;
            // 
            // Gen_BGColorP
            // 
            Gen_BGColorP.BorderStyle = BorderStyle.FixedSingle;
            Gen_BGColorP.Cursor = Cursors.Hand;
            Gen_BGColorP.Location = new Point(98, 6);
            Gen_BGColorP.Name = "Gen_BGColorP";
            Gen_BGColorP.Size = new Size(50, 20);
            Gen_BGColorP.TabIndex = 1;
            Gen_BGColorP.Click += Gen_BGColorP_Click;
            // 
            // Gen_BGColorL
            // 
            Gen_BGColorL.AutoSize = true;
            Gen_BGColorL.Location = new Point(8, 9);
            Gen_BGColorL.Name = "Gen_BGColorL";
            Gen_BGColorL.Size = new Size(84, 13);
            Gen_BGColorL.TabIndex = 0;
            Gen_BGColorL.Text = "Color del Fondo:";
            // 
            // ReqLayersTP
            // 
            ReqLayersTP.BackColor = SystemColors.Control;
            ReqLayersTP.Controls.Add(ReqLayers_ApplyB);
            ReqLayersTP.Controls.Add(ReqLayers_ActB);
            ReqLayersTP.Controls.Add(ReqLayers_CallIDTB);
            ReqLayersTP.Controls.Add(ReqLayers_CallIDL);
            ReqLayersTP.Controls.Add(ReqLayers_CallTB);
            ReqLayersTP.Controls.Add(ReqLayers_CallL);
            ReqLayersTP.Controls.Add(ReqLayers_ManzIDTB);
            ReqLayersTP.Controls.Add(ReqLayers_ManzIDL);
            ReqLayersTP.Controls.Add(ReqLayers_ManzTB);
            ReqLayersTP.Controls.Add(ReqLayers_ManzL);
            ReqLayersTP.Controls.Add(ReqLayers_PredIDTB);
            ReqLayersTP.Controls.Add(ReqLayers_PredIDL);
            ReqLayersTP.Controls.Add(ReqLayers_PredTB);
            ReqLayersTP.Controls.Add(ReqLayers_PredL);
            ReqLayersTP.Location = new Point(4, 22);
            ReqLayersTP.Name = "ReqLayersTP";
            ReqLayersTP.Padding = new Padding(3);
            ReqLayersTP.Size = new Size(588, 346);
            ReqLayersTP.TabIndex = 1;
            ReqLayersTP.Text = "Capas Requeridas";
            // 
            // ReqLayers_ApplyB
            // 
            ReqLayers_ApplyB.Cursor = Cursors.Hand;
            ReqLayers_ApplyB.Location = new Point(11, 315);
            ReqLayers_ApplyB.Name = "ReqLayers_ApplyB";
            ReqLayers_ApplyB.Size = new Size(75, 23);
            ReqLayers_ApplyB.TabIndex = 13;
            ReqLayers_ApplyB.Text = "Aplicar";
            ReqLayers_ApplyB.UseVisualStyleBackColor = true;
            ReqLayers_ApplyB.Click += ReqLayers_ApplyB_Click;
            // 
            // ReqLayers_ActB
            // 
            ReqLayers_ActB.Cursor = Cursors.Hand;
            ReqLayers_ActB.Location = new Point(11, 240);
            ReqLayers_ActB.Name = "ReqLayers_ActB";
            ReqLayers_ActB.Size = new Size(75, 23);
            ReqLayers_ActB.TabIndex = 12;
            ReqLayers_ActB.Text = "Actuales";
            ReqLayers_ActB.UseVisualStyleBackColor = true;
            ReqLayers_ActB.Click += ReqLayers_ActB_Click;
            // 
            // ReqLayers_CallIDTB
            // 
            ReqLayers_CallIDTB.Location = new Point(201, 188);
            ReqLayers_CallIDTB.Name = "ReqLayers_CallIDTB";
            ReqLayers_CallIDTB.Size = new Size(379, 20);
            ReqLayers_CallIDTB.TabIndex = 11;
            // 
            // ReqLayers_CallIDL
            // 
            ReqLayers_CallIDL.AutoSize = true;
            ReqLayers_CallIDL.Location = new Point(8, 191);
            ReqLayers_CallIDL.Name = "ReqLayers_CallIDL";
            ReqLayers_CallIDL.Size = new Size(166, 13);
            ReqLayers_CallIDL.TabIndex = 10;
            ReqLayers_CallIDL.Text = "Nombre de la Capa IDs de Calles:";
            // 
            // ReqLayers_CallTB
            // 
            ReqLayers_CallTB.Location = new Point(201, 162);
            ReqLayers_CallTB.Name = "ReqLayers_CallTB";
            ReqLayers_CallTB.Size = new Size(379, 20);
            ReqLayers_CallTB.TabIndex = 9;
            // 
            // ReqLayers_CallL
            // 
            ReqLayers_CallL.AutoSize = true;
            ReqLayers_CallL.Location = new Point(8, 165);
            ReqLayers_CallL.Name = "ReqLayers_CallL";
            ReqLayers_CallL.Size = new Size(132, 13);
            ReqLayers_CallL.TabIndex = 8;
            ReqLayers_CallL.Text = "Nombre de la Capa Calles:";
            // 
            // ReqLayers_ManzIDTB
            // 
            ReqLayers_ManzIDTB.Location = new Point(201, 110);
            ReqLayers_ManzIDTB.Name = "ReqLayers_ManzIDTB";
            ReqLayers_ManzIDTB.Size = new Size(379, 20);
            ReqLayers_ManzIDTB.TabIndex = 7;
            // 
            // ReqLayers_ManzIDL
            // 
            ReqLayers_ManzIDL.AutoSize = true;
            ReqLayers_ManzIDL.Location = new Point(8, 113);
            ReqLayers_ManzIDL.Name = "ReqLayers_ManzIDL";
            ReqLayers_ManzIDL.Size = new Size(187, 13);
            ReqLayers_ManzIDL.TabIndex = 6;
            ReqLayers_ManzIDL.Text = "Nombre de la Capa IDs de Manzanas:";
            // 
            // ReqLayers_ManzTB
            // 
            ReqLayers_ManzTB.Location = new Point(201, 84);
            ReqLayers_ManzTB.Name = "ReqLayers_ManzTB";
            ReqLayers_ManzTB.Size = new Size(379, 20);
            ReqLayers_ManzTB.TabIndex = 5;
            // 
            // ReqLayers_ManzL
            // 
            ReqLayers_ManzL.AutoSize = true;
            ReqLayers_ManzL.Location = new Point(8, 87);
            ReqLayers_ManzL.Name = "ReqLayers_ManzL";
            ReqLayers_ManzL.Size = new Size(153, 13);
            ReqLayers_ManzL.TabIndex = 4;
            ReqLayers_ManzL.Text = "Nombre de la Capa Manzanas:";
            // 
            // ReqLayers_PredIDTB
            // 
            ReqLayers_PredIDTB.Location = new Point(201, 32);
            ReqLayers_PredIDTB.Name = "ReqLayers_PredIDTB";
            ReqLayers_PredIDTB.Size = new Size(379, 20);
            ReqLayers_PredIDTB.TabIndex = 3;
            // 
            // ReqLayers_PredIDL
            // 
            ReqLayers_PredIDL.AutoSize = true;
            ReqLayers_PredIDL.Location = new Point(8, 35);
            ReqLayers_PredIDL.Name = "ReqLayers_PredIDL";
            ReqLayers_PredIDL.Size = new Size(173, 13);
            ReqLayers_PredIDL.TabIndex = 2;
            ReqLayers_PredIDL.Text = "Nombre de la Capa IDs de Predios:";
            // 
            // ReqLayers_PredTB
            // 
            ReqLayers_PredTB.Location = new Point(201, 6);
            ReqLayers_PredTB.Name = "ReqLayers_PredTB";
            ReqLayers_PredTB.Size = new Size(379, 20);
            ReqLayers_PredTB.TabIndex = 1;
            // 
            // ReqLayers_PredL
            // 
            ReqLayers_PredL.AutoSize = true;
            ReqLayers_PredL.Location = new Point(8, 9);
            ReqLayers_PredL.Name = "ReqLayers_PredL";
            ReqLayers_PredL.Size = new Size(139, 13);
            ReqLayers_PredL.TabIndex = 0;
            ReqLayers_PredL.Text = "Nombre de la Capa Predios:";
            // 
            // DescrTP
            // 
            DescrTP.BackColor = SystemColors.Control;
            DescrTP.Controls.Add(DescrOptionsGB);
            DescrTP.Controls.Add(DescrParamsGB);
            DescrTP.Location = new Point(4, 22);
            DescrTP.Name = "DescrTP";
            DescrTP.Padding = new Padding(3);
            DescrTP.Size = new Size(588, 346);
            DescrTP.TabIndex = 2;
            DescrTP.Text = "Descripciones";
            // 
            // DescrOptionsGB
            // 
            DescrOptionsGB.Controls.Add(Descr_PDO_Col_RumbChB);
            DescrOptionsGB.Controls.Add(Descr_PDO_Col_SegChB);
            DescrOptionsGB.Controls.Add(Descr_PDO_Descr_EdgeCurvChB);
            DescrOptionsGB.Controls.Add(Descr_PDO_Descr_VertCurvChB);
            DescrOptionsGB.Controls.Add(Descr_PDO_Descr_CurvChB);
            DescrOptionsGB.Controls.Add(Descr_PDO_Num_StrChB);
            DescrOptionsGB.Controls.Add(Descr_PDO_Descr_DefB);
            DescrOptionsGB.Controls.Add(Descr_PDO_Descr_EdgeChB);
            DescrOptionsGB.Controls.Add(Descr_PDO_Descr_VertChB);
            DescrOptionsGB.Dock = DockStyle.Fill;
            DescrOptionsGB.Location = new Point(3, 209);
            DescrOptionsGB.Name = "DescrOptionsGB";
            DescrOptionsGB.Size = new Size(582, 134);
            DescrOptionsGB.TabIndex = 1;
            DescrOptionsGB.TabStop = false;
            DescrOptionsGB.Text = " Opciones ";
            // 
            // Descr_PDO_Descr_EdgeCurvChB
            // 
            Descr_PDO_Descr_EdgeCurvChB.AutoSize = true;
            Descr_PDO_Descr_EdgeCurvChB.Location = new Point(123, 42);
            Descr_PDO_Descr_EdgeCurvChB.Name = "Descr_PDO_Descr_EdgeCurvChB";
            Descr_PDO_Descr_EdgeCurvChB.Size = new Size(149, 17);
            Descr_PDO_Descr_EdgeCurvChB.TabIndex = 3;
            Descr_PDO_Descr_EdgeCurvChB.Text = "Incluir Referencia a Curva";
            Descr_PDO_Descr_EdgeCurvChB.UseVisualStyleBackColor = true;
            Descr_PDO_Descr_EdgeCurvChB.CheckedChanged += Descr_PDO_Descr_EdgeCurvChB_CheckedChanged;
            // 
            // Descr_PDO_Descr_VertCurvChB
            // 
            Descr_PDO_Descr_VertCurvChB.AutoSize = true;
            Descr_PDO_Descr_VertCurvChB.Location = new Point(123, 19);
            Descr_PDO_Descr_VertCurvChB.Name = "Descr_PDO_Descr_VertCurvChB";
            Descr_PDO_Descr_VertCurvChB.Size = new Size(171, 17);
            Descr_PDO_Descr_VertCurvChB.TabIndex = 1;
            Descr_PDO_Descr_VertCurvChB.Text = "Incluir Referencia(s) a Curva(s)";
            Descr_PDO_Descr_VertCurvChB.UseVisualStyleBackColor = true;
            Descr_PDO_Descr_VertCurvChB.CheckedChanged += Descr_PDO_Descr_VertCurvChB_CheckedChanged;
            // 
            // Descr_PDO_Descr_CurvChB
            // 
            Descr_PDO_Descr_CurvChB.AutoSize = true;
            Descr_PDO_Descr_CurvChB.Location = new Point(9, 65);
            Descr_PDO_Descr_CurvChB.Name = "Descr_PDO_Descr_CurvChB";
            Descr_PDO_Descr_CurvChB.Size = new Size(103, 17);
            Descr_PDO_Descr_CurvChB.TabIndex = 4;
            Descr_PDO_Descr_CurvChB.Text = "Describir Curvas";
            Descr_PDO_Descr_CurvChB.UseVisualStyleBackColor = true;
            Descr_PDO_Descr_CurvChB.CheckedChanged += Descr_PDO_Descr_CurvChB_CheckedChanged;
            // 
            // Descr_PDO_Num_StrChB
            // 
            Descr_PDO_Num_StrChB.AutoSize = true;
            Descr_PDO_Num_StrChB.Location = new Point(300, 65);
            Descr_PDO_Num_StrChB.Name = "Descr_PDO_Num_StrChB";
            Descr_PDO_Num_StrChB.Size = new Size(116, 17);
            Descr_PDO_Num_StrChB.TabIndex = 7;
            Descr_PDO_Num_StrChB.Text = "Números con Letra";
            Descr_PDO_Num_StrChB.UseVisualStyleBackColor = true;
            Descr_PDO_Num_StrChB.CheckedChanged += Descr_PDO_Num_StrChB_CheckedChanged;
            // 
            // Descr_PDO_Descr_DefB
            // 
            Descr_PDO_Descr_DefB.Cursor = Cursors.Hand;
            Descr_PDO_Descr_DefB.Location = new Point(502, 15);
            Descr_PDO_Descr_DefB.Name = "Descr_PDO_Descr_DefB";
            Descr_PDO_Descr_DefB.Size = new Size(75, 23);
            Descr_PDO_Descr_DefB.TabIndex = 8;
            Descr_PDO_Descr_DefB.Text = "Por Omisión";
            Descr_PDO_Descr_DefB.UseVisualStyleBackColor = true;
            Descr_PDO_Descr_DefB.Click += Descr_PDO_Descr_DefB_Click;
            // 
            // Descr_PDO_Descr_EdgeChB
            // 
            Descr_PDO_Descr_EdgeChB.AutoSize = true;
            Descr_PDO_Descr_EdgeChB.Location = new Point(9, 42);
            Descr_PDO_Descr_EdgeChB.Name = "Descr_PDO_Descr_EdgeChB";
            Descr_PDO_Descr_EdgeChB.Size = new Size(99, 17);
            Descr_PDO_Descr_EdgeChB.TabIndex = 2;
            Descr_PDO_Descr_EdgeChB.Text = "Describir Lados";
            Descr_PDO_Descr_EdgeChB.UseVisualStyleBackColor = true;
            Descr_PDO_Descr_EdgeChB.CheckedChanged += Descr_PDO_Descr_EdgeChB_CheckedChanged;
            // 
            // Descr_PDO_Descr_VertChB
            // 
            Descr_PDO_Descr_VertChB.AutoSize = true;
            Descr_PDO_Descr_VertChB.Location = new Point(9, 19);
            Descr_PDO_Descr_VertChB.Name = "Descr_PDO_Descr_VertChB";
            Descr_PDO_Descr_VertChB.Size = new Size(108, 17);
            Descr_PDO_Descr_VertChB.TabIndex = 0;
            Descr_PDO_Descr_VertChB.Text = "Describir Vértices";
            Descr_PDO_Descr_VertChB.UseVisualStyleBackColor = true;
            Descr_PDO_Descr_VertChB.CheckedChanged += Descr_PDO_Descr_VertChB_CheckedChanged;
            // 
            // DescrParamsGB
            // 
            DescrParamsGB.Controls.Add(Descr_PDP_MaxR_CurveL);
            DescrParamsGB.Controls.Add(Descr_PDP_MaxR_CurveTB);
            DescrParamsGB.Controls.Add(Descr_PDP_TolFit_CurveL);
            DescrParamsGB.Controls.Add(Descr_PDP_TolFit_CurveTB);
            DescrParamsGB.Controls.Add(Descr_PDP_TolCount_CurveL);
            DescrParamsGB.Controls.Add(Descr_PDP_TolCount_CurveTB);
            DescrParamsGB.Controls.Add(Descr_PDP_TolLen_CurveL);
            DescrParamsGB.Controls.Add(Descr_PDP_TolLen_CurveTB);
            DescrParamsGB.Controls.Add(Descr_PDPApplyB);
            DescrParamsGB.Controls.Add(Descr_PDPDefB);
            DescrParamsGB.Controls.Add(Descr_PDP_TolDist_OtherL);
            DescrParamsGB.Controls.Add(Descr_PDP_TolDist_OtherTB);
            DescrParamsGB.Controls.Add(Descr_PDP_TolDist_CallL);
            DescrParamsGB.Controls.Add(Descr_PDP_TolDist_CallTB);
            DescrParamsGB.Controls.Add(Descr_PDP_TolDist_PredL);
            DescrParamsGB.Controls.Add(Descr_PDP_TolDist_PredTB);
            DescrParamsGB.Controls.Add(Descr_PDP_TolDist_BufferL);
            DescrParamsGB.Controls.Add(Descr_PDP_TolDist_BufferTB);
            DescrParamsGB.Dock = DockStyle.Top;
            DescrParamsGB.Location = new Point(3, 3);
            DescrParamsGB.Name = "DescrParamsGB";
            DescrParamsGB.Size = new Size(582, 206);
            DescrParamsGB.TabIndex = 0;
            DescrParamsGB.TabStop = false;
            DescrParamsGB.Text = " Parámetros ";
            // 
            // Descr_PDP_MaxR_CurveL
            // 
            Descr_PDP_MaxR_CurveL.AutoSize = true;
            Descr_PDP_MaxR_CurveL.Location = new Point(6, 183);
            Descr_PDP_MaxR_CurveL.Name = "Descr_PDP_MaxR_CurveL";
            Descr_PDP_MaxR_CurveL.Size = new Size(184, 13);
            Descr_PDP_MaxR_CurveL.TabIndex = 14;
            Descr_PDP_MaxR_CurveL.Text = "Curvas, Máximo Radio del Círculo, m:";
            // 
            // Descr_PDP_MaxR_CurveTB
            // 
            Descr_PDP_MaxR_CurveTB.Location = new Point(197, 180);
            Descr_PDP_MaxR_CurveTB.Name = "Descr_PDP_MaxR_CurveTB";
            Descr_PDP_MaxR_CurveTB.Size = new Size(100, 20);
            Descr_PDP_MaxR_CurveTB.TabIndex = 15;
            // 
            // Descr_PDP_TolFit_CurveL
            // 
            Descr_PDP_TolFit_CurveL.AutoSize = true;
            Descr_PDP_TolFit_CurveL.Location = new Point(6, 161);
            Descr_PDP_TolFit_CurveL.Name = "Descr_PDP_TolFit_CurveL";
            Descr_PDP_TolFit_CurveL.Size = new Size(169, 13);
            Descr_PDP_TolFit_CurveL.TabIndex = 12;
            Descr_PDP_TolFit_CurveL.Text = "Curvas, Tolerancia Desviación, m:";
            // 
            // Descr_PDP_TolFit_CurveTB
            // 
            Descr_PDP_TolFit_CurveTB.Location = new Point(197, 158);
            Descr_PDP_TolFit_CurveTB.Name = "Descr_PDP_TolFit_CurveTB";
            Descr_PDP_TolFit_CurveTB.Size = new Size(100, 20);
            Descr_PDP_TolFit_CurveTB.TabIndex = 13;
            // 
            // Descr_PDP_TolCount_CurveL
            // 
            Descr_PDP_TolCount_CurveL.AutoSize = true;
            Descr_PDP_TolCount_CurveL.Location = new Point(6, 139);
            Descr_PDP_TolCount_CurveL.Name = "Descr_PDP_TolCount_CurveL";
            Descr_PDP_TolCount_CurveL.Size = new Size(171, 13);
            Descr_PDP_TolCount_CurveL.TabIndex = 10;
            Descr_PDP_TolCount_CurveL.Text = "Curvas, Mínimo Número de Lados:";
            // 
            // Descr_PDP_TolCount_CurveTB
            // 
            Descr_PDP_TolCount_CurveTB.Location = new Point(197, 136);
            Descr_PDP_TolCount_CurveTB.Name = "Descr_PDP_TolCount_CurveTB";
            Descr_PDP_TolCount_CurveTB.Size = new Size(100, 20);
            Descr_PDP_TolCount_CurveTB.TabIndex = 11;
            // 
            // Descr_PDP_TolLen_CurveL
            // 
            Descr_PDP_TolLen_CurveL.AutoSize = true;
            Descr_PDP_TolLen_CurveL.Location = new Point(6, 117);
            Descr_PDP_TolLen_CurveL.Name = "Descr_PDP_TolLen_CurveL";
            Descr_PDP_TolLen_CurveL.Size = new Size(182, 13);
            Descr_PDP_TolLen_CurveL.TabIndex = 8;
            Descr_PDP_TolLen_CurveL.Text = "Curvas, Tolerancia Tamaño Lado, m:";
            // 
            // Descr_PDP_TolLen_CurveTB
            // 
            Descr_PDP_TolLen_CurveTB.Location = new Point(197, 114);
            Descr_PDP_TolLen_CurveTB.Name = "Descr_PDP_TolLen_CurveTB";
            Descr_PDP_TolLen_CurveTB.Size = new Size(100, 20);
            Descr_PDP_TolLen_CurveTB.TabIndex = 9;
            // 
            // Descr_PDPApplyB
            // 
            Descr_PDPApplyB.Cursor = Cursors.Hand;
            Descr_PDPApplyB.Location = new Point(502, 178);
            Descr_PDPApplyB.Name = "Descr_PDPApplyB";
            Descr_PDPApplyB.Size = new Size(75, 23);
            Descr_PDPApplyB.TabIndex = 17;
            Descr_PDPApplyB.Text = "Aplicar";
            Descr_PDPApplyB.UseVisualStyleBackColor = true;
            Descr_PDPApplyB.Click += Descr_PDPApplyB_Click;
            // 
            // Descr_PDPDefB
            // 
            Descr_PDPDefB.Cursor = Cursors.Hand;
            Descr_PDPDefB.Location = new Point(502, 17);
            Descr_PDPDefB.Name = "Descr_PDPDefB";
            Descr_PDPDefB.Size = new Size(75, 23);
            Descr_PDPDefB.TabIndex = 16;
            Descr_PDPDefB.Text = "Por Omisión";
            Descr_PDPDefB.UseVisualStyleBackColor = true;
            Descr_PDPDefB.Click += Descr_PDPDefB_Click;
            // 
            // Descr_PDP_TolDist_OtherL
            // 
            Descr_PDP_TolDist_OtherL.AutoSize = true;
            Descr_PDP_TolDist_OtherL.Location = new Point(6, 88);
            Descr_PDP_TolDist_OtherL.Name = "Descr_PDP_TolDist_OtherL";
            Descr_PDP_TolDist_OtherL.Size = new Size(175, 13);
            Descr_PDP_TolDist_OtherL.TabIndex = 6;
            Descr_PDP_TolDist_OtherL.Text = "Tolerancia de la Distancia Otros, m:";
            // 
            // Descr_PDP_TolDist_OtherTB
            // 
            Descr_PDP_TolDist_OtherTB.Location = new Point(197, 85);
            Descr_PDP_TolDist_OtherTB.Name = "Descr_PDP_TolDist_OtherTB";
            Descr_PDP_TolDist_OtherTB.Size = new Size(100, 20);
            Descr_PDP_TolDist_OtherTB.TabIndex = 7;
            // 
            // Descr_PDP_TolDist_CallL
            // 
            Descr_PDP_TolDist_CallL.AutoSize = true;
            Descr_PDP_TolDist_CallL.Location = new Point(6, 66);
            Descr_PDP_TolDist_CallL.Name = "Descr_PDP_TolDist_CallL";
            Descr_PDP_TolDist_CallL.Size = new Size(178, 13);
            Descr_PDP_TolDist_CallL.TabIndex = 4;
            Descr_PDP_TolDist_CallL.Text = "Tolerancia de la Distancia Calles, m:";
            // 
            // Descr_PDP_TolDist_CallTB
            // 
            Descr_PDP_TolDist_CallTB.Location = new Point(197, 63);
            Descr_PDP_TolDist_CallTB.Name = "Descr_PDP_TolDist_CallTB";
            Descr_PDP_TolDist_CallTB.Size = new Size(100, 20);
            Descr_PDP_TolDist_CallTB.TabIndex = 5;
            // 
            // Descr_PDP_TolDist_PredL
            // 
            Descr_PDP_TolDist_PredL.AutoSize = true;
            Descr_PDP_TolDist_PredL.Location = new Point(6, 44);
            Descr_PDP_TolDist_PredL.Name = "Descr_PDP_TolDist_PredL";
            Descr_PDP_TolDist_PredL.Size = new Size(185, 13);
            Descr_PDP_TolDist_PredL.TabIndex = 2;
            Descr_PDP_TolDist_PredL.Text = "Tolerancia de la Distancia Predios, m:";
            // 
            // Descr_PDP_TolDist_PredTB
            // 
            Descr_PDP_TolDist_PredTB.Location = new Point(197, 41);
            Descr_PDP_TolDist_PredTB.Name = "Descr_PDP_TolDist_PredTB";
            Descr_PDP_TolDist_PredTB.Size = new Size(100, 20);
            Descr_PDP_TolDist_PredTB.TabIndex = 3;
            // 
            // Descr_PDP_TolDist_BufferL
            // 
            Descr_PDP_TolDist_BufferL.AutoSize = true;
            Descr_PDP_TolDist_BufferL.Location = new Point(6, 22);
            Descr_PDP_TolDist_BufferL.Name = "Descr_PDP_TolDist_BufferL";
            Descr_PDP_TolDist_BufferL.Size = new Size(108, 13);
            Descr_PDP_TolDist_BufferL.TabIndex = 0;
            Descr_PDP_TolDist_BufferL.Text = "Tamaño del Búfer, m:";
            // 
            // Descr_PDP_TolDist_BufferTB
            // 
            Descr_PDP_TolDist_BufferTB.Location = new Point(197, 19);
            Descr_PDP_TolDist_BufferTB.Name = "Descr_PDP_TolDist_BufferTB";
            Descr_PDP_TolDist_BufferTB.Size = new Size(100, 20);
            Descr_PDP_TolDist_BufferTB.TabIndex = 1;
            // 
            // Descr_PDO_Col_SegChB
            // 
            Descr_PDO_Col_SegChB.AutoSize = true;
            Descr_PDO_Col_SegChB.Location = new Point(300, 19);
            Descr_PDO_Col_SegChB.Name = "Descr_PDO_Col_SegChB";
            Descr_PDO_Col_SegChB.Size = new Size(131, 17);
            Descr_PDO_Col_SegChB.TabIndex = 5;
            Descr_PDO_Col_SegChB.Text = "Colindancias por Lado";
            Descr_PDO_Col_SegChB.UseVisualStyleBackColor = true;
            Descr_PDO_Col_SegChB.CheckedChanged += Descr_PDO_Col_SegChB_CheckedChanged;
            // 
            // Descr_PDO_Col_RumbChB
            // 
            Descr_PDO_Col_RumbChB.AutoSize = true;
            Descr_PDO_Col_RumbChB.Location = new Point(300, 42);
            Descr_PDO_Col_RumbChB.Name = "Descr_PDO_Col_RumbChB";
            Descr_PDO_Col_RumbChB.Size = new Size(141, 17);
            Descr_PDO_Col_RumbChB.TabIndex = 6;
            Descr_PDO_Col_RumbChB.Text = "Colindancias por Rumbo";
            Descr_PDO_Col_RumbChB.UseVisualStyleBackColor = true;
            Descr_PDO_Col_RumbChB.CheckedChanged += Descr_PDO_Col_RumbChB_CheckedChanged;
            // 
            // PrefDlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(596, 372);
            this.Controls.Add(MainTC);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(600, 400);
            this.Name = "PrefDlg";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Preferencias";
            this.Load += PrefDlg_Load;
            MainTC.ResumeLayout(false);
            GenTP.ResumeLayout(false);
            GenTP.PerformLayout();
            ReqLayersTP.ResumeLayout(false);
            ReqLayersTP.PerformLayout();
            DescrTP.ResumeLayout(false);
            DescrOptionsGB.ResumeLayout(false);
            DescrOptionsGB.PerformLayout();
            DescrParamsGB.ResumeLayout(false);
            DescrParamsGB.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
