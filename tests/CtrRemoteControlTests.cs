using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AVSServiceRFBLib;
using Renlaza.AVS.Common.Util;
using Renlaza.AVS.Service.RemoteControl.Example;
using Renlaza.AVS.Service.RemoteControl.Properties;
using Xunit;

namespace Renlaza.AVS.Service.RemoteControl.Tests
{
    /// <summary>
    /// Drives the panel as the example program joins it, against the stand-in gateway.
    /// </summary>
    public sealed class CtrRemoteControlTests : IDisposable
    {
        private readonly Gateway gateway = new Gateway();
        private readonly StringWriter console = new StringWriter();
        private readonly List<string> messages = new List<string>();
        private readonly System.Windows.Forms.Timer messageBoxes = new System.Windows.Forms.Timer { Interval = 50 };
        private FrmExample form;

        /// <summary>Every message box that the panel shows is closed, and its text kept in messages.</summary>
        public CtrRemoteControlTests()
        {
            System.Console.SetOut(console);
            messageBoxes.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(open => open.GetType().Name == "MessageBoxForm").ToList())
                {
                    messages.Add(Field<string>(box, "msgbox_text"));
                    box.Close();
                }
            };
            messageBoxes.Start();
        }

        public void Dispose()
        {
            messageBoxes.Dispose();
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                open.Dispose();
            }
            gateway.Dispose();
        }

        private CtrRemoteControl Control
        {
            get { return form.RemoteControl; }
        }

        private AxAVSServiceRFBLib.AxIRFBViewer Viewer
        {
            get { return Control.Viewer; }
        }

        private FrmExample Create(string port, string auditEvery = "0")
        {
            form = new FrmExample(new[] { "127.0.0.1", port, "svc-1", "sess-1", auditEvery });
            return form;
        }

        /// <summary>Shows the example, which starts the session once it is shown.</summary>
        private void Open(string auditEvery = "0", Gateway on = null)
        {
            bool shown = false;
            Create((on ?? gateway).Port, auditEvery).Shown += delegate { shown = true; };
            form.Show();
            Until(() => shown);
        }

        private T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        private T Field<T>(string name)
        {
            return Field<T>(Control, name);
        }

        private void Click(string item)
        {
            Field<ToolStripItem>(item).PerformClick();
        }

        private static void Until(Func<bool> done)
        {
            for (int waited = 0; !done() && waited < 10000; waited += 20)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        /// <summary>Runs action and hands the options dialog that it opens to answer.</summary>
        private static void Answering(Action<Form> answer, Action action)
        {
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    Form modal = Application.OpenForms.OfType<FrmConfigRemoteControl>().FirstOrDefault(open => open.Modal);
                    if (modal != null)
                    {
                        timer.Stop();
                        answer(modal);
                    }
                };
                timer.Start();
                action();
            }
        }

        [Fact]
        public void ConstructorHandsTheConfigurationToTheViewerAndWaits()
        {
            Create(gateway.Port);

            Assert.Equal("127.0.0.1", Viewer.Connection.Host);
            Assert.Equal(gateway.Port, Viewer.Connection.Port.ToString());
            Assert.False(Viewer.Connection.UseProxy);
            Assert.True(Viewer.UseGateway);
            Assert.Equal("svc-1", Viewer.GatewaySession.ServiceID);
            Assert.Equal("sess-1", Viewer.GatewaySession.SessionID);
            Assert.Equal("http://127.0.0.1:" + gateway.Port + "/CaptureService.asmx", Settings.Default.WebReferenceCapture);
            Assert.False(Field<ToolStrip>("toolStrip").Enabled);
            Assert.True(Control.UseWaitCursor);
        }

        [Fact]
        public void AnyProxyModeButNoneTurnsTheProxyOnWithItsSettings()
        {
            Configuration configuration = new Configuration();
            configuration.ProxyConfig.ProxyMode = ProxyMode.Http;
            configuration.ProxyConfig.User = "user";
            configuration.ProxyConfig.Password = "secret";
            configuration.ProxyConfig.Host = "proxy";
            configuration.ProxyConfig.Port = 3128;
            configuration.SSLConfig.Enable = true;

            AxAVSServiceRFBLib.AxIRFBViewer viewer = new CtrRemoteControl(configuration, "svc-1", null).Viewer;

            Assert.True(viewer.Connection.UseProxy);
            Assert.Equal("user", viewer.Connection.Proxy.Username);
            Assert.Equal("secret", viewer.Connection.Proxy.Password);
            Assert.Equal("proxy", viewer.Connection.Proxy.Host);
            Assert.Equal(3128, viewer.Connection.Proxy.Port);
            Assert.True(viewer.Connection.UseSSL);
        }

        [Fact]
        public void APortOutsideTheUshortRangeIsShownAndLeavesTheGatewayUnset()
        {
            Create("70000");

            Assert.Equal(Assert.Throws<OverflowException>(() => ushort.Parse("70000")).Message, messages.Single());
            Assert.Null(Viewer.GatewaySession.ServiceID);
        }

        [Fact]
        public void StartSessionTurnsTheToolbarAndTheAuditTimerOn()
        {
            Open("60000");

            Assert.True(Field<ToolStrip>("toolStrip").Enabled);
            Assert.False(Control.UseWaitCursor);
            Assert.True(Field<System.Windows.Forms.Timer>("timer").Enabled);
            Assert.Equal(60000, Field<System.Windows.Forms.Timer>("timer").Interval);
        }

        [Fact]
        public void AFailedStartShowsTheViewersErrorAndClosesTheForm()
        {
            gateway.Dispose();

            Open();

            Assert.Equal(Viewer.ErrorData.Description, messages.Single());
            Assert.Equal(teErrorCategoryType.AVSServiceRFB_ERRORCATEGORY_CONNECTION, Viewer.ErrorData.Category);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ACancelledStartIsSilentAndItsErrorGoesToTheDocumentOnClose()
        {
            using (Gateway declining = new Gateway(decline: true))
            {
                Open(on: declining);

                Assert.Empty(messages);
                Assert.False(form.IsDisposed);
                Assert.Equal(1247u, Control.ViewerCodeError);

                Control.CloseForm();

                Assert.Equal(Viewer.ErrorData.Description, form.Document.Tag);
                Assert.Contains("Document closed: " + Viewer.ErrorData.Description, console.ToString());
            }
        }

        [Fact]
        public void EnableVisualControlFlipsThePointerAndKeyboardSending()
        {
            Open();

            Click("tsmiEnableVisualControl");
            Assert.False(Viewer.SendPointerEvents);
            Assert.False(Viewer.SendKeyboardEvents);
            Assert.True(Control.EnableVisualControl);

            Click("tsmiEnableVisualControl");
            Assert.True(Viewer.SendPointerEvents);
            Assert.True(Viewer.SendKeyboardEvents);
            Assert.False(Control.EnableVisualControl);
        }

        [Fact]
        public void KeySequencesGoToTheViewer()
        {
            Open();

            Click("tsmiSendCtrlAltDel");
            Assert.EndsWith("AVSServiceRFB_KS_CTRLALTDEL", Viewer.Text);

            Click("tsmiSendCtrlEsc");
            Assert.EndsWith("AVSServiceRFB_KS_CTRLESC", Viewer.Text);
        }

        [Fact]
        public void BlockingAndUnblockingSwapTheMenuAndSendTheRequest()
        {
            Open();

            Click("tsmiDisableInputOutput");
            Assert.False(Field<ToolStripItem>("tsmiDisableInputOutput").Available);
            Assert.True(Field<ToolStripItem>("tsmiEnableInputOutput").Available);
            Assert.Contains("RequestDisableRemoteInput sess-1", console.ToString());

            Click("tsmiEnableInputOutput");
            Assert.True(Field<ToolStripItem>("tsmiDisableInputOutput").Available);
            Assert.Contains("RequestEnableRemoteInput sess-1", console.ToString());
        }

        [Fact]
        public void RefreshRepaintsTheViewer()
        {
            Open();
            bool painted = false;
            Viewer.Paint += delegate { painted = true; };

            Click("tsmiRefresh");

            Assert.True(painted);
        }

        [Fact]
        public void FullScreenMovesThePanelAndToolbarOutAndEscapeBringsThemBack()
        {
            Open();
            ToolStrip toolStrip = Field<ToolStrip>("toolStrip");

            Click("tsmiFullScreen");
            FrmRemoteControl full = Field<FrmRemoteControl>("frmRemoteControl");
            FrmTool tool = Field<FrmTool>("frmTool");
            Assert.Same(full, Control.Parent);
            Assert.Same(Control, full.CtrRemoteControl);
            Assert.Equal(Screen.PrimaryScreen.Bounds, full.Bounds);
            Assert.Same(tool, toolStrip.Parent);
            Assert.False(Control.MenuTransfer.Enabled);
            Press(Keys.Escape, tool);
            Assert.Same(form.Document, Control.Parent);
            Assert.Same(Field<TableLayoutPanel>("tableLayoutPanel"), toolStrip.Parent);
            Assert.Equal(25, Field<TableLayoutPanel>("tableLayoutPanel").RowStyles[0].Height);
            Assert.True(Control.MenuTransfer.Enabled);
            Assert.False(full.Visible || tool.Visible);

            Field<Button>("btnFullScreen").PerformClick();
            full = Field<FrmRemoteControl>("frmRemoteControl");
            Assert.Same(full, Control.Parent);
            Press(Keys.Escape, full);
            Assert.Same(form.Document, Control.Parent);
        }

        private static void Press(Keys key, Form window)
        {
            typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { key });
        }

        [Fact]
        public void ViewModeScalesDockedAndInFullScreen()
        {
            Open();

            Click("tsmiViewMode");
            Assert.Equal(teWindowMode.AVSServiceRFB_WM_RESIZE, Viewer.WindowMode);
            Click("tsmiFullScreen");
            Assert.Equal(teWindowMode.AVSServiceRFB_WM_AUTORESIZE, Viewer.WindowMode);
            Click("tsmiViewMode");
            Assert.Equal(teWindowMode.AVSServiceRFB_WM_NOSCROLL, Viewer.WindowMode);
        }

        [Fact]
        public void ColourLevelFromTheMenuAndThePropertyReachesTheViewer()
        {
            Open();

            Click("tsmi8Colors");
            Assert.Equal(teColorLevel.AVSServiceRFB_COLORS_8, Viewer.ColorLevel);
            Assert.True(Field<ToolStripMenuItem>("tsmi8Colors").Checked);
            Assert.False(Field<ToolStripMenuItem>("tsmi256Colors").Checked);

            Control.ColorLevel = teColorLevel.AVSServiceRFB_TRUECOLORS;
            Assert.Equal(teColorLevel.AVSServiceRFB_TRUECOLORS, Viewer.ColorLevel);
            Assert.Equal(teColorLevel.AVSServiceRFB_TRUECOLORS, Control.ColorLevel);
            Assert.True(Field<ToolStripMenuItem>("tsmiFullColor").Checked);
            Assert.False(Field<ToolStripMenuItem>("tsmi8Colors").Checked);

            Control.ColorLevel = (teColorLevel)99;
            Assert.True(Field<ToolStripMenuItem>("tsmi256Colors").Checked);
            Assert.False(Field<ToolStripMenuItem>("tsmiFullColor").Checked);
        }

        [Fact]
        public void OptionsDialogSetsColourLevelAndVisualControlOnOkOnly()
        {
            Open();

            Answering(dialog =>
            {
                dialog.Controls.OfType<ComboBox>().Single().SelectedItem = teColorLevel.AVSServiceRFB_COLORS_64;
                dialog.Controls.OfType<CheckBox>().Single().Checked = true;
                ((Button)dialog.CancelButton).PerformClick();
            }, () => Click("tsmiConfiguration"));
            Assert.Equal(teColorLevel.AVSServiceRFB_COLORS_256, Control.ColorLevel);
            Assert.False(Control.EnableVisualControl);

            Answering(dialog =>
            {
                Assert.Equal(teColorLevel.AVSServiceRFB_COLORS_256, dialog.Controls.OfType<ComboBox>().Single().SelectedItem);
                dialog.Controls.OfType<ComboBox>().Single().SelectedItem = teColorLevel.AVSServiceRFB_COLORS_64;
                dialog.Controls.OfType<CheckBox>().Single().Checked = true;
                ((Button)dialog.AcceptButton).PerformClick();
            }, () => Click("tsmiConfiguration"));
            Assert.Equal(teColorLevel.AVSServiceRFB_COLORS_64, Viewer.ColorLevel);
            Assert.True(Field<ToolStripMenuItem>("tsmi64Colors").Checked);
            Assert.True(Control.EnableVisualControl);
            Assert.False(Viewer.SendPointerEvents);
            Assert.False(Viewer.SendKeyboardEvents);
        }

        [Fact]
        public void AnAuditSessionSendsCapturesToTheGateway()
        {
            Open("200");

            string capture = Path.Combine(gateway.Folder, "svc-1-1.jpg");
            Until(() => File.Exists(capture) && new FileInfo(capture).Length > 0);
            byte[] jpeg = File.ReadAllBytes(capture);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2));
        }

        [Fact]
        public void CloseLeavesFullScreenStopsTheTimerAndClosesTheDocument()
        {
            Open("60000");
            Click("tsmiFullScreen");

            Click("tsmiClose");

            AssertCleanedUp();
        }

        [Fact]
        public void TheViewersSessionEndCleansUpAsCloseDoes()
        {
            Open("60000");
            Click("tsmiFullScreen");

            Control.TerminateSession();

            AssertCleanedUp();
        }

        private void AssertCleanedUp()
        {
            Assert.False(Field<System.Windows.Forms.Timer>("timer").Enabled);
            Assert.True(Field<FrmRemoteControl>("frmRemoteControl").IsDisposed);
            Assert.True(Field<FrmTool>("frmTool").IsDisposed);
            Assert.Same(form.Document, Control.Parent);
            Assert.Equal("", form.Document.Tag);
            Assert.True(form.IsDisposed);
            Assert.Contains("Document closed: ", console.ToString());
        }

        [Fact]
        public void HostCallsReachThePanel()
        {
            Open();

            Assert.Same(form.Document, Control.BaseForm);
            Assert.Equal(0u, Control.ViewerCodeError);
            Control.MenuTransfer.PerformClick();
            Assert.Contains("Transfer requested", console.ToString());
            Control.EnableVisualControl = true;
            Assert.True(Field<ToolStripMenuItem>("tsmiEnableVisualControl").Checked);

            AxAVSServiceRFBLib.AxIRFBViewer viewer = Viewer;
            Control.CloseControl();

            Assert.True(viewer.IsDisposed);
            Assert.Null(Control.Viewer);
            Assert.True(form.IsDisposed);
        }
    }
}
