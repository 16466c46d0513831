using Telerik.WinControls.UI.Docking;

namespace Renlaza.AVS.Console.UI.Util
{
    /// <summary>
    /// Contenedor de documentos de la consola (docking)
    /// </summary>
    public interface IControlContainer
    {
        void CloseDocument(DocumentWindow document);
    }
}
