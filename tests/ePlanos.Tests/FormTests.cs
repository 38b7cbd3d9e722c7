/*
 * xUnit tests that drive the main window and the preferences dialog through their private
 * handlers: startup without the .pol file or the config file, the confirmations for close, exit
 * and about, the info panel buttons and its drag resize, and how preferences are checked, written
 * and reset. Message boxes are caught by Plano.AnsweringBoxes, which runs an action, answers each
 * box with the given result and returns their texts for the assertions. Settings are read back
 * through a new CfgMgr each time, so an assertion passes only when the value was written to
 * ePlanos.cfg.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ePlanos.Tests
{
    
    public class FormTests
    {
        [Fact]
        public void J1_Start_WithoutPolFile_SaysSoAndKeepsOpenOff()
        {
            Plano.NewWorkDir();
            // The config itself opens without error here, so the only message at startup concerns
            // the missing .pol file.
            Assert.Equal(0, new CfgMgr().Open());

            using (MainF MF = new MainF())
            {
                List<string> Boxes = Plano.AnsweringBoxes(DialogResult.OK, () => MF.Show());

                Assert.Equal(new[] { "Error al abrir Archivo ePlanos.pol." }, Boxes);
                // ReadPoly reports failure, and opening a plan stays disabled in both the menu and
                // the toolbar.
                Assert.False((bool)Plano.Call(MF, "ReadPoly"));
                Assert.False(Plano.Get<ToolStripMenuItem>(MF, "File_OpenMI").Enabled);
                Assert.False(Plano.Get<ToolStripButton>(MF, "File_OpenTB").Enabled);
                // The main menu stays visible after the failed startup.
                Assert.True(Plano.Get<MenuStrip>(MF, "MainMS").Visible);
            }
        }

        [Fact]
        public void J1_Start_WithoutConfig_ReportsTheConfigError()
        {
            // Only the config file is removed from the fresh working directory.
            System.IO.File.Delete(System.IO.Path.Combine(Plano.NewWorkDir(), "ePlanos.cfg"));

            using (MainF MF = new MainF())
            {
                List<string> Boxes = Plano.AnsweringBoxes(DialogResult.OK, () => MF.Show());

                Assert.Single(Boxes);
                // The message starts with a general line and then names the missing file after a
                // newline.
                Assert.StartsWith("Error leyendo el Archivo de Configuración:\nNo se encontró el Archivo ePlanos.cfg", Boxes[0]);
                // Without a config the preferences item stays disabled.
                Assert.False(Plano.Get<ToolStripMenuItem>(MF, "File_PrefMI").Enabled);
            }
        }

        [Fact]
        public void J11_CloseExitAndAbout_AskFirst()
        {
            Plano.NewWorkDir();
            using (MainF MF = new MainF())
            {
                MF.Text = "ePlanos [plano.dxf]";
                // Answering No keeps the plan open, so the title is unchanged; answering Yes
                // closes it and the title drops the file name.
                Plano.AnsweringBoxes(DialogResult.No, () => Plano.Call(MF, "File_CloseMI_Click", null, System.EventArgs.Empty));
                Assert.Equal("ePlanos [plano.dxf]", MF.Text);
                List<string> Boxes = Plano.AnsweringBoxes(DialogResult.Yes, () => Plano.Call(MF, "File_CloseMI_Click", null, System.EventArgs.Empty));
                Assert.Equal(new[] { "Cerrar: está seguro(a)?" }, Boxes);
                Assert.Equal("ePlanos", MF.Text);

                // Cancel starts false; answering No to the exit question must set it to true.
                FormClosingEventArgs Args = new FormClosingEventArgs(CloseReason.UserClosing, false);
                Boxes = Plano.AnsweringBoxes(DialogResult.No, () => Plano.Call(MF, "MainF_FormClosing", MF, Args));
                Assert.Equal(new[] { "Salir: está seguro(a)?" }, Boxes);
                Assert.True(Args.Cancel);
                // A fresh argument object is needed because the one before was left with Cancel
                // set.
                Args = new FormClosingEventArgs(CloseReason.UserClosing, false);
                Plano.AnsweringBoxes(DialogResult.Yes, () => Plano.Call(MF, "MainF_FormClosing", MF, Args));
                Assert.False(Args.Cancel);

                Boxes = Plano.AnsweringBoxes(DialogResult.OK, () => Plano.Call(MF, "Help_AboutMI_Click", null, System.EventArgs.Empty));
                // The about box opens with the program name and version.
                Assert.StartsWith("ePlanos, Versión 1.7", Boxes[0]);
            }
        }

        [Fact]
        public void J7_InfoPanel_ButtonsAndDragResize()
        {
            Plano.NewWorkDir();
            using (MainF MF = new MainF())
            {
                SizeablePanel InfoP = Plano.Get<SizeablePanel>(MF, "InfoP");
                DrawPanel MainDP = Plano.Get<DrawPanel>(MF, "MainDP");

                Plano.Call(MF, "Info_MaxB_Click", null, System.EventArgs.Empty);
                // Maximize makes the info panel the size of the drawing panel; horizontal gives
                // full width and a third of the height.
                Assert.Equal(MainDP.Size, InfoP.Size);
                Plano.Call(MF, "Info_HorzB_Click", null, System.EventArgs.Empty);
                Assert.Equal(new Size(MainDP.Width, MainDP.Height / 3), InfoP.Size);
                Plano.Call(MF, "Info_MinB_Click", null, System.EventArgs.Empty);
                // Minimize leaves a 25 by 150 panel.
                Assert.Equal(new Size(25, 150), InfoP.Size);

                // Arrastrar el borde derecho 100 píxeles lo ensancha:
                int nX = InfoP.ClientSize.Width - 2;
                Plano.Call(InfoP, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, nX, 40, 0));
                Plano.Call(InfoP, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, nX + 100, 40, 0));
                Plano.Call(InfoP, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, nX + 100, 40, 0));
                Assert.Equal(new Size(125, 150), InfoP.Size);

                Plano.Call(MF, "Info_CloseB_Click", null, System.EventArgs.Empty);
                // The close button hides the panel.
                Assert.False(InfoP.Visible);
            }
        }

        [Fact]
        public void J10_Preferences_ApplyValidateAndRestoreDefaults()
        {
            Plano.NewWorkDir();
            CfgMgr Cfg = Plano.OpenCfg();
            // The dialog is shown with the config and null for its other three arguments.
            using (PrefDlg Dlg = new PrefDlg(Cfg, null, null, null))
            {
                Dlg.Show();
                TextBox BufferTB = Plano.Get<TextBox>(Dlg, "Descr_PDP_TolDist_BufferTB");
                TextBox CountTB = Plano.Get<TextBox>(Dlg, "Descr_PDP_TolCount_CurveTB");
                // The buffer box starts at its default of 0.1.
                Assert.Equal(0.1, double.Parse(BufferTB.Text));

                // Un parámetro aplicado se escribe y otro CfgMgr lo lee:
                BufferTB.Text = (0.25).ToString();
                CountTB.Text = "5";
                Plano.Call(Dlg, "Descr_PDPApplyB_Click", null, System.EventArgs.Empty);
                // A new CfgMgr reads the file, which shows that Apply wrote both values.
                Assert.Equal(0.25, Plano.OpenCfg().GetPDP_TolDist_Buffer());
                Assert.Equal(5, Plano.OpenCfg().GetPDP_TolCount_Curve());

                // Valores inválidos: se rechazan con su mensaje y no se escriben:
                BufferTB.Text = "abc";
                // Text that is not a number is refused with its own message.
                List<string> Boxes = Plano.AnsweringBoxes(DialogResult.OK, () => Plano.Call(Dlg, "Descr_PDPApplyB_Click", null, System.EventArgs.Empty));
                Assert.Equal(new[] { "Tamaño del Búfer no es un número válido." }, Boxes);
                BufferTB.Text = "0";
                Boxes = Plano.AnsweringBoxes(DialogResult.OK, () => Plano.Call(Dlg, "Descr_PDPApplyB_Click", null, System.EventArgs.Empty));
                Assert.Equal(new[] { "Tamaño del Búfer debe ser mayor a cero." }, Boxes);
                // The buffer is set back to a valid 1 so that only the side count, which must be
                // greater than one, is reported.
                BufferTB.Text = "1";
                CountTB.Text = "1";
                Boxes = Plano.AnsweringBoxes(DialogResult.OK, () => Plano.Call(Dlg, "Descr_PDPApplyB_Click", null, System.EventArgs.Empty));
                Assert.Equal(new[] { "Curvas, Mínimo Número de Lados debe ser mayor a uno." }, Boxes);
                // None of the refused values reached the file; the buffer is still the 0.25
                // applied before.
                Assert.Equal(0.25, Plano.OpenCfg().GetPDP_TolDist_Buffer());

                // Una opción se escribe al marcarla; los botones de valores por defecto los restauran:
                Plano.Get<CheckBox>(Dlg, "Descr_PDO_Num_StrChB").Checked = true;
                Assert.True(Plano.OpenCfg().GetPDO_Num_Str());
                // The two default buttons restore the buffer to 0.1, the curve side count to 3 and
                // numbers in words to off, both on screen and in the file.
                Plano.Call(Dlg, "Descr_PDPDefB_Click", null, System.EventArgs.Empty);
                Plano.Call(Dlg, "Descr_PDO_Descr_DefB_Click", null, System.EventArgs.Empty);
                Assert.Equal(0.1, double.Parse(BufferTB.Text));
                Assert.Equal(0.1, Plano.OpenCfg().GetPDP_TolDist_Buffer());
                Assert.Equal(3, Plano.OpenCfg().GetPDP_TolCount_Curve());
                Assert.False(Plano.OpenCfg().GetPDO_Num_Str());

                // Nombres de las capas requeridas:
                Plano.Get<TextBox>(Dlg, "ReqLayers_PredTB").Text = "PREDIOS";
                // The required layer names are written by their own Apply button.
                Plano.Call(Dlg, "ReqLayers_ApplyB_Click", null, System.EventArgs.Empty);
                string sPred, sPredID, sManz, sManzID, sCall, sCallID;
                Plano.OpenCfg().GetRLNs(out sPred, out sPredID, out sManz, out sManzID, out sCall, out sCallID);
                Assert.Equal("PREDIOS", sPred);
            }
        }

        [Fact]
        public void J10_Config_BadValueIsAnError()
        {
            string sDir = Plano.NewWorkDir();
            string sCfg = System.IO.Path.Combine(sDir, "ePlanos.cfg");
            // The value of one key is replaced by text that is not a number.
            System.IO.File.WriteAllText(sCfg, System.IO.File.ReadAllText(sCfg).Replace("PDP_TOLDIST_CALL=15", "PDP_TOLDIST_CALL=x"));

            CfgMgr Cfg = new CfgMgr();
            int nErr = Cfg.Open();
            Assert.NotEqual(0, nErr);
            // Open then returns an error code whose message reports the bad value.
            Assert.Equal("Un valor del Archivo ePlanos.cfg no es válido.", Cfg.GetErrStr(nErr));
        }
    }
}
