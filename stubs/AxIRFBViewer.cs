// Stand-in for the maker's RFB viewer ActiveX (AxAVSServiceRFBLib.AxIRFBViewer and the enums of
// AVSServiceRFBLib), which cannot be had or run here. It opens the TCP connection to the gateway,
// tells it the gateway session and waits for its answer, and paints what it was told instead of
// the remote desktop.
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using AVSServiceRFBLib;

namespace AVSServiceRFBLib
{
    public enum teColorLevel { AVSServiceRFB_COLORS_8, AVSServiceRFB_COLORS_64, AVSServiceRFB_COLORS_256, AVSServiceRFB_TRUECOLORS }
    public enum teWindowMode { AVSServiceRFB_WM_NOSCROLL, AVSServiceRFB_WM_RESIZE, AVSServiceRFB_WM_AUTORESIZE }
    public enum teKeySecuence { AVSServiceRFB_KS_CTRLALTDEL, AVSServiceRFB_KS_CTRLESC }
    public enum teErrorCategoryType { AVSServiceRFB_ERRORCATEGORY_NONE, AVSServiceRFB_ERRORCATEGORY_CONNECTION, AVSServiceRFB_ERRORCATEGORY_USER }

    public class RFBProxy
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Host { get; set; }
        public ushort Port { get; set; }
    }

    public class RFBConnection
    {
        public string Host { get; set; }
        public ushort Port { get; set; }
        public bool UseProxy { get; set; }
        public bool UseSSL { get; set; }
        public RFBProxy Proxy { get; } = new RFBProxy();
    }

    public class RFBGatewaySession
    {
        public string ServiceID { get; set; }
        public string SessionID { get; set; }
    }

    public class RFBErrorData
    {
        public teErrorCategoryType Category { get; set; }
        public uint Code { get; set; }
        public string Description { get; set; }
    }
}

namespace AxAVSServiceRFBLib
{
    public class AxIRFBViewer : Control, ISupportInitialize
    {
        /// <summary>Code of the error that tells that the remote user cancelled the session.</summary>
        public const uint UserCancelledCode = 1247;

        private TcpClient gateway;
        private teColorLevel colorLevel = teColorLevel.AVSServiceRFB_COLORS_256;
        private teWindowMode windowMode;
        private bool sendPointerEvents = true;
        private bool sendKeyboardEvents = true;
        private string lastKeySecuence = "none";

        public event EventHandler OnStartSession;
        public event EventHandler OnTerminateSession;

        public AxHost.State OcxState { get; set; }
        public RFBConnection Connection { get; } = new RFBConnection();
        public bool UseGateway { get; set; }
        public RFBGatewaySession GatewaySession { get; } = new RFBGatewaySession();
        public RFBErrorData ErrorData { get; } = new RFBErrorData();

        public teColorLevel ColorLevel
        {
            get { return colorLevel; }
            set { colorLevel = value; Invalidate(); }
        }

        public teWindowMode WindowMode
        {
            get { return windowMode; }
            set { windowMode = value; Invalidate(); }
        }

        public bool SendPointerEvents
        {
            get { return sendPointerEvents; }
            set { sendPointerEvents = value; Invalidate(); }
        }

        public bool SendKeyboardEvents
        {
            get { return sendKeyboardEvents; }
            set { sendKeyboardEvents = value; Invalidate(); }
        }

        /// <summary>What the viewer shows in place of the remote desktop.</summary>
        public override string Text
        {
            get
            {
                return string.Format("Gateway {0}:{1} ({2}), service session {3}, session {4}\n" +
                    "Colour level {5}, window mode {6}\nPointer events {7}, keyboard events {8}\nLast key sequence: {9}",
                    Connection.Host, Connection.Port, gateway != null ? "connected" : "not connected",
                    GatewaySession.ServiceID, GatewaySession.SessionID, colorLevel, windowMode,
                    sendPointerEvents, sendKeyboardEvents, lastKeySecuence);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Connects to the gateway and sends it the gateway session. The gateway answers OK, or
        /// closes the connection when the remote user cancels.
        /// </summary>
        public bool StartSession()
        {
            try
            {
                gateway = new TcpClient(Connection.Host, Connection.Port);
                StreamWriter writer = new StreamWriter(gateway.GetStream()) { AutoFlush = true };
                writer.WriteLine("{0} {1}", GatewaySession.ServiceID, GatewaySession.SessionID);
                if (new StreamReader(gateway.GetStream()).ReadLine() != "OK")
                {
                    gateway.Close();
                    gateway = null;
                    SetError(teErrorCategoryType.AVSServiceRFB_ERRORCATEGORY_USER, UserCancelledCode, "The remote user cancelled the session.");
                    return false;
                }
            }
            catch (SocketException ex)
            {
                gateway = null;
                SetError(teErrorCategoryType.AVSServiceRFB_ERRORCATEGORY_CONNECTION, (uint)ex.ErrorCode, ex.Message);
                return false;
            }
            Invalidate();
            OnStartSession?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public void TerminateSession()
        {
            if (gateway == null)
            {
                return;
            }
            gateway.Close();
            gateway = null;
            Invalidate();
            OnTerminateSession?.Invoke(this, EventArgs.Empty);
        }

        public void SendKeySecuence(teKeySecuence keySecuence)
        {
            lastKeySecuence = keySecuence.ToString();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
            base.OnPaint(e);
        }

        private void SetError(teErrorCategoryType category, uint code, string description)
        {
            ErrorData.Category = category;
            ErrorData.Code = code;
            ErrorData.Description = description;
        }
    }
}
