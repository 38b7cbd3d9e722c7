/*
 * Starts the Windows Forms application on a single-threaded apartment thread and runs the main
 * form MainF until it closes.
 */
using System;
using System.Windows.Forms;

namespace ePlanos
{
    static class Program
    {
        // Punto de entrada de la aplicación:
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainF());
        }
    }
}
