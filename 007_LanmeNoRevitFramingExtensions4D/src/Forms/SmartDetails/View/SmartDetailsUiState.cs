/*
 * Keeps the expanded state of four settings sections and saves or loads it as XML in application
 * data, ignoring any failure.
 */
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
	public class SmartDetailsUiState
	{
		public bool MainSettingsExpanded { get; set; } = true;
		public bool ConnectionSettingsExpanded { get; set; } = true;
		public bool FilterSettingsExpanded { get; set; } = true;
		public bool SpacingSettingsExpanded { get; set; } = true;

		public void Persist()
		{
			try
			{
				AppDomainUtils.ApplicationData.SerializeXml(this, "UiExpandedState.xml");
			}
			catch
			{
			}
		}

		public static SmartDetailsUiState GetPersisted()
		{
			SmartDetailsUiState result = null;
			try
			{
				result = AppDomainUtils.ApplicationData.DeserializeXml(typeof(SmartDetailsUiState), "UiExpandedState.xml") as SmartDetailsUiState;
			}
			catch
			{
			}
			
			// A missing or unreadable file, or one holding another type, gives a fresh state with
			// every section expanded.
			return result ?? new SmartDetailsUiState();
		}
	}
}
