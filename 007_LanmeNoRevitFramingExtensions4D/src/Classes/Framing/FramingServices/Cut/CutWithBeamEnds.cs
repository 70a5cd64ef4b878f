/*
 * Cuts framing beams against the beams that meet their ends, repeating for as long as the user
 * keeps picking beams. The constructor wraps three steps in providers: picking the beams, finding
 * the elements at each beam's ends, and undoing existing cuts. CutBeamEnds then runs them in a
 * fixed order for each selection. First it collects each picked beam with its end elements. Then
 * it undoes old cuts and regenerates the document. Then it cuts, commits the shared transaction
 * and refreshes the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingDimensioning.Common.Providers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Cut;

public class CutWithBeamEnds
{
    private readonly IProvider<IEnumerable<FamilyInstance>> _beamsToCutProvider;
    private readonly IValueProvider<FamilyInstance, List<Element>> _intersectingElementsAtEndProvider;
    private readonly IValueProvider<List<Tuple<FamilyInstance, List<Element>>>, Result> _uncut;
    private readonly UIDocument _uiDoc;

    public CutWithBeamEnds(UIDocument uiDoc)
    {
        _uiDoc = uiDoc;
        // Prompts the user for beams to cut. An empty result ends the loop in CutBeamEnds.
        _beamsToCutProvider = new FuncProvider<IEnumerable<FamilyInstance>>(() =>
            MultiHostCutBeamsService.GetBeams(uiDoc, Ac.Mui.Localization.GetString("messageSelectBeamToCutWith")));
        _intersectingElementsAtEndProvider =
            new FucValueProvider<FamilyInstance, List<Element>>((el) =>
            {
                // Beams near the picked beam's bounding box are gathered first, then narrowed to
                // those meeting its ends.
                var allBeams = MultiHostCutBeamsService.GetBeamsInBBox<FamilyInstance>(el);
                return MultiHostCutBeamsService.GetBemsIntersectingEnds(uiDoc, el, allBeams);
            });
        _uncut =
            new FucValueProvider<List<Tuple<FamilyInstance, List<Element>>>, Result>(
                MultiHostCutBeamsService.Uncut);
    }

    public Result CutBeamEnds()
    {
        // Stays Succeeded when the first selection is empty and the loop never runs.
        var result = Result.Succeeded;
        try
        {
            var beamsToCut = _beamsToCutProvider.Provide();
            while (beamsToCut.Any())
            {
                Progress.Show(Ac.Mui.Localization.GetString("messageUnCuttingFrame"), true);
                Progress.ShowCancelButton();
                Progress.SetStatus(Ac.Mui.Localization.GetString("messageCollectingData"));
                // Each entry pairs one picked beam with the elements found at its ends. The same
                // list feeds both the uncut and the cut step.
                var cut = new List<Tuple<FamilyInstance, List<Element>>>();
                foreach (var familyInstance in beamsToCut)
                {
                    var allBeams = _intersectingElementsAtEndProvider.Provide(familyInstance);
                    cut.Add(new Tuple<FamilyInstance, List<Element>>(familyInstance, allBeams));
                }

                if (cut.Any())
                {
                    result = _uncut.Provide(cut);
                    if (result == Result.Cancelled)
                        return Result.Cancelled;
                    // Regenerating here lets the cut step see geometry without the old cuts.
                    DocumentRefreshUtils.RegenerateDocument(_uiDoc.Document);
                }

                result = MultiHostCutBeamsService.Cut(cut, false, false);
                if (result == Result.Cancelled)
                    return Result.Cancelled;
                if (result != Result.Cancelled)
                {
                    if (Progress.IsShown)
                        Progress.Hide(true);
                    GlobalTransaction.CommitTransactionWallPlus();
                    DocumentRefreshUtils.RefreshActiveView(_uiDoc);
                    // Asks for the next selection; the loop continues until the user picks
                    // nothing.
                    beamsToCut = _beamsToCutProvider.Provide();
                }
            }
        }
        catch
        {
            // reported to the caller as Failed
            result = Result.Failed;
        }
        finally
        {
            // Any exit, including a swallowed exception or an early Cancelled return, closes the
            // progress window.
            if (Progress.IsShown)
                Progress.Hide(true);
        }

        return result;
    }
}
