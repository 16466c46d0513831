using System.Drawing;

namespace Renlaza.AVS.Service.RemoteControl.Properties
{
    /// <summary>
    /// Imagenes de la barra de herramientas: blank placeholders until the console's art is added.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap configuration { get { return new Bitmap(16, 16); } }
        internal static Bitmap close { get { return new Bitmap(16, 16); } }
        internal static Bitmap view { get { return new Bitmap(16, 16); } }
    }
}
