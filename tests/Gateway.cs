/*
 * Runs the gateway script under python3 for tests, takes its port from the first line it prints,
 * and kills it on disposal.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Renlaza.AVS.Service.RemoteControl.Tests
{
    /// <summary>Runs stubs/gateway.py on a free port, with its captures in a new folder.</summary>
    public sealed class Gateway : IDisposable
    {
        private readonly Process process;

        public Gateway(bool decline = false)
        {
            Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // Port 0 is passed, so the actual port is read from output; gateway.py is resolved
            // from the test binaries folder.
            process = Process.Start(new ProcessStartInfo("python3", "gateway.py 0 " + Folder + (decline ? " --decline" : ""))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            });
            // Blocks until the first line arrives; the text after its last colon becomes Port, so
            // a line ending ":41523" gives "41523".
            string listening = process.StandardOutput.ReadLine();
            Port = listening.Substring(listening.LastIndexOf(':') + 1);
        }

        public string Port { get; }

        public string Folder { get; }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
            // Waits even after Kill, so the process has ended before Dispose returns.
            process.WaitForExit();
        }
    }
}
