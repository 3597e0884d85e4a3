using System;
using System.IO;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elderen.Tests
{
    /// <summary>Starts the package as the IDE does and opens a fresh copy of the sample KB.</summary>
    public static class Host
    {
        private static Fenvirix.Packages.GXUnit2.Package package;

        public static KBModel OpenSampleKB()
        {
            if (package == null)
            {
                package = new Fenvirix.Packages.GXUnit2.Package();
                package.Initialize(null);
            }
            string folder = Path.Combine(Path.GetTempPath(), "elderen-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleKB", KnowledgeBase.FileName), Path.Combine(folder, KnowledgeBase.FileName));
            return UIServices.KB.Open(folder).WorkingModel;
        }

        public static KBModel Reopen()
        {
            return UIServices.KB.Open(UIServices.KB.CurrentKB.Location).WorkingModel;
        }
    }
}
