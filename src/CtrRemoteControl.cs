/*
 * Hosts a remote-desktop viewer ActiveX control inside a docked document window and wraps its
 * session lifecycle, with a toolbar for key sequences, remote input, color depth, view mode and
 * full screen. The constructor copies gateway, proxy, SSL and session settings onto the viewer and
 * subscribes to its start and terminate events, and StartSession then opens the connection. Viewer
 * events can arrive off the UI thread, so their handlers marshal back with Invoke before enabling
 * the toolbar or tearing down. Full screen moves this control into a new FrmRemoteControl and the
 * toolbar into an owned FrmTool, and leaving full screen moves both back. Teardown leaves full
 * screen first and then asks the docking container to close the document, and most handlers pass
 * exceptions to the Enterprise Library policy and show a message box instead of rethrowing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Renlaza.AVS.Service.RemoteControl.Properties;
using Renlaza.AVS.Service.RemoteControl.Util;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Unity;
using Renlaza.AVS.Console.UI.Util;
using Telerik.WinControls.UI.Docking;
using Renlaza.AVS.Common.Interfaces.Business.Console;
using Renlaza.AVS.Common.Util;

namespace Renlaza.AVS.Service.RemoteControl
{
    /// <summary>
    /// The expected call order is: construct, call assignController and set AgentsessionId and
    /// BaseForm, then call StartSession. The viewer's start and terminate events then drive the
    /// toolbar state and the teardown.
    /// </summary>
    public class CtrRemoteControl : UserControl
    {
        /// <summary>
        /// Owns the timer, which is created with this container, so Dispose releases the timer
        /// through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripDropDownButton tsddOptions;
        private System.Windows.Forms.ToolStripMenuItem tsmiEnableVisualControl;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem tsmiSendCtrlAltDel;
        private System.Windows.Forms.ToolStripMenuItem tsmiSendCtrlEsc;
        private System.Windows.Forms.ToolStripDropDownButton tsddView;
        private System.Windows.Forms.ToolStripMenuItem tsmiRefresh;
        private System.Windows.Forms.ToolStripMenuItem tsmiFullScreen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorView;
        private Telerik.WinControls.Design.ToolStripAddNewMenuItem tsmiColorLevel;
        private System.Windows.Forms.ToolStripMenuItem tsmi8Colors;
        private System.Windows.Forms.ToolStripMenuItem tsmi64Colors;
        private System.Windows.Forms.ToolStripMenuItem tsmi256Colors;
        private System.Windows.Forms.ToolStripMenuItem tsmiFullColor;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorConfig;
        private System.Windows.Forms.ToolStripMenuItem tsmiConfiguration;
        private System.Windows.Forms.ToolStripMenuItem tsmiTransfer;
        private Telerik.WinControls.UI.RadButton btnFullScreen;
        /// <summary>
        /// The ActiveX viewer that does the connecting and drawing. CloseControl disposes it and
        /// sets it to null, and any member used after that throws.
        /// </summary>
        private AxAVSServiceRFBLib.AxIRFBViewer actualViewer;
        private System.Windows.Forms.ToolStripMenuItem tsmiClose;
        /// <summary>
        /// Ticks every 1000 ms unless audit mode replaces the interval. It is started only in
        /// OnStartSession and only when isAudit is true.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorRefresh;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewMode;
        private System.Windows.Forms.ToolStripMenuItem tsmiDisableInputOutput;
        private System.Windows.Forms.ToolStripMenuItem tsmiEnableInputOutput;

        /// <summary>
        ///  Forma que mantiene el estado anterior para full screen
        /// </summary>
        private FormState formState = new FormState();

        /// <summary>
        ///  Atributo que almacena el serviceSessionId recibido en el constructor
        /// </summary>
        private string serviceSessionId = string.Empty;
        /// <summary>
        /// Comes from SessionConfig.IsAudit. It decides both the timer interval and whether the
        /// timer runs at all.
        /// </summary>
        private bool isAudit;

        /// <summary>
        ///  Declaracion para la pantalla completa
        /// </summary>
        private FrmRemoteControl frmRemoteControl;
        /// <summary>
        /// Holds the toolbar while in full screen. It is null until the first full-screen entry,
        /// and each new entry builds a new instance.
        /// </summary>
        private FrmTool frmTool;

        /// <summary>
        /// Formulario internos
        /// </summary>
        private DocumentWindow baseForm;

        /// <summary>
        /// Interfaz de componente en docking
        /// </summary>
        private IControlContainer container;
        /// <summary>
        /// Filled by assignController and used only to resolve the sender controller.
        /// </summary>
        private IUnityContainer containerunity;

        /// <summary>
        /// The id passed to the remote-input enable and disable requests. It must be set before
        /// those menu items are clicked.
        /// </summary>
        private string agentsessionId;
        /// <summary>
        /// Resolved in assignController. The input menu handlers call it with no null check and no
        /// try block, so assignController must run before those items are used.
        /// </summary>
        private ISenderBusinessController senderBusinessController;

        /// <summary>
        /// This delegate and the two below let OnStartSession, OnTerminateSession and CloseForm
        /// re-enter themselves on the UI thread through Invoke.
        /// </summary>
        private delegate void OnStartSessionDelegate();
        private delegate void OnTerminateSessionDelegate();
        private delegate void CloseFormDelegate();

        #region " Protected methods "
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child controls are released by base.Dispose through the Controls collection. Only
            // the non-visual components, such as the timer, need this explicit call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region " Windows Form Designer generated code "
        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CtrRemoteControl));
            this.btnFullScreen = new Telerik.WinControls.UI.RadButton();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsddOptions = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiEnableVisualControl = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSendCtrlAltDel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSendCtrlEsc = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDisableInputOutput = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEnableInputOutput = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorConfig = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiConfiguration = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiClose = new System.Windows.Forms.ToolStripMenuItem();
            this.tsddView = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorRefresh = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiFullScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewMode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorView = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiColorLevel = new Telerik.WinControls.Design.ToolStripAddNewMenuItem();
            this.tsmi8Colors = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi64Colors = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi256Colors = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFullColor = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.actualViewer = new AxAVSServiceRFBLib.AxIRFBViewer();
            this.timer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.btnFullScreen)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actualViewer)).BeginInit();
            this.SuspendLayout();
            // 
            // btnFullScreen
            // 
            this.btnFullScreen.AccessibleDescription = null;
            this.btnFullScreen.AccessibleName = null;
            this.btnFullScreen.AllowShowFocusCues = true;
            resources.ApplyResources(this.btnFullScreen, "btnFullScreen");
            this.btnFullScreen.BackColor = System.Drawing.Color.Transparent;
            this.btnFullScreen.BackgroundImage = null;
            this.btnFullScreen.Font = null;
            this.btnFullScreen.Name = "btnFullScreen";
            // 
            // 
            // 
            this.btnFullScreen.RootElement.AccessibleDescription = resources.GetString("btnFullScreen.RootElement.AccessibleDescription");
            this.btnFullScreen.RootElement.AccessibleName = resources.GetString("btnFullScreen.RootElement.AccessibleName");
            this.btnFullScreen.RootElement.Alignment = ((System.Drawing.ContentAlignment)(resources.GetObject("btnFullScreen.RootElement.Alignment")));
            this.btnFullScreen.RootElement.AngleTransform = ((float)(resources.GetObject("btnFullScreen.RootElement.AngleTransform")));
            this.btnFullScreen.RootElement.FlipText = ((bool)(resources.GetObject("btnFullScreen.RootElement.FlipText")));
            this.btnFullScreen.RootElement.KeyTip = resources.GetString("btnFullScreen.RootElement.KeyTip");
            this.btnFullScreen.RootElement.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("btnFullScreen.RootElement.Margin")));
            this.btnFullScreen.RootElement.Padding = ((System.Windows.Forms.Padding)(resources.GetObject("btnFullScreen.RootElement.Padding")));
            this.btnFullScreen.RootElement.StringAlignment = ((System.Drawing.StringAlignment)(resources.GetObject("btnFullScreen.RootElement.StringAlignment")));
            this.btnFullScreen.RootElement.Text = resources.GetString("btnFullScreen.RootElement.Text");
            this.btnFullScreen.RootElement.TextOrientation = ((System.Windows.Forms.Orientation)(resources.GetObject("btnFullScreen.RootElement.TextOrientation")));
            this.btnFullScreen.RootElement.ToolTipText = null;
            this.btnFullScreen.Click += new System.EventHandler(this.btnFullScreen_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.AccessibleDescription = null;
            this.toolStrip.AccessibleName = null;
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip.BackgroundImage = null;
            this.toolStrip.Font = null;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsddOptions,
            this.tsddView});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.MouseHover += new System.EventHandler(this.toolStrip_MouseHover);
            this.toolStrip.MouseLeave += new System.EventHandler(this.toolStrip_MouseLeave);
            // 
            // tsddOptions
            // 
            this.tsddOptions.AccessibleDescription = null;
            this.tsddOptions.AccessibleName = null;
            resources.ApplyResources(this.tsddOptions, "tsddOptions");
            this.tsddOptions.BackgroundImage = null;
            this.tsddOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiEnableVisualControl,
            this.tsmiTransfer,
            this.toolStripSeparator,
            this.tsmiSendCtrlAltDel,
            this.tsmiSendCtrlEsc,
            this.tsmiDisableInputOutput,
            this.tsmiEnableInputOutput,
            this.toolStripSeparatorConfig,
            this.tsmiConfiguration,
            this.tsmiClose});
            this.tsddOptions.Image = global::Renlaza.AVS.Service.RemoteControl.Properties.Resources.configuration;
            this.tsddOptions.Name = "tsddOptions";
            // 
            // tsmiEnableVisualControl
            // 
            this.tsmiEnableVisualControl.AccessibleDescription = null;
            this.tsmiEnableVisualControl.AccessibleName = null;
            resources.ApplyResources(this.tsmiEnableVisualControl, "tsmiEnableVisualControl");
            this.tsmiEnableVisualControl.BackColor = System.Drawing.Color.Transparent;
            this.tsmiEnableVisualControl.BackgroundImage = null;
            this.tsmiEnableVisualControl.Name = "tsmiEnableVisualControl";
            this.tsmiEnableVisualControl.ShortcutKeyDisplayString = null;
            this.tsmiEnableVisualControl.Click += new System.EventHandler(this.tsmiEnableVisualControl_Click);
            // 
            // tsmiTransfer
            // 
            this.tsmiTransfer.AccessibleDescription = null;
            this.tsmiTransfer.AccessibleName = null;
            resources.ApplyResources(this.tsmiTransfer, "tsmiTransfer");
            this.tsmiTransfer.BackColor = System.Drawing.Color.Transparent;
            this.tsmiTransfer.BackgroundImage = null;
            this.tsmiTransfer.Name = "tsmiTransfer";
            this.tsmiTransfer.ShortcutKeyDisplayString = null;
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.AccessibleDescription = null;
            this.toolStripSeparator.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            this.toolStripSeparator.Name = "toolStripSeparator";
            // 
            // tsmiSendCtrlAltDel
            // 
            this.tsmiSendCtrlAltDel.AccessibleDescription = null;
            this.tsmiSendCtrlAltDel.AccessibleName = null;
            resources.ApplyResources(this.tsmiSendCtrlAltDel, "tsmiSendCtrlAltDel");
            this.tsmiSendCtrlAltDel.BackColor = System.Drawing.Color.Transparent;
            this.tsmiSendCtrlAltDel.BackgroundImage = null;
            this.tsmiSendCtrlAltDel.Name = "tsmiSendCtrlAltDel";
            this.tsmiSendCtrlAltDel.ShortcutKeyDisplayString = null;
            this.tsmiSendCtrlAltDel.Click += new System.EventHandler(this.tsmiSendCtrlAltDel_Click);
            // 
            // tsmiSendCtrlEsc
            // 
            this.tsmiSendCtrlEsc.AccessibleDescription = null;
            this.tsmiSendCtrlEsc.AccessibleName = null;
            resources.ApplyResources(this.tsmiSendCtrlEsc, "tsmiSendCtrlEsc");
            this.tsmiSendCtrlEsc.BackColor = System.Drawing.Color.Transparent;
            this.tsmiSendCtrlEsc.BackgroundImage = null;
            this.tsmiSendCtrlEsc.Name = "tsmiSendCtrlEsc";
            this.tsmiSendCtrlEsc.ShortcutKeyDisplayString = null;
            this.tsmiSendCtrlEsc.Click += new System.EventHandler(this.tsmiSendCtrlEsc_Click);
            // 
            // tsmiDisableInputOutput
            // 
            this.tsmiDisableInputOutput.AccessibleDescription = null;
            this.tsmiDisableInputOutput.AccessibleName = null;
            resources.ApplyResources(this.tsmiDisableInputOutput, "tsmiDisableInputOutput");
            this.tsmiDisableInputOutput.BackgroundImage = null;
            this.tsmiDisableInputOutput.Name = "tsmiDisableInputOutput";
            this.tsmiDisableInputOutput.ShortcutKeyDisplayString = null;
            this.tsmiDisableInputOutput.Click += new System.EventHandler(this.tsmiDisableInputOutput_Click);
            // 
            // tsmiEnableInputOutput
            // 
            this.tsmiEnableInputOutput.AccessibleDescription = null;
            this.tsmiEnableInputOutput.AccessibleName = null;
            resources.ApplyResources(this.tsmiEnableInputOutput, "tsmiEnableInputOutput");
            this.tsmiEnableInputOutput.BackgroundImage = null;
            this.tsmiEnableInputOutput.Name = "tsmiEnableInputOutput";
            this.tsmiEnableInputOutput.ShortcutKeyDisplayString = null;
            this.tsmiEnableInputOutput.Click += new System.EventHandler(this.tsmiEnableInputOutput_Click);
            // 
            // toolStripSeparatorConfig
            // 
            this.toolStripSeparatorConfig.AccessibleDescription = null;
            this.toolStripSeparatorConfig.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparatorConfig, "toolStripSeparatorConfig");
            this.toolStripSeparatorConfig.Name = "toolStripSeparatorConfig";
            // 
            // tsmiConfiguration
            // 
            this.tsmiConfiguration.AccessibleDescription = null;
            this.tsmiConfiguration.AccessibleName = null;
            resources.ApplyResources(this.tsmiConfiguration, "tsmiConfiguration");
            this.tsmiConfiguration.BackColor = System.Drawing.Color.Transparent;
            this.tsmiConfiguration.BackgroundImage = null;
            this.tsmiConfiguration.Name = "tsmiConfiguration";
            this.tsmiConfiguration.ShortcutKeyDisplayString = null;
            this.tsmiConfiguration.Click += new System.EventHandler(this.tsmiConfiguration_Click);
            // 
            // tsmiClose
            // 
            this.tsmiClose.AccessibleDescription = null;
            this.tsmiClose.AccessibleName = null;
            resources.ApplyResources(this.tsmiClose, "tsmiClose");
            this.tsmiClose.BackgroundImage = null;
            this.tsmiClose.Image = global::Renlaza.AVS.Service.RemoteControl.Properties.Resources.close;
            this.tsmiClose.Name = "tsmiClose";
            this.tsmiClose.ShortcutKeyDisplayString = null;
            this.tsmiClose.Click += new System.EventHandler(this.tsmiClose_Click);
            // 
            // tsddView
            // 
            this.tsddView.AccessibleDescription = null;
            this.tsddView.AccessibleName = null;
            resources.ApplyResources(this.tsddView, "tsddView");
            this.tsddView.BackgroundImage = null;
            this.tsddView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiRefresh,
            this.toolStripSeparatorRefresh,
            this.tsmiFullScreen,
            this.tsmiViewMode,
            this.toolStripSeparatorView,
            this.tsmiColorLevel});
            this.tsddView.Image = global::Renlaza.AVS.Service.RemoteControl.Properties.Resources.view;
            this.tsddView.Name = "tsddView";
            // 
            // tsmiRefresh
            // 
            this.tsmiRefresh.AccessibleDescription = null;
            this.tsmiRefresh.AccessibleName = null;
            resources.ApplyResources(this.tsmiRefresh, "tsmiRefresh");
            this.tsmiRefresh.BackColor = System.Drawing.Color.Transparent;
            this.tsmiRefresh.BackgroundImage = null;
            this.tsmiRefresh.Name = "tsmiRefresh";
            this.tsmiRefresh.ShortcutKeyDisplayString = null;
            this.tsmiRefresh.Click += new System.EventHandler(this.tsmiRefresh_Click);
            // 
            // toolStripSeparatorRefresh
            // 
            this.toolStripSeparatorRefresh.AccessibleDescription = null;
            this.toolStripSeparatorRefresh.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparatorRefresh, "toolStripSeparatorRefresh");
            this.toolStripSeparatorRefresh.Name = "toolStripSeparatorRefresh";
            // 
            // tsmiFullScreen
            // 
            this.tsmiFullScreen.AccessibleDescription = null;
            this.tsmiFullScreen.AccessibleName = null;
            resources.ApplyResources(this.tsmiFullScreen, "tsmiFullScreen");
            this.tsmiFullScreen.BackColor = System.Drawing.Color.Transparent;
            this.tsmiFullScreen.BackgroundImage = null;
            this.tsmiFullScreen.Name = "tsmiFullScreen";
            this.tsmiFullScreen.ShortcutKeyDisplayString = null;
            this.tsmiFullScreen.Click += new System.EventHandler(this.tsmiFullScreen_Click);
            // 
            // tsmiViewMode
            // 
            this.tsmiViewMode.AccessibleDescription = null;
            this.tsmiViewMode.AccessibleName = null;
            resources.ApplyResources(this.tsmiViewMode, "tsmiViewMode");
            this.tsmiViewMode.BackgroundImage = null;
            this.tsmiViewMode.Name = "tsmiViewMode";
            this.tsmiViewMode.ShortcutKeyDisplayString = null;
            this.tsmiViewMode.Click += new System.EventHandler(this.tsmiViewMode_Click);
            // 
            // toolStripSeparatorView
            // 
            this.toolStripSeparatorView.AccessibleDescription = null;
            this.toolStripSeparatorView.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparatorView, "toolStripSeparatorView");
            this.toolStripSeparatorView.Name = "toolStripSeparatorView";
            // 
            // tsmiColorLevel
            // 
            this.tsmiColorLevel.AccessibleDescription = null;
            this.tsmiColorLevel.AccessibleName = null;
            resources.ApplyResources(this.tsmiColorLevel, "tsmiColorLevel");
            this.tsmiColorLevel.BackColor = System.Drawing.Color.Transparent;
            this.tsmiColorLevel.BackgroundImage = null;
            this.tsmiColorLevel.CustomOnClickHandler = false;
            this.tsmiColorLevel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi8Colors,
            this.tsmi64Colors,
            this.tsmi256Colors,
            this.tsmiFullColor});
            this.tsmiColorLevel.ItemsToAddTo = null;
            this.tsmiColorLevel.Name = "tsmiColorLevel";
            this.tsmiColorLevel.NewItemType = null;
            this.tsmiColorLevel.ShortcutKeyDisplayString = null;
            this.tsmiColorLevel.ShouldInsertAfterCurrent = false;
            // 
            // tsmi8Colors
            // 
            this.tsmi8Colors.AccessibleDescription = null;
            this.tsmi8Colors.AccessibleName = null;
            resources.ApplyResources(this.tsmi8Colors, "tsmi8Colors");
            this.tsmi8Colors.BackColor = System.Drawing.Color.Transparent;
            this.tsmi8Colors.BackgroundImage = null;
            this.tsmi8Colors.Name = "tsmi8Colors";
            this.tsmi8Colors.ShortcutKeyDisplayString = null;
            this.tsmi8Colors.Click += new System.EventHandler(this.tsmi8Colors_Click);
            // 
            // tsmi64Colors
            // 
            this.tsmi64Colors.AccessibleDescription = null;
            this.tsmi64Colors.AccessibleName = null;
            resources.ApplyResources(this.tsmi64Colors, "tsmi64Colors");
            this.tsmi64Colors.BackColor = System.Drawing.Color.Transparent;
            this.tsmi64Colors.BackgroundImage = null;
            this.tsmi64Colors.Name = "tsmi64Colors";
            this.tsmi64Colors.ShortcutKeyDisplayString = null;
            this.tsmi64Colors.Click += new System.EventHandler(this.tsmi64Colors_Click);
            // 
            // tsmi256Colors
            // 
            this.tsmi256Colors.AccessibleDescription = null;
            this.tsmi256Colors.AccessibleName = null;
            resources.ApplyResources(this.tsmi256Colors, "tsmi256Colors");
            this.tsmi256Colors.BackColor = System.Drawing.Color.Transparent;
            this.tsmi256Colors.BackgroundImage = null;
            this.tsmi256Colors.Checked = true;
            this.tsmi256Colors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmi256Colors.Name = "tsmi256Colors";
            this.tsmi256Colors.ShortcutKeyDisplayString = null;
            this.tsmi256Colors.Click += new System.EventHandler(this.tsmi256Colors_Click);
            // 
            // tsmiFullColor
            // 
            this.tsmiFullColor.AccessibleDescription = null;
            this.tsmiFullColor.AccessibleName = null;
            resources.ApplyResources(this.tsmiFullColor, "tsmiFullColor");
            this.tsmiFullColor.BackColor = System.Drawing.Color.Transparent;
            this.tsmiFullColor.BackgroundImage = null;
            this.tsmiFullColor.Name = "tsmiFullColor";
            this.tsmiFullColor.ShortcutKeyDisplayString = null;
            this.tsmiFullColor.Click += new System.EventHandler(this.tsmiFullColor_Click);
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AccessibleDescription = null;
            this.tableLayoutPanel.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel.BackgroundImage = null;
            this.tableLayoutPanel.Controls.Add(this.btnFullScreen, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.toolStrip, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.actualViewer, 0, 1);
            this.tableLayoutPanel.Font = null;
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // actualViewer
            // 
            this.actualViewer.AccessibleDescription = null;
            this.actualViewer.AccessibleName = null;
            resources.ApplyResources(this.actualViewer, "actualViewer");
            this.actualViewer.Font = null;
            this.actualViewer.Name = "actualViewer";
            this.actualViewer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("actualViewer.OcxState")));
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // CtrRemoteControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BackgroundImage = null;
            this.Controls.Add(this.tableLayoutPanel);
            this.Font = null;
            this.Name = "CtrRemoteControl";
            ((System.ComponentModel.ISupportInitialize)(this.btnFullScreen)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actualViewer)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Properties
        public IUnityContainer Containerunity
        {
            get { return containerunity; }
            set { containerunity = value; }
        }

        public string AgentsessionId
        {
            get { return agentsessionId; }
            set { agentsessionId = value; }
        }

        public AxAVSServiceRFBLib.AxIRFBViewer Viewer
        {
            get { return actualViewer; }
        }

        /// <summary>
        /// Reads the viewer's last error code directly. It is only valid while actualViewer is not
        /// null, which stops being true after CloseControl.
        /// </summary>
        public uint ViewerCodeError
        {
            get { return actualViewer.ErrorData.Code; }
        }

        /// <summary>
        /// Ends the viewer's session; the viewer's OnTerminateSession then closes the document.
        /// </summary>
        public void TerminateSession()
        {
            actualViewer.TerminateSession();
        }

        /// <summary>
        /// Exposed so the host can attach its own behaviour. FullScreen disables this item while in
        /// full screen and re-enables it when docked again.
        /// </summary>
        public ToolStripMenuItem MenuTransfer
        {
            get { return tsmiTransfer; }
        }

        /// <summary>
        /// Propiedad - Forma que abre el todo el componente
        /// </summary>
        public DocumentWindow BaseForm
        {
            set { baseForm = value; }
            get { return baseForm; }
        }

        /// <summary>
        /// Propiedad - determina lo correspondiente de habilidad de controles visuales
        /// </summary>
        public bool EnableVisualControl
        {
            // Only reads and writes the menu check mark. It does not change the viewer's pointer
            // or keyboard flags, which the menu click handler toggles.
            get { return tsmiEnableVisualControl.Checked; }
            set { tsmiEnableVisualControl.Checked = value; }
        }

        /// <summary>
        /// Nivel de color de la sesion
        /// </summary>
        public AVSServiceRFBLib.teColorLevel ColorLevel
        {
            get
            {
                return actualViewer.ColorLevel;
            }
            set
            {
                // The value reaches the viewer before the menu is updated, so if setting the
                // viewer throws, the check marks stay as they were.
                actualViewer.ColorLevel = value;
                ClearColorChecked();
                // Keeps exactly one color item checked. Any value not listed, for example a future
                // enum member, is still sent to the viewer but shows as 256 colors.
                switch (value)
                {
                    case AVSServiceRFBLib.teColorLevel.AVSServiceRFB_COLORS_8:
                        tsmi8Colors.Checked = true;
                        break;
                    case AVSServiceRFBLib.teColorLevel.AVSServiceRFB_COLORS_64:
                        tsmi64Colors.Checked = true;
                        break;
                    case AVSServiceRFBLib.teColorLevel.AVSServiceRFB_COLORS_256:
                        tsmi256Colors.Checked = true;
                        break;
                    case AVSServiceRFBLib.teColorLevel.AVSServiceRFB_TRUECOLORS:
                        tsmiFullColor.Checked = true;
                        break;
                    default:
                        tsmi256Colors.Checked = true;
                        break;
                }
            }
        }

        public ISenderBusinessController SenderBusinessController
        {
            get { return senderBusinessController; }
            set { senderBusinessController = value; }
        }

        #endregion
        /// <summary>
        /// Crea la forma completa para administrar el todo el componente
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="serviceSessionId"></param>
        public CtrRemoteControl(IConfiguration configuration, string serviceSessionId, IControlContainer container)
        {
            try
            {
                InitializeComponent();
                // The wait cursor and the disabled toolbar stay in place until the viewer raises
                // its start event and OnStartSession clears them.
                UseWaitCursor = true;
                toolStrip.Enabled = false;
                // Passing true shows the disable-input item and hides the enable-input item, so
                // the menu starts in the state where remote input is on.
                DisableInputButton(true);

                this.container = container;
                this.serviceSessionId = serviceSessionId;
                this.isAudit = configuration.SessionConfig.IsAudit;
                // Writes into the application-wide settings object, so every instance of this
                // control shares the gateway URL written by the most recent constructor.
                Renlaza.AVS.Service.RemoteControl.Properties.Settings.Default.WebReferenceCapture = configuration.GatewayConfig.UrlWebService;

                if (isAudit)
                {
                    // AuditEvery is fed to Timer.Interval, which is in milliseconds, so it
                    // replaces the default 1000 ms capture period.
                    timer.Interval = configuration.SessionConfig.AuditEvery;
                }
                BackColor = StyleTemplate.BackColor;
                InitializeRemoteControl(configuration);
            }
            catch (Exception ex)
            {
                // HandleException returns true when the policy asks for a rethrow. Here that
                // result only shows the message to the user, so no exception leaves the
                // constructor.
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        public void assignController(ref IUnityContainer container)
        {
            // The ref parameter is only read. The caller's variable is never reassigned.
            Containerunity = container;
            // Resolves the named registration "SenderBusinessController". If it is not registered,
            // Unity throws out of this method, because there is no catch here.
            SenderBusinessController = Containerunity.Resolve<ISenderBusinessController>("SenderBusinessController");
        }
        /// <summary>
        /// Inicializa el visor
        /// </summary>
        /// <param name="configuration"></param>
        private void InitializeRemoteControl(IConfiguration configuration)
        {

            try
            {
                // Proxy
                actualViewer.Connection.Host = configuration.GatewayConfig.Host;
                // Parsing the port's text into a ushort throws for values outside 0–65535. The
                // catch below then skips every later setting, including the SSL flag, the gateway
                // ids and the event subscriptions.
                actualViewer.Connection.Port = ushort.Parse(configuration.GatewayConfig.Port.ToString());
                // The proxy flag depends only on the mode. Credentials, host and port are copied
                // whether or not the proxy is used.
                actualViewer.Connection.UseProxy = configuration.ProxyConfig.ProxyMode != ProxyMode.None;
                actualViewer.Connection.Proxy.Username = configuration.ProxyConfig.User;
                actualViewer.Connection.Proxy.Password = configuration.ProxyConfig.Password;
                actualViewer.Connection.Proxy.Host = configuration.ProxyConfig.Host;
                actualViewer.Connection.Proxy.Port = ushort.Parse(configuration.ProxyConfig.Port.ToString());

                // SSL
                actualViewer.Connection.UseSSL = configuration.SSLConfig.Enable;

                // Gateway
                actualViewer.UseGateway = true;
                // The service id comes from the constructor argument, while the gateway session id
                // comes from the configuration. The timer's captures reuse the same service id.
                actualViewer.GatewaySession.ServiceID = this.serviceSessionId;
                actualViewer.GatewaySession.SessionID = configuration.SessionConfig.SessionId;

                // Start/Stop
                actualViewer.OnStartSession += new EventHandler(actualViewer_OnStartSession);
                actualViewer.OnTerminateSession += new EventHandler(actualViewer_OnTerminateSession);


            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Evento que recibe la señal del inicio de sesion del visor
        /// </summary>
        private void actualViewer_OnStartSession(object sender, EventArgs e)
        {
            OnStartSession();
        }
        /// <summary>
        /// Evento que recibe la señal de termino de la sesion del visor
        /// </summary>
        private void actualViewer_OnTerminateSession(object sender, EventArgs e)
        {
            OnTerminateSession();
        }

        /// <summary>
        /// Iniciar lo correspondiente de la session con el visor, evento pasado por el visor.
        /// </summary>
        public void OnStartSession()
        {
            if (this.InvokeRequired) //esta en subproceso diferente
            {
                // Invoke blocks the viewer's thread until the UI thread has run this same method
                // again, at which point InvokeRequired is false.
                Invoke(new OnStartSessionDelegate(OnStartSession));
                return;
            }

            try
            {
                UseWaitCursor = false;
                toolStrip.Enabled = true;
                // The timer runs only in audit mode. Each tick then sends a capture of this
                // control for the service session.
                timer.Enabled = isAudit;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Termino la session con el visor, evento pasado por el visor.
        /// </summary>
        public void OnTerminateSession()
        {
            if (this.InvokeRequired) //esta en subproceso diferente
            {
                Invoke(new OnTerminateSessionDelegate(OnTerminateSession));
                return;
            }

            try
            {
                // A remote end of session closes the same way as the Close menu item: it leaves
                // full screen, closes the internal forms and closes the document.
                DisposeResources();
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Inicio de la session con el visor
        /// </summary>
        public void StartSession()
        {
            try
            {
                // A false result means no connection was made. The reason is then read from the
                // viewer's ErrorData.
                bool isConnected = actualViewer.StartSession();
                if (!isConnected)
                {
                    // Only the exact combination of the user category and code 1247 is treated
                    // silently. Every other failure shows the viewer's description and closes the
                    // hosting form.
                    if (!(actualViewer.ErrorData.Category == AVSServiceRFBLib.teErrorCategoryType.AVSServiceRFB_ERRORCATEGORY_USER
                        && actualViewer.ErrorData.Code == 1247))//cancelo el usuario que ayuda en el proceso de la sesion
                    {
                        NotificationMessage(actualViewer.ErrorData.Description, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        // FindForm returns whatever form currently hosts the control. In full
                        // screen that is frmRemoteControl, not the docked document window.
                        FindForm().Close();
                    }

                }

            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Permite habilitar y deshabilitar el envio de eventos de mouse y de teclado del visor
        /// </summary>
        private void tsmiEnableVisualControl_Click(object sender, EventArgs e)
        {
            try
            {
                // The pointer flag and the keyboard flag are inverted independently, so they stay
                // in step only if they started equal.
                actualViewer.SendPointerEvents = !actualViewer.SendPointerEvents;
                actualViewer.SendKeyboardEvents = !actualViewer.SendKeyboardEvents;
                // The check mark means input is blocked. For example, if both flags were true,
                // they become false and the item shows as checked.
                tsmiEnableVisualControl.Checked = !actualViewer.SendPointerEvents;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Envia a la secuencia Control + ALT + Del
        /// </summary>
        private void tsmiSendCtrlAltDel_Click(object sender, EventArgs e)
        {
            try
            {
                actualViewer.SendKeySecuence(AVSServiceRFBLib.teKeySecuence.AVSServiceRFB_KS_CTRLALTDEL);
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Envia a la secuencia Control + Escape
        /// </summary>
        private void tsmiSendCtrlEsc_Click(object sender, EventArgs e)
        {
            try
            {
                actualViewer.SendKeySecuence(AVSServiceRFBLib.teKeySecuence.AVSServiceRFB_KS_CTRLESC);
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Refrecar la imagen del visor
        /// </summary>
        private void tsmiRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                actualViewer.Refresh();
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Pantalla completa
        /// </summary>
        private void tsmiFullScreen_Click(object sender, EventArgs e)
        {
            // The button and this menu item share the same toggle, and so does Escape, because
            // both full-screen forms use btnFullScreen as their CancelButton.
            FullScreen();
        }
        /// <summary>
        /// Cambio de la vista del visor
        /// </summary>
        private void tsmiViewMode_Click(object sender, EventArgs e)
        {
            try
            {
                // The check is flipped before the viewer is updated, because
                // UpdateWindowModeViewer reads the new check state to choose the mode.
                tsmiViewMode.Checked = !tsmiViewMode.Checked;
                UpdateWindowModeViewer();
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Pantalla completa con el boton
        /// </summary>
        private void btnFullScreen_Click(object sender, EventArgs e)
        {
            FullScreen();
        }
        /// <summary>
        /// Envia el nivel de color 8 al servidor
        /// </summary>
        private void tsmi8Colors_Click(object sender, EventArgs e)
        {
            try
            {
                // The four color handlers follow the same order as the ColorLevel setter: the
                // viewer first, then clear all checks, then check the chosen item.
                actualViewer.ColorLevel = AVSServiceRFBLib.teColorLevel.AVSServiceRFB_COLORS_8;
                ClearColorChecked();
                tsmi8Colors.Checked = true;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Envia el nivel de color 64 al servidor
        /// </summary>
        private void tsmi64Colors_Click(object sender, EventArgs e)
        {
            try
            {
                actualViewer.ColorLevel = AVSServiceRFBLib.teColorLevel.AVSServiceRFB_COLORS_64;
                ClearColorChecked();
                tsmi64Colors.Checked = true;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Envia el nivel de color 256 al servidor
        /// </summary>
        private void tsmi256Colors_Click(object sender, EventArgs e)
        {
            try
            {
                actualViewer.ColorLevel = AVSServiceRFBLib.teColorLevel.AVSServiceRFB_COLORS_256;
                ClearColorChecked();
                tsmi256Colors.Checked = true;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Envia el nivel de color completo true al servidor
        /// </summary>
        private void tsmiFullColor_Click(object sender, EventArgs e)
        {
            try
            {
                actualViewer.ColorLevel = AVSServiceRFBLib.teColorLevel.AVSServiceRFB_TRUECOLORS;
                ClearColorChecked();
                tsmiFullColor.Checked = true;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Opciones del visor
        /// </summary>
        private void tsmiConfiguration_Click(object sender, EventArgs e)
        {
            try
            {
                FrmConfigRemoteControl frmConfigRemoteControl = new FrmConfigRemoteControl();
                // The dialog is given this control, presumably to read and change its viewer
                // settings. ShowDialog blocks until it is closed.
                frmConfigRemoteControl.LoadViewer(this);
                frmConfigRemoteControl.ShowDialog();
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Cerrar la solución
        /// </summary>
        private void tsmiClose_Click(object sender, EventArgs e)
        {
            // Closes only the document. The viewer session itself is ended by TerminateSession or
            // CloseControl.
            CloseForm();
        }
        /// <summary>
        /// Cerrar el todo y liberar recursos
        /// </summary>
        public void CloseForm()
        {
            if (this.InvokeRequired) //esta en subproceso diferente
            {
                // Marshals onto the UI thread before touching forms and the docking container,
                // because forms must be closed on the thread that created them.
                Invoke(new CloseFormDelegate(CloseForm));
                return;
            }

            try
            {
                DisposeResources();
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Libera los recursos utilizados
        /// </summary>
        private void DisposeResources()
        {
            try
            {
                //Cerrar el full screen y deshabilitar el temporizador
                timer.Enabled = false;
                if (tsmiFullScreen.Checked)
                {
                    // Called while the item is still checked, so FullScreen takes its
                    // leave-full-screen branch. That moves the control back into baseForm and
                    // closes both full-screen forms, so the checks below usually find them already
                    // disposed.
                    FullScreen();
                }

                //Cerrar las formas internas
                if (frmRemoteControl != null && !frmRemoteControl.IsDisposed)
                {
                    frmRemoteControl.Close();
                }

                if (frmTool != null && !frmTool.IsDisposed)
                {
                    frmTool.Close();
                }

                // The document's Tag carries the reason for closing. It is an empty string when
                // the viewer's error code is 0, and otherwise the error description, so the
                // container can report why the session ended.
                baseForm.Tag = actualViewer.ErrorData.Code == 0 ? "" : actualViewer.ErrorData.Description;
                
                // baseForm must have been set through BaseForm. If it is null, the Tag assignment
                // throws and the policy handler shows the message instead of closing.
                container.CloseDocument(baseForm);
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        private void toolStrip_MouseHover(object sender, EventArgs e)
        {
        }
        private void toolStrip_MouseLeave(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Borra todos los check del control de niveles de colores
        /// </summary>
        private void ClearColorChecked()
        {
            // Always called just before exactly one color item is re-checked, which keeps the
            // color submenu as a single choice.
            tsmi8Colors.Checked = false;
            tsmi64Colors.Checked = false;
            tsmi256Colors.Checked = false;
            tsmiFullColor.Checked = false;
        }
        /// <summary>
        /// Abre la ventana principal a pantalla completa
        /// </summary>
        private void FullScreen()
        {
            try
            {
                // The check mark is read before it is toggled at the end. Checked means full
                // screen is active now, so this branch leaves it.
                if (tsmiFullScreen.Checked)
                {
                    // Row 0 of the table holds the toolbar, row 1 the viewer and row 2 the
                    // full-screen button. Restoring a height of 25 and re-adding the toolbar to
                    // row 0 undoes the collapse made on entry.
                    tableLayoutPanel.RowStyles[0].Height = 25;
                    tableLayoutPanel.Controls.Add(toolStrip, 0, 0);
                    // Adding the control to baseForm reparents it and removes it from
                    // frmRemoteControl. This must happen before that form is closed, or closing
                    // the form would dispose this control along with it.
                    baseForm.Controls.Add(this);
                    tsmiTransfer.Enabled = true;

                    //Cerrando todo
                    if (frmRemoteControl != null && !frmRemoteControl.IsDisposed)
                    {
                        // The full-screen forms are closed, and so disposed. The next entry
                        // creates a new pair.
                        frmRemoteControl.Hide();
                        // Restores the window settings saved by formState.Maximize on entry. It is
                        // done while the form is hidden, before it is closed.
                        formState.Restore(frmRemoteControl);
                        frmRemoteControl.Close();
                    }

                    if (frmTool != null && !frmTool.IsDisposed)
                    {
                        frmTool.Close();
                    }
                }
                else
                {
                    tsmiTransfer.Enabled = false;
                    // A row height of 0 hides the toolbar row, because the toolbar is about to
                    // move to FrmTool.
                    tableLayoutPanel.RowStyles[0].Height = 0;

                    //Inicializando la caja
                    frmRemoteControl = new FrmRemoteControl();
                    frmRemoteControl.CtrRemoteControl = this;
                    // Escape on this form clicks btnFullScreen, which calls FullScreen again and
                    // leaves full screen.
                    frmRemoteControl.CancelButton = btnFullScreen;
                    frmRemoteControl.Controls.Add(this);
                    frmRemoteControl.FormClosing += new FormClosingEventHandler(frmRemoteControl_FormClosing);

                    //Abriendo ventana capturar
                    formState.Maximize(frmRemoteControl);
                    frmRemoteControl.Show();



                    //Inicializando la herramienta
                    frmTool = new FrmTool();
                    // Owning the tool form to the full-screen form keeps the toolbar above it, and
                    // closing the owner also closes the tool form.
                    frmTool.Owner = frmRemoteControl;
                    frmTool.CancelButton = btnFullScreen;
                    // Adding the toolbar here removes it from tableLayoutPanel. The leave branch
                    // adds it back before the tool form is closed.
                    frmTool.Controls.Add(toolStrip);
                    frmTool.FormClosing += new FormClosingEventHandler(frmTool_FormClosing);
                    frmTool.Show();


                }
                // The toggle runs only if the branch above finished. If an exception is thrown
                // inside it, the check mark keeps its old state.
                tsmiFullScreen.Checked = !tsmiFullScreen.Checked;
                UpdateWindowModeViewer();
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        private void UpdateWindowModeViewer()
        {
            try
            {
                // The resulting mode follows a small table: with view mode unchecked it is
                // NOSCROLL in both layouts, and with it checked it is RESIZE when docked and
                // AUTORESIZE in full screen.
                if (!tsmiFullScreen.Checked)
                {
                    if (!tsmiViewMode.Checked)
                    {
                        actualViewer.WindowMode = AVSServiceRFBLib.teWindowMode.AVSServiceRFB_WM_NOSCROLL;
                    }
                    else
                    {
                        actualViewer.WindowMode = AVSServiceRFBLib.teWindowMode.AVSServiceRFB_WM_RESIZE;
                    }
                }
                else
                {
                    if (!tsmiViewMode.Checked)
                    {
                        actualViewer.WindowMode = AVSServiceRFBLib.teWindowMode.AVSServiceRFB_WM_NOSCROLL;
                    }
                    else
                    {
                        actualViewer.WindowMode = AVSServiceRFBLib.teWindowMode.AVSServiceRFB_WM_AUTORESIZE;
                    }
                }
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void frmTool_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        private void frmRemoteControl_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private DialogResult NotificationMessage(string message, MessageBoxButtons messageBoxButtons, MessageBoxIcon messageBoxIcon)
        {
            // The message box is owned by this control and captioned with the application's
            // product name.
            return MessageBox.Show(this, message, Application.ProductName,
                    messageBoxButtons, messageBoxIcon);
        }

        /// <summary>
        /// A direct shutdown that does not close the document. It ends the session, stops
        /// capturing, unlocks the toolbar and releases the ActiveX viewer.
        /// </summary>
        public void CloseControl()
        {
            try
            {
                // Ending the session can raise the terminate event, which runs OnTerminateSession
                // and so closes the document before the rest of this method runs.
                actualViewer.TerminateSession();
                timer.Stop();
                UseWaitCursor = false;
                toolStrip.Enabled = true;
                actualViewer.Dispose();
                // After this line the Viewer and ViewerCodeError members and every viewer-based
                // handler fail. Most handlers catch that through the exception policy.
                actualViewer = null;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Each tick creates a new capture object and passes it this control together with
                // the service session id.
                new CaptureUserControl().Shot(this, this.serviceSessionId);

            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "InterfaseExceptionPolicy");
                if (rethrow)
                {
                    NotificationMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void tsmiDisableInputOutput_Click(object sender, EventArgs e)
        {
            // Passing false swaps the visible items, so after input is disabled only the enable
            // item is offered. The UI is swapped before the request is sent.
            DisableInputButton(false);
            senderBusinessController.RequestDisableRemoteInput(AgentsessionId);
        }

        private void tsmiEnableInputOutput_Click(object sender, EventArgs e)
        {
            DisableInputButton(true);
            // Sends the request for the same agent session. If the call throws, the menu has
            // already been switched back.
            senderBusinessController.RequestEnableRemoteInput(AgentsessionId);
        }

        /// <summary>
        /// Exactly one of the two input items is visible at a time. The parameter means remote
        /// input is currently enabled, so the item that can turn it off is the one shown.
        /// </summary>
        private void DisableInputButton(bool enabled)
        {
            if (enabled)
            {
                tsmiDisableInputOutput.Visible = true;
                tsmiEnableInputOutput.Visible = false;
            }
            else
            {
                tsmiDisableInputOutput.Visible = false;
                tsmiEnableInputOutput.Visible = true;
            }
        }
    }
}
