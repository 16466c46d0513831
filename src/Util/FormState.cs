using System.Drawing;
using System.Windows.Forms;

namespace Renlaza.AVS.Service.RemoteControl.Util
{
    /// <summary>
    /// Guarda el estado de una forma para llevarla a pantalla completa y regresarla
    /// </summary>
    public class FormState
    {
        private FormBorderStyle borderStyle;
        private FormWindowState windowState;
        private Rectangle bounds;
        private bool topMost;

        public void Maximize(Form form)
        {
            borderStyle = form.FormBorderStyle;
            windowState = form.WindowState;
            bounds = form.Bounds;
            topMost = form.TopMost;

            form.WindowState = FormWindowState.Normal;
            form.FormBorderStyle = FormBorderStyle.None;
            form.TopMost = true;
            form.Bounds = Screen.FromControl(form).Bounds;
        }

        public void Restore(Form form)
        {
            form.WindowState = windowState;
            form.FormBorderStyle = borderStyle;
            form.TopMost = topMost;
            form.Bounds = bounds;
        }
    }
}
