using System.Windows.Forms;

namespace Renlaza.AVS.Service.RemoteControl
{
    /// <summary>
    /// Forma de pantalla completa que contiene al control remoto
    /// </summary>
    public class FrmRemoteControl : Form
    {
        public FrmRemoteControl()
        {
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
        }

        public CtrRemoteControl CtrRemoteControl { get; set; }
    }
}
