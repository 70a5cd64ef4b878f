/*
 * Builds the view model for a horizontal additional nogging block: it wraps the creation settings
 * and frame in a HorAdditionalElementVM, then hands that object and the block settings from the
 * same data to a NoggingBlockVm.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public static class HorizontalAdditonalNoggingVmFactory
    {
        public static NoggingBlockVm CreateStandard(AdditionalElementCreateData settings, TotalFrame frame,
            TypesFilter typesFilter, bool extendEndsEnabled, Document doc, FormShowReason formShowReason,
            IEventAggregator eventAggregator)
        {
            // Held at false for every block made here and passed as the construction-info
            // argument.
            var constructionInfo = false;
            // Whether wood-element formulas are enabled comes from the frame's tool settings.
            var def = new HorAdditionalElementVM(settings, typesFilter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, frame.GetConfigurationType(), frame);
            // Set before the view model is handed on, so the block receives it already configured.
            def.showReason = formShowReason;
            // Stud type is fixed to RegularStud and nogging type to HorizontalAdditionalNogging.
            return new NoggingBlockVm(null, null, settings.NoggingSettings.Block,
                extendEndsEnabled, StudType.RegularStud, frame.GetConfigurationType(), 
                constructionInfo, typesFilter, doc, TypeOfNogging.HorizontalAdditionalNogging,
                eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs(), null, def, null);
        }
    }
}
