/*
 * Opens the hip/valley configuration window once over the stored hip/valley configurations of every frame
 * layer: while it is open, a second call brings it to the front and returns null. Written from its caller
 * (HipValleyInserterForMultiRoofs.PromptToConfigureHipValley).
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Common.UI;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Configuration;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// Only the static ShowForm is used; each call makes a new shower from the fixed window id
    /// below and fills its form before showing it.
    /// </summary>
    public class TMainWindow2HipValleyVmShower
    {
        private const string HipValleyConfigWindowGuid = "B7C4E2A9-3D61-4F8E-A05B-9E2D7C1F4A68";

        public static bool? ShowForm(UIApplication uiApp)
        {
            var shower = new TMainWindow2Shower<HipValleyConfigTreeWindowVM>(HipValleyConfigWindowGuid);
            // The null return tells the caller that no dialog ran in this call, and nothing is
            // read from the document before this check.
            if (shower.WasAlreadyOpened)
            {
                return null;
            }

            Document doc = uiApp.ActiveUIDocument.Document;
            TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);
            // FrameLayerType.All lists the configurations of every layer. GetRepository writes a
            // Frame default when none is stored and finds the family types in this document before
            // the manager gets them. Each configuration opens as a single-node
            // HipValleyConfigTreeWindowVM.
            shower.ConfigManager = new GenericConfigManager<HipValleyConfigVm, HipValleyConfigTreeWindowVM>(
                HipValleyConfigRepository.GetRepository(doc, FrameLayerType.All),
                x => new HipValleyConfigTreeWindowVM(x), shower.Form, doc);
            // This must follow the ConfigManager assignment, because the current configuration
            // view model comes from that manager.
            shower.Form.BindCurrentConfig(shower.ConfigManager.GetCurentConfigVM());
            shower.Form.HelpUrl = AppDomainUtils.ConfigAppDomain.GetHelpUrl(string.Empty);
            shower.Form.Title = AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + ". " +
                                Localization.GetString("globalCaptionHipValleyConfiguration");
            shower.Form.DocHolder = new DocumentContainer(uiApp, false, true);
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(shower.Form, "HipValleyConfigurationWindowSettings.xml", true, true);

            // Returns the dialog's own result as given by ShowDialog.
            return shower.Form.ShowDialog();
        }
    }
}
