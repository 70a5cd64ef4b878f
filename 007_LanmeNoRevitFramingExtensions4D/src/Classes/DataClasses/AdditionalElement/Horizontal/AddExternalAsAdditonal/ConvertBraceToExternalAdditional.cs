/*
 * Converts a brace that the user picks in a frame into an external horizontal additional element.
 * SelectedBracesInFrameProvider prompts with a brace filter and pairs the picked element with its
 * frame. The service then strips that brace's entries from the frame's bracing list through
 * BraceDataFromFrameRemover. Finally it passes the same element to
 * AddExternalElemetsAsHorAdditional, so the existing brace instance becomes the additional
 * element's beam. The conversion runs with vertically set to false.
 */
using System;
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
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal
{
    public class ConvertBraceToExternalHorAdditionalService
    {
        private readonly UIDocument _uiDoc;
        private readonly IProvider<FrameAndSelectedElements> _braceProvider;
        /// <summary>
        /// Built in the constructor; it accepts a null argument and uses only the first frame of
        /// the host.
        /// </summary>
        private Action<FrameAndSelectedElements> _removeBracesFromFrame;

        public ConvertBraceToExternalHorAdditionalService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _braceProvider = new SelectedBracesInFrameProvider(uiDoc);
            _removeBracesFromFrame = frameAndBraces =>
            {
                if (frameAndBraces != null)
                {
                    var eraser = new BraceDataFromFrameRemover(frameAndBraces.HostAndFrames
                        .Frames.FirstOrDefault());

                    foreach (var brace in frameAndBraces.SelectedElements)
                    {
                        eraser.RemoveBraceData(brace);
                    }
                }

                return;
            };
        }

        public Result PromtToConvertBraceToExternalAdditional()
        {
            // Held at false, so crossed studs are not split vertically and the noggings do not
            // rotate by slope.
            var vertically = false;

            var braceAndFrame = _braceProvider.Provide();

            if (braceAndFrame != null)
            {

                var frame = braceAndFrame.HostAndFrames.Frames.FirstOrDefault();
                var elements = braceAndFrame.SelectedElements;
                if (frame != null && elements.Any())
                {
                    // The brace data is removed before Add runs its frame update, so the frame's
                    // bracing list no longer holds the element at that point; nothing in this
                    // method restores the data if Add fails or is cancelled.
                    _removeBracesFromFrame(braceAndFrame);
                    var externalAdditionalCreator = new AddExternalElemetsAsHorAdditional(braceAndFrame.HostAndFrames, vertically);
                    return externalAdditionalCreator.Add(elements);
                }
            }

            return Result.Cancelled;
        }
    }

    public class SelectedBracesInFrameProvider : IProvider<FrameAndSelectedElements>
    {
        private readonly UIDocument _uiDoc;

        public SelectedBracesInFrameProvider(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public FrameAndSelectedElements Provide()
        {
            // The out element is the picked brace; when it is null, no result is built, whatever
            // frame was found.
            var hostAndFrame = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, out var fi,
                FramingLocalizationUtils.GetString("messageSelectBrace"), new BraceSelectionFilter());
            if (fi != null)
            {
                return new FrameAndSelectedElements(hostAndFrame, new List<Element>(){fi});
            }

            return null;
        }
    }
    /// <summary>
    /// Changes only the bracing list of the frame object it is given; nothing here writes that list
    /// back to the document.
    /// </summary>
    public class BraceDataFromFrameRemover
    {
        readonly TotalFrame _frame;
        public BraceDataFromFrameRemover(TotalFrame frame)
        {
            _frame = frame;
        }

        public bool RemoveBraceData(Element brace)
        {
            try
            {
                if (brace != null)
                {
                    // Removes every brace whose profile beams include the element's unique ID; a
                    // null link anywhere in the chain makes this a no-op, and a null beam manager
                    // counts as no match.
                    _frame?.BracingManager?.Braces?
                        .RemoveAll(x => x.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(brace.UniqueId) 
                                        ?? false);
                }
            }
            catch
            {
            }

            return false;
        }

    }
}
