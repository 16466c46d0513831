using System.Drawing;
using System.Windows.Forms;

namespace Renlaza.AVS.Service.RemoteControl
{
    /// <summary>
    /// Ventana flotante con la barra de herramientas en pantalla completa
    /// </summary>
    public class FrmTool : Form
    {
        public FrmTool()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(160, 25);
            Location = new Point((Screen.PrimaryScreen.Bounds.Width - Width) / 2, 0);
        }
    }
}
