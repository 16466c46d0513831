// Stand-in for the Telerik UI for WinForms controls that the panel uses (not served): plain WinForms
// controls with the members that the designer code sets, and no Telerik look.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadButton : Button, ISupportInitialize
    {
        public bool AllowShowFocusCues { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The element tree's root: it only keeps what it is given.</summary>
    public class RootRadElement
    {
        public string AccessibleDescription { get; set; }
        public string AccessibleName { get; set; }
        public ContentAlignment Alignment { get; set; }
        public float AngleTransform { get; set; }
        public bool FlipText { get; set; }
        public string KeyTip { get; set; }
        public Padding Margin { get; set; }
        public Padding Padding { get; set; }
        public StringAlignment StringAlignment { get; set; }
        public string Text { get; set; }
        public Orientation TextOrientation { get; set; }
        public string ToolTipText { get; set; }
    }
}

namespace Telerik.WinControls.UI.Docking
{
    /// <summary>The docked document that holds a control.</summary>
    public class DocumentWindow : Panel
    {
    }
}

namespace Telerik.WinControls.Design
{
    public class ToolStripAddNewMenuItem : ToolStripMenuItem
    {
        public bool CustomOnClickHandler { get; set; }
        public ToolStripItemCollection ItemsToAddTo { get; set; }
        public System.Type NewItemType { get; set; }
        public bool ShouldInsertAfterCurrent { get; set; }
    }
}
