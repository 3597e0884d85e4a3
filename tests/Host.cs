using System;
using System.IO;
using System.Windows.Forms;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Services;
using Artech.Core.UI.Managers;
using Elderen.Win.GUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elderen.Tests
{
    /// <summary>Starts the IDE as its start does and opens fresh copies of the sample KB.</summary>
    public static class Host
    {
        private static MainWindow window;

        static Host()
        {
            // User settings and the layout go to a folder of the test run.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "elderen-tests", "config-" + Guid.NewGuid().ToString("N")));
        }

        public static MainWindow Start()
        {
            if (window == null)
            {
                window = Elderen.Win.Program.Start(new string[0]);
                // Changed documents that a test closes are not saved.
                UIServices.DocumentManager.SavePrompt = d => DialogResult.No;
                window.Show();
                Pump();
            }
            return window;
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }

        public static string CopySampleKB()
        {
            string folder = Path.Combine(Path.GetTempPath(), "elderen-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The KB's web application listens on a free port of this machine.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string kb = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleKB", KnowledgeBase.FileName));
            File.WriteAllText(Path.Combine(folder, KnowledgeBase.FileName), kb.Replace("http://localhost:8087/", "http://localhost:" + port + "/"));
            return folder;
        }

        public static KBModel OpenSampleKB()
        {
            Start();
            UIServices.DocumentManager.CloseAll();
            KnowledgeBaseManager.Open("gx://" + CopySampleKB());
            return UIServices.KB.CurrentModel;
        }

        public static KBModel Reopen()
        {
            KnowledgeBaseManager.Open("gx://" + UIServices.KB.CurrentKB.Location);
            return UIServices.KB.CurrentModel;
        }
    }
}
