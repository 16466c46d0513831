using System.Drawing;

namespace Renlaza.AVS.Console.UI.Util
{
    /// <summary>
    /// Estilo compartido de la consola
    /// </summary>
    public static class StyleTemplate
    {
        public static readonly Color BackColor = Color.WhiteSmoke;
    }
}
