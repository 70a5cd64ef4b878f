/*
 * Deletes external horizontal additional elements by handing off to
 * RemoveExternalHorizontalAdditionalService with its delete flag set to true. That service passes
 * the flag on to AdditionalHorizontalGroupUpdater.DeleteAdditionalHorizontalGroup for each
 * selected element's group.
 */
using System.Linq.Expressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Ac.Mui;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using Line = Autodesk.Revit.DB.Line;
using XYZ = Autodesk.Revit.DB.XYZ;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal

{
    public class DeleteExternalHorizontalAdditionalService
    {
        private readonly UIDocument _uiDoc;

        public DeleteExternalHorizontalAdditionalService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public Result PromtToDelete()
        {   
            // The true flag is the only difference from the plain remove command, whose
            // one-argument constructor passes false.
            var remover = new RemoveExternalHorizontalAdditionalService(_uiDoc, true);

            return remover.PromptToRemove();
        }
    }
}
