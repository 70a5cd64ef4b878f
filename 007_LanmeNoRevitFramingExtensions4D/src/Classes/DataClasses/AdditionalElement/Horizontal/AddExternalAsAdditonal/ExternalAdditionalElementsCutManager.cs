/*
 * Cuts the beams of a frame's external horizontal additional elements against the beams around
 * them. Cut walks the horizontal additional elements whose type reports IsExternal, resolves each
 * one's created-segment beams in the document and passes every beam to CutBeamWithAroundBeams,
 * which is imported from MultiHostCutBeamsService.
 */
using System.Linq;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.MultiHostCutBeamsService;
using LanmeNo.Wpf.Extensions;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal

{
    public class ExternalAdditionalElementsCutManager
    {
        private readonly Document _doc;
        private readonly TotalFrame _frame;

        public ExternalAdditionalElementsCutManager(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }


        public bool Cut()
        {
            var success = true;
            try
            {
                // A null frame, manager or list makes the foreach throw, and Cut returns false; a
                // failure on one element sets the result to false, but the remaining elements are
                // still cut.
                foreach (var addEl in _frame?.AdditionalElementsManager?.Horizontal
                             ?.Where(x => x?.HorizontalAdditionalElementType.IsExternal() == true))
                {
                    try
                    {
                        addEl?.CreatedSegment?.GetAllBeams(_doc).ForEach(CutBeamWithAroundBeams);
                    }
                    catch
                    {
                        success = false;
                    }
                }
            }
            catch
            {
                return false;
            }

            return success;
        }
    }
}
