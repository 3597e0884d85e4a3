/*
 * Declares a settings class deriving from ApplicationSettingsBase that adds no settings of its
 * own.
 */
namespace Elderen.Win.Settings
{
	using System.Configuration;

	public class ElderenSettings : ApplicationSettingsBase
	{
		public ElderenSettings()
		{
		}
	}
}
