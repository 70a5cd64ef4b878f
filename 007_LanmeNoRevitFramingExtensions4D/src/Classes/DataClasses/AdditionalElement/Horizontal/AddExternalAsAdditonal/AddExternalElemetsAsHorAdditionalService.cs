/*
 * Gathers the external elements to convert and hands them to AddExternalElemetsAsHorAdditional.
 * Elements already selected that pass the non-frame line-based beam filter are used as they are.
 * If none are selected, the user is prompted again and again until a pick returns null, and
 * elements already collected are ignored. A frame is then resolved through
 * WallStudSelectionManager and the add result is returned; any step that yields nothing ends in
 * Cancelled.
 */
using System.Collections.Generic;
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
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using CsvHelper;
using Line = Autodesk.Revit.DB.Line;
using XYZ = Autodesk.Revit.DB.XYZ;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.Service;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.MultiHostCutBeamsService;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal
{
    public class AddExternalElemetsAsHorAdditionalService
    {
        private readonly UIDocument _uiDoc;

        public AddExternalElemetsAsHorAdditionalService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// vertically is passed on to the creator, where it controls slope rotation and the
        /// vertical splitting of crossed studs.
        /// </summary>
        public Result PromtToAddExternalAsAdditional(bool vertically)
        {
            var createdExternalElements = new List<Element>();

            var selectionFilter = new NonFrameLineBasedBeamSelectionFilter();
            var selectedSelement = _uiDoc.GetElementsFromSelection(selectionFilter);
            if(!selectedSelement.Any())
                while (true)
                {
                    // A null pick is the only way out of the loop.
                    var singleSelected = _uiDoc.PromptUserToSelectInModel(ObjectType.Element, selectionFilter, Localization.GetString("globalMessageSelectExternalSplitingElements"));
                    if (singleSelected == null)
                    {
                        break;
                    }

                    // Picks are compared by element Id, so picking the same element twice keeps
                    // only one entry.
                    if (createdExternalElements.All(x => x.Id != singleSelected.Id))
                    {
                        createdExternalElements.Add(singleSelected);
                    }
                }
            else
            {
                createdExternalElements = selectedSelement;
            }
            

            if (createdExternalElements.Any())
            {
                // If no frame is found here, the collected elements are dropped and Cancelled is
                // returned.
                var hostAndFrame = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, false);
                if (hostAndFrame != null)
                {
                    var externalAdditionalCreator = new AddExternalElemetsAsHorAdditional(hostAndFrame, vertically);
                    return externalAdditionalCreator.Add(createdExternalElements);
                }
            }

            return Result.Cancelled;
        }


    }
}
