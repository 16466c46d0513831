using System;
using System.Windows.Forms;
using Renlaza.AVS.Common.Interfaces.Business.Console;
using Renlaza.AVS.Common.Util;
using Renlaza.AVS.Console.UI.Util;
using Telerik.WinControls.UI.Docking;
using Unity;

namespace Renlaza.AVS.Service.RemoteControl.Example
{
    /// <summary>
    /// The console's part: docks the panel in a document window and starts its session.
    /// Usage: Example.exe GATEWAY_HOST GATEWAY_PORT SERVICE_SESSION_ID SESSION_ID AUDIT_EVERY_MS (0: no audit)
    /// </summary>
    public class FrmExample : Form, IControlContainer
    {
        public FrmExample(string[] args)
        {
            Text = "Remote control";
            Width = 800;
            Height = 600;
            Document.Dock = DockStyle.Fill;
            Controls.Add(Document);

            Configuration configuration = new Configuration();
            configuration.GatewayConfig.Host = args[0];
            configuration.GatewayConfig.Port = int.Parse(args[1]);
            configuration.GatewayConfig.UrlWebService = "http://" + args[0] + ":" + args[1] + "/CaptureService.asmx";
            configuration.SessionConfig.SessionId = args[3];
            configuration.SessionConfig.AuditEvery = int.Parse(args[4]);
            configuration.SessionConfig.IsAudit = configuration.SessionConfig.AuditEvery > 0;

            IUnityContainer unity = new UnityContainer();
            unity.RegisterType<ISenderBusinessController, ConsoleSenderBusinessController>("SenderBusinessController");

            RemoteControl = new CtrRemoteControl(configuration, args[2], this);
            RemoteControl.Dock = DockStyle.Fill;
            RemoteControl.BaseForm = Document;
            Document.Controls.Add(RemoteControl);
            RemoteControl.AgentsessionId = args[3];
            RemoteControl.assignController(ref unity);
            RemoteControl.MenuTransfer.Click += delegate { System.Console.WriteLine("Transfer requested"); };
            Shown += delegate { RemoteControl.StartSession(); };
        }

        public DocumentWindow Document { get; } = new DocumentWindow();

        public CtrRemoteControl RemoteControl { get; }

        public void CloseDocument(DocumentWindow document)
        {
            Controls.Remove(document);
            System.Console.WriteLine("Document closed: " + document.Tag);
            Close();
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(new FrmExample(args));
        }
    }

    public class Configuration : IConfiguration
    {
        public SessionConfig SessionConfig { get; } = new SessionConfig();
        public GatewayConfig GatewayConfig { get; } = new GatewayConfig();
        public ProxyConfig ProxyConfig { get; } = new ProxyConfig();
        public SSLConfig SSLConfig { get; } = new SSLConfig();
    }

    /// <summary>Writes each request to the console, where the console would send it to the agent.</summary>
    public class ConsoleSenderBusinessController : ISenderBusinessController
    {
        public void RequestDisableRemoteInput(string agentSessionId)
        {
            System.Console.WriteLine("RequestDisableRemoteInput " + agentSessionId);
        }

        public void RequestEnableRemoteInput(string agentSessionId)
        {
            System.Console.WriteLine("RequestEnableRemoteInput " + agentSessionId);
        }
    }
}
