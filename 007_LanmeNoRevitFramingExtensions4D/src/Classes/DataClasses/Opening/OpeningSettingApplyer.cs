/*
 * Applies an opening configuration the user chose to an opening of a frame: the opening keeps its
 * name as the configuration it was framed with and takes its settings (FrameOpening.InitOpening). Written from
 * its caller (OpeningConfigurationApplyManager), which first puts the configuration's defaults on
 * the opening (FrameOpeningSettingsApplier.ApplyDefault).
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningSettingApplyer
    {
        private readonly Document _doc;
        private readonly TotalFrame _frame;

        public OpeningSettingApplyer(Document doc, TotalFrame frame)
        {
            _doc = doc;
            _frame = frame;
        }

        public void Apply(FrameOpening opening, FrameInfoOpeningConfig config)
        {
            if (opening == null || config == null)
                return;

            opening.InitialConfigurationName = config.ConfigurationName;
            opening.InitOpening(_frame, config, _doc);
        }
    }
}
