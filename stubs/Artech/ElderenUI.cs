// Stand-in for the IDE's ElderenUI package: its command target builds, rebuilds, runs and shows
// the navigation of the selected object, writing what it did to the Output window.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Commands;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Framework.Commands;
using Artech.Elderen.Common.Objects;
using Artech.Elderen.Common.Services;

namespace Artech.Elderen.UI
{
    [Guid("5e2f7a64-3b8d-4f61-9c2a-7d1e0b6a4f22")]
    public class ElderenUIPackage : AbstractPackageUI, ICommandTarget
    {
        private readonly CommandDelegator commands = new CommandDelegator();

        public ElderenUIPackage()
        {
            commands.AddCommand(CommandKeys.ElderenUI.BuildSelectedObject, p => Build(), WhenObject);
            // Rebuild runs the same build as Build in this stub, while the IDE's rebuild generates
            // the object again even when nothing in it has changed.
            commands.AddCommand(CommandKeys.ElderenUI.RebuildSelectedObject, p => Build(), WhenObject);
            commands.AddCommand(CommandKeys.ElderenUI.RunSelectedObject, p => Run(), WhenProcedure);
            commands.AddCommand(CommandKeys.ElderenUI.ViewNavigation, p => { UIServices.CallBrowser.ShowObjectReferences(Selected()); return true; }, WhenObject);
        }

        public override string Name { get { return "ElderenUI"; } }

        /// <summary>The selected object, else the active document's.</summary>
        private static KBObject Selected()
        {
            KBObject selected = UIServices.TrackSelection.Selection as KBObject;
            if (selected == null && UIServices.Environment.ActiveDocument != null)
                selected = UIServices.Environment.ActiveDocument.Object;
            return selected;
        }

        private static bool WhenObject(ICommandAdapter adapter, ref CommandStatus status)
        {
            status.State = Selected() != null ? CommandState.Enabled : CommandState.Disabled;
            return true;
        }

        private static bool WhenProcedure(ICommandAdapter adapter, ref CommandStatus status)
        {
            status.State = Selected() is Procedure ? CommandState.Enabled : CommandState.Disabled;
            return true;
        }

        private static bool Build()
        {
            CommonServices.Output.Clear();
            ElderenUIServices.Build.Build(Selected().Key);
            Artech.Core.UI.ToolWindows.ToolWindows.Output.MakeVisible();
            return true;
        }

        /// <summary>Runs the procedure with its parameters' empty values, and writes the values after the run.</summary>
        private static bool Run()
        {
            Procedure proc = (Procedure)Selected();
            CommonServices.Output.Clear();
            try
            {
                Parameter[] parameters = proc.GetSignatures().SelectMany(s => s.Parameters).ToArray();
                object[] values = Runner.Call(proc, parameters.Select(p => Runner.FromString("", p.Object)).ToArray());
                CommonServices.Output.AddLine("Run " + proc.Name + ":");
                for (int i = 0; i < parameters.Length; i++)
                    CommonServices.Output.AddLine("  " + parameters[i].Object.Name + " = " + Runner.ToText(values[i]));
            }
            catch (Exception e)
            {
                CommonServices.Output.AddErrorLine(e.Message);
            }
            Artech.Core.UI.ToolWindows.ToolWindows.Output.MakeVisible();
            return true;
        }

        public bool Exec(CommandKey cmdKey, params object[] parameters) { return commands.Exec(cmdKey, parameters); }
        public bool QueryState(CommandKey cmdKey, ICommandAdapter adap, ref CommandStatus status) { return commands.QueryState(cmdKey, adap, ref status); }
    }
}
