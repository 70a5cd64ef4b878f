/*
 * Removes external horizontal additional elements from their frames. Elements come from the
 * current selection or a prompt, filtered to external additional elements in a frame. For each
 * one, the filter finds its frame and the additional data that holds it; the whole group with that
 * GroupUid is deleted, and the frame is persisted on its host's main layer. The delete flag set at
 * construction is passed on to the group deletion. A second entry point also accepts free external
 * frame elements and runs both removal paths on every pick.
 */
using System.Linq;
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
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using CsvHelper;
using Line = Autodesk.Revit.DB.Line;
using XYZ = Autodesk.Revit.DB.XYZ;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal

{
    public class RemoveExternalHorizontalAdditionalService
    {
        private readonly UIDocument _uiDoc;
        /// <summary>
        /// One filter instance serves the selection and the frame lookup, and in the combined
        /// command it is one side of the OR filter.
        /// </summary>
        private readonly ExternalAdditionalElementInFrameSelectionFilter _externalAdditionalFilter = new ExternalAdditionalElementInFrameSelectionFilter();
        private readonly bool _deleteExternal;

        public RemoveExternalHorizontalAdditionalService(UIDocument uiDoc) : this(uiDoc, false)
        {
            
        }

        public RemoveExternalHorizontalAdditionalService(UIDocument uiDoc, bool deleteExternal)
        {
            _deleteExternal = deleteExternal;
            _uiDoc = uiDoc;
        }

 
        public Result PromptToRemove()
        {
            var selected = _uiDoc.GetSelectedElementsOrPrompt(_externalAdditionalFilter, Localization.GetString("messageSelectExternalElement"));
            if (selected.Any())
            {
                foreach (var selectedElement in selected)
                {
                    PromtToRemoveElement(selectedElement);
                }
            }

            // Succeeded is returned even when nothing was selected or no frame matched.
            return Result.Succeeded;
        }

        private void PromtToRemoveElement(Element selectedElement)
        {
            var frame = _externalAdditionalFilter.GetFrame(selectedElement);
            if (frame != null)
            
            {
                // A null result here, meaning no matching additional data, skips both the deletion
                // and the persisting.
                var addData = ExternalAdditionalElementInFrameSelectionFilter.GetAdditionalExternal(frame, selectedElement);

                if (addData != null)
                {
                    // The whole group is removed, not only the picked element.
                    AdditionalHorizontalGroupUpdater.DeleteAdditionalHorizontalGroup(frame, addData.GroupUid, _uiDoc.Document, _deleteExternal);
                    // Persisting runs after the deletion, so the stored frame data reflects the
                    // removed group.
                    frame.PersistOn(frame.CommonWallFrameInfo.GetFrameHost(_uiDoc.Document), frame.LayerInfo.MainLayer);
                }
            }
        }

        public Result PromtRemoveOrRemoveExternalFreeFrameElement()
        {
            var elementSelectionFilter = new AddedExternalFreeFrameelementSelectionFilter();
            var selection = new LogicalOrSelectionFilter(_externalAdditionalFilter, elementSelectionFilter);
            var selecteds = _uiDoc.GetSelectedElementsOrPrompt(selection, Localization.GetString("messageSelectExternalElement"));
            
            // Each pick goes through both removals: the free-element path receives the filter for
            // its own checks, and PromtToRemoveElement does nothing when no frame is found for the
            // pick.
            foreach (var selected in selecteds) 
            {
                new AddFreeExternalFrameElementService(_uiDoc).PromtToRemoveExternalFreeFrameElement(selected, elementSelectionFilter);
                PromtToRemoveElement(selected);
            }

            return Result.Succeeded;
        }
    }
}
