using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Framework.Commands;

namespace Fenvirix.Packages.GXUnit2.TestSetComponent
{
    /// <summary>
    /// The package's command target: the Log Viewer command opens a LogViewer while a KB is open.
    /// </summary>
    public class CommandManager : CommandDelegator
    {
        public CommandManager()
        {
            AddCommand(CommandKeys.LogViewer, new ExecHandler(ExecLogViewer), new QueryHandler(QueryLogViewer));
        }

        private bool ExecLogViewer(params object[] parameters)
        {
            new LogViewer().Show();
            return true;
        }

        private bool QueryLogViewer(ICommandAdapter adapter, ref CommandStatus status)
        {
            status.State = UIServices.KB.CurrentKB != null ? CommandState.Enabled : CommandState.Disabled;
            return true;
        }
    }
}
