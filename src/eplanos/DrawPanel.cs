using System.Windows.Forms;

namespace ePlanos
{
    // Superficie de dibujo del plano: doble búfer para evitar parpadeo, y puede
    // recibir el foco para que le lleguen los eventos de la rueda del ratón.
    public class DrawPanel : Panel
    {
        public DrawPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.Selectable, true);
            TabStop = true;
        }
    }
}
