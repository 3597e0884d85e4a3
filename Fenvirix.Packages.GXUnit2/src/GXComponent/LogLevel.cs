/*
 * Turns a string property into a closed drop-down of five fixed log-level names. Standard values
 * are both supported and exclusive, so a property grid offers only these values and does not take
 * free text.
 */
using System.ComponentModel;

namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    /// <summary>
    /// Offers the log levels that LogComponent.getLogLevelStorage reads.
    /// </summary>
    public class LogLevel : StringConverter
    {
        private static readonly string[] levels = { "No log", "Only errors (Quiet)", "Only errors", "Everything (Quiet)", "Everything" };

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(levels);
        }
    }
}
