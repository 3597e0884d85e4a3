/*
 * Exposes one static command key, LogViewer, built from the Package type's GUID and a fixed name.
 */
using Artech.Common.Framework.Commands;

namespace Fenvirix.Packages.GXUnit2.TestSetComponent
{
    public class CommandKeys
    {

        private static CommandKey logViewer = new CommandKey(typeof(Package).GUID, "LogViewer");
        public static CommandKey LogViewer { get { return CommandKeys.logViewer; } }
    }
}
