using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Renlaza.AVS.Service.RemoteControl.Properties;
using Renlaza.AVS.Service.RemoteControl.WebReferenceCapture;

namespace Renlaza.AVS.Service.RemoteControl.Util
{
    /// <summary>
    /// Captura de auditoria: la imagen del control en pantalla va al servicio web del gateway
    /// </summary>
    public class CaptureUserControl
    {
        public void Shot(Control control, string serviceSessionId)
        {
            using (Bitmap image = new Bitmap(control.Width, control.Height))
            using (MemoryStream stream = new MemoryStream())
            using (CaptureService service = new CaptureService())
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, control.Size);
                }
                image.Save(stream, ImageFormat.Jpeg);
                service.Url = Settings.Default.WebReferenceCapture;
                service.SaveCapture(serviceSessionId, stream.ToArray());
            }
        }
    }
}
