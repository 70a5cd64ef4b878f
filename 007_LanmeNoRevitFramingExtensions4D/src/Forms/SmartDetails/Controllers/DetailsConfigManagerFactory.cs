/*
 * Chooses which configuration manager drives the smart details tree window, based on the globally
 * selected tool type, and passes the caller's context on to it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
	using LanmeNo.CommonControls.UI.TreeConfiguration;
	using LanmeNo.Common.Excecutors.Implementations;
	using LanmeNo.Repository.Configuration;
	using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
	using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM;
	using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
	using Autodesk.Revit.DB;
	using Autodesk.Revit.UI;
	using System.Collections.Generic;

	public static class DetailsConfigManagerFactory
	{
		/// <summary>
		/// The document and the action executor reach only ConfigManagerSettings; the MEP branch
		/// ignores both.
		/// </summary>
		public static IConfigManagerVM<DetailsConfigurationTreeWindowVM> Create(
			SmartDetailsConfigurationType configType,
			UIApplication uiApp,
			TreeConfigMainWindow window,
			Document doc,
			bool isUpdate,
			List<SmartDetailHost> selectedElements,
			SmartDetailsConfiguration externalConfigFromElement = null, bool isOneUpdate = false, bool canBeModless = true, ActionExecutor actionExecutor = null)
		{
			// Reads static global settings at call time, so the tool type must be set before
			// Create is called, or the wrong manager is built.
			return SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges()
				? new MepConfigurationsManager(configType, uiApp, window, isUpdate, selectedElements,
					externalConfigFromElement, isOneUpdate, canBeModless)
				: new ConfigManagerSettings(configType, uiApp, window, doc, isUpdate,
					selectedElements, externalConfigFromElement, isOneUpdate, canBeModless, actionExecutor);
		}
	}
}
