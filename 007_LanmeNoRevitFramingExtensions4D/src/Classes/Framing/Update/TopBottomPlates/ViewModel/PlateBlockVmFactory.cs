/*
 * Builds a plate block view model for a stud type and its plate settings. It always builds it as
 * an instance configuration, and it passes the document, types filter, formulas flag, event
 * aggregator and element predicate straight to the view model constructor.
 */
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using JetBrains.Annotations;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    [PublicAPI]
    public static class PlateBlockVmFactory
    {
        public static PlateBlockVm Create(StudType studsType, PlateSettings plateSettings, Document doc, 
            TypesFilter typesFilter, bool extendEndsEnabled, bool newFormulasEnabled, IEventAggregator eventAggregator,
            WeakFunc<string, bool> elementBelongsPredicate)
        {
            bool isInstanceConfiguration = true;
            // The literal false fills the constructor's extend-ends slot, so the built view model
            // always starts with that option off.
            var plateBlockVm = new PlateBlockVm(plateSettings, false, studsType, isInstanceConfiguration, typesFilter, doc, newFormulasEnabled, 
                eventAggregator, elementBelongsPredicate);
            return plateBlockVm;
        }
    }
}
