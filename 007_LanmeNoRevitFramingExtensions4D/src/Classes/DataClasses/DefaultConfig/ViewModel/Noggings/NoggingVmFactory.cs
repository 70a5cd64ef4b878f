/*
 * Creates the nogging block view model that matches the nogging type. Cut-opening and vertical
 * free noggings get their own info view models and no NoggingInfoVM. Vertical and all other
 * noggings share one NoggingInfoVM and differ only in stud type.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public static class NoggingVmFactory
    {
        public static NoggingBlockVm CreateStandard(NoggingSettings noggingSettings, ConfigurationType ct, TypeOfNogging typeOfNogging, int index, TypesFilter typesFilter, bool extendEndsEnabled, Document doc, IEventAggregator eventAggregator, WeakFunc<string, bool> elementBelongsPredicate)
        {
            // This flag never changes, so every block is built with false.
            bool blockFlag = false;

            if (typeOfNogging == TypeOfNogging.CutOpeningsNogging)
            {
                CutOpeningsInfoVM cutOpeningsInfo = new CutOpeningsInfoVM(noggingSettings.Settings, typesFilter, ct);
                // The cut-opening info goes into the argument slot after the predicate, and the
                // NoggingInfoVM slot is null.
                return new NoggingBlockVm(noggingSettings, null, noggingSettings.Block, extendEndsEnabled, Mark.StudType.CutOpeningStud, ct, blockFlag, typesFilter, doc, typeOfNogging, eventAggregator, elementBelongsPredicate, cutOpeningsInfo, null, null);
            }

            if (typeOfNogging == TypeOfNogging.VerticalFreeNogging)
            {
                // The as cast yields null when the settings are not VerticalFreeNogingInfo.
                VerticalFreeNogingInfoVM verticalFreeInfo = new VerticalFreeNogingInfoVM(noggingSettings.Settings as VerticalFreeNogingInfo, typesFilter, ct, noggingSettings);
                // This changes the caller's settings object: OrderNumber is set to 99 before the
                // block is built.
                noggingSettings.OrderNumber = 99;
                return new NoggingBlockVm(noggingSettings, null, noggingSettings.Block, extendEndsEnabled, Mark.StudType.VerticalNoggingStud, ct, blockFlag, typesFilter, doc, typeOfNogging, eventAggregator, elementBelongsPredicate, null, null, verticalFreeInfo)
                {
                    TAG = "CustomDisplayName",
                    DisplayName = FramingLocalizationUtils.GetString("globalCaptionVerticalFreeNoggingSecondaryFrame", ""),
                    IsVisible = TreeNodesInfoVM.IsConcreteVisible()
                };
            }

            // The index and extendEndsEnabled values reach a NoggingInfoVM only for the remaining
            // types.
            NoggingInfoVM noggingInfo = new NoggingInfoVM(noggingSettings.Settings, ct, typeOfNogging, index, typesFilter, extendEndsEnabled);

            if (typeOfNogging == TypeOfNogging.VerticalNogging)
            {
                return new NoggingBlockVm(noggingSettings, noggingInfo, noggingSettings.Block, extendEndsEnabled, Mark.StudType.VerticalNoggingStud, ct, blockFlag, typesFilter, doc, typeOfNogging, eventAggregator, elementBelongsPredicate, null, null, null);
            }

            // Every other type, including any the checks above do not name, gets the NoggingStud
            // stud type.
            return new NoggingBlockVm(noggingSettings, noggingInfo, noggingSettings.Block, extendEndsEnabled, Mark.StudType.NoggingStud, ct, blockFlag, typesFilter, doc, typeOfNogging, eventAggregator, elementBelongsPredicate, null, null, null);
        }
    }
}
