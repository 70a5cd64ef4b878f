/*
 * Lets the user pick several openings, either from the current selection or by repeated single
 * picks, and groups them by the framed host of each one. It then settles on one frame layer for
 * all hosts and opens one settings dialog seeded from the first opening. The callback passed to
 * that dialog copies the first opening's settings onto every picked opening and rebuilds each
 * through OpeningModifyer.UpdateSingleOpening, with one counter on the progress bar for all of
 * them. GetMultipleOpeningsMultiPickAndMainFrames builds the groups that
 * PromptToChangeOpeningParameters walks, and PickLayerType is asked only when more than one layer
 * remains. An exception sets the result to Failed, and the progress window is hidden when both
 * the callback and the outer method finish.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Parameters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanmeNo.ProgressBar.Progress;
using static Ac.Mui.Localization;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Common.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Actions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters
{
    /// <summary>
    /// Used for painting openings
    /// </summary>
    public class MultipleOpeningModifier
    {
        /// <summary>
        /// Its selection is read and cleared, and its Document is passed to the dialog and to the
        /// settings applier.
        /// </summary>
        private readonly UIDocument _uiDoc;

        /// <summary>
        /// Constructor for change wall/floor/ceiling opening
        /// </summary>
        /// <param name="uiDoc"></param>
        public MultipleOpeningModifier(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// exeResult is captured by the callback and overwritten for each opening, so the value
        /// returned stays Succeeded unless the callback has already run, or an exception was
        /// caught, by the time this method returns.
        /// </summary>
        public Result PromptToChangeOpeningParameters(BeamTypesCahce beamCache)
        {
            Result exeResult = Result.Succeeded;
            try
            {
                List<Tuple<List<Element>, WallAndFrames>> openingsAndTheirFrames = GetMultipleOpeningsMultiPickAndMainFrames(_uiDoc);
                // The selection is cleared whether or not any opening was found.
                SelectionUtils.ClearSelection(_uiDoc);
                if (openingsAndTheirFrames.Any())
                {
                    // The first group's first opening, looked up in that host's first frame, seeds
                    // the dialog; every other opening later receives its settings.
                    Tuple<List<Element>, WallAndFrames> first = openingsAndTheirFrames.First();

                    //default opening edit options are based on firs opening and frame
                    TotalFrame firstFrame = first.Item2.Frames.First();
                    FramingHost firstFrameHost = first.Item2.FrameHost;
                    FrameOpening defaultFrameOpening = firstFrame.SearchOpening(first.Item1.First().UniqueId, firstFrameHost);

                    // The total spans all groups, so groups of 2 and 3 openings give a status
                    // running from 1/5 to 5/5.
                    int totalOpeningCount = openingsAndTheirFrames.Sum(x => x.Item1.Count);
                    OpeningModifyer.ShowModifyOpeningForm(defaultFrameOpening, firstFrame, _uiDoc.Document, beamCache, null, () =>
                    {
                        try
                        {
                            int counter = 1;
                            // Progress is started once for the whole batch, which is why
                            // UpdateSingleOpening is later called with startProgress set to false.
                            FramingUpdater.StartProgress(true, GetString("messageUpdatingFrameOpenings"));
                            foreach (Tuple<List<Element>, WallAndFrames> wallAndFramesTuple in openingsAndTheirFrames)
                            {
                                // Each group uses its own host's first frame, and one
                                // FramingUpdater is shared by all openings of that group.
                                var frame = wallAndFramesTuple.Item2.Frames.First();
                                var frameHost = wallAndFramesTuple.Item2.FrameHost;
                                FramingUpdater framingUpdater = new FramingUpdater(frameHost, frame);
                                foreach (Element westernElement in wallAndFramesTuple.Item1)
                                {
                                    // The counter advances before the lookup, so an opening that
                                    // is skipped below still uses up a number.
                                    SetStatus($"{counter++}/{totalOpeningCount}");
                                    FrameOpening fOpening = frame.SearchOpening(westernElement.UniqueId, frameHost);
                                    // Openings not found in the frame are skipped without changes.
                                    if (fOpening == null)
                                    {
                                        continue;
                                    }

                                    // Called once for each found opening, before its settings are
                                    // overwritten.
                                    GlobalTransaction.CommitTransactionWallPlus();
                                    // Only base-class values are copied; the header types and
                                    // flags are taken from the default opening's header objects
                                    // just below.
                                    ReflectionUtils.CopyBaseClassValuesToDerivedClass(defaultFrameOpening.OpeningSettings, fOpening.OpeningSettings);

                                    // Any exception here is ignored, and assignments made before
                                    // it stay in place, so the opening keeps the values copied
                                    // above for the rest.
                                    try
                                    {
                                        if (defaultFrameOpening.OpeningHeader != null)
                                        {
                                            fOpening.OpeningSettings.HeaderType = defaultFrameOpening.OpeningHeader.HeaderType;
                                            fOpening.OpeningSettings.HeaderIsSkylightLike = defaultFrameOpening.OpeningHeader.IsSkylightLike;
                                            fOpening.OpeningSettings.HeaderRotateBySlope = defaultFrameOpening.OpeningHeader.RotateBySlope;
                                        }
                                        if (defaultFrameOpening.TopSupportHeader != null)
                                        {
                                            fOpening.OpeningSettings.TopSupportHeaderType = defaultFrameOpening.TopSupportHeader.HeaderType;
                                        }
                                    }
                                    catch { }

                                    FrameOpeningSettingsApplier.ApplyDefault(fOpening, fOpening.OpeningSettings, _uiDoc.Document, frame);
                                    // The short update runs with the shared updater and without
                                    // starting its own progress.
                                    exeResult = OpeningModifyer.UpdateSingleOpening(fOpening, frame, frameHost, framingUpdater, false);

                                    // Cancelled stops the whole batch; openings already updated
                                    // keep their changes and the rest stay untouched.
                                    if (exeResult == Result.Cancelled)
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                        catch { exeResult = Result.Failed; }
                        finally
                        {
                            // Hides the progress bar even when the loop ends early or throws.
                            if (IsShown)
                            {
                                Hide(true);
                            }
                        }
                        return;
                    });
                }
            }
            catch
            {
                exeResult = Result.Failed;
            }
            finally
            {
                // Also covers exceptions raised before or while the dialog is shown.
                if (IsShown)
                {
                    Hide(true);
                }
            }
            return exeResult;
        }

        /// <summary>
        ///     Used for painting openings
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <returns></returns>
        public static List<Tuple<List<Element>, WallAndFrames>> GetMultipleOpeningsMultiPickAndMainFrames(UIDocument uiDoc)
        {
            // Stays empty, and is returned empty, when nothing is picked, no layer is chosen or
            // any step throws.
            List<Tuple<List<Element>, WallAndFrames>> openingsAndTheirFrames = new List<Tuple<List<Element>, WallAndFrames>>();
            try
            {
                ISelectionFilter openingSelection = new OpeningSelectionFilter(true);
                // An existing selection, filtered to openings, takes priority over picking.
                List<Element> selectedElements =
                    SelectionUtils.GetElementsFromSelection(uiDoc, openingSelection);


                //use pick object instead
                if (!selectedElements.Any())
                {
                    Element eachElement;
                    // Prompts one opening at a time and stops when the prompt yields null.
                    do
                    {
                        eachElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, openingSelection, GetString("messageSelectMultiOpening"));
                        if (eachElement != null)
                        {
                            selectedElements.Add(eachElement);
                        }
                    } while (eachElement != null);
                }

                if (selectedElements.Any())
                {
                    // Openings are grouped by the id of their framed host; if a host cannot be
                    // resolved, the exception ends the method with an empty result.
                    IEnumerable<IGrouping<ElementId, Element>> groupedElements = selectedElements.GroupBy(x => ((Element)WallStudSelectionManager.GetFramedHostObjectFromOpening(uiDoc.Document, x)).Id);


                    // Holds one list of framed layers per host, which are combined below.
                    List<List<FrameLayerType>> framedLayers = new List<List<FrameLayerType>>();
                    foreach (IGrouping<ElementId, Element> gElements in groupedElements)
                    {
                        framedLayers.Add(TotalFrameUtils.GetFramedLayers(new FramingHost(CollectorUtils.GetElement(uiDoc.Document, gElements.Key))));
                    }
                    // When the combination yields nothing, Frame is added so that there is always
                    // a candidate.
                    List<FrameLayerType> commonFramdeLayers = CollectionUtils.GetCommonList(framedLayers);

                    if (!commonFramdeLayers.Any())
                    {
                        commonFramdeLayers.Add(FrameLayerType.Frame);
                    }

                    // A single candidate is taken without asking the user.
                    FrameLayerType framedLayerPick = commonFramdeLayers.FirstOrDefault();

                    if (commonFramdeLayers.Count > 1)
                    {
                        framedLayerPick = PickLayerType(commonFramdeLayers);
                    }

                    // INVALID comes from PickLayerType on cancel or failure and leaves the result
                    // empty.
                    if (framedLayerPick != FrameLayerType.INVALID)
                    {
                        foreach (IGrouping<ElementId, Element> gElements in groupedElements)
                        {
                            // Hosts with no frame on the chosen layer are left out of the result.
                            var commonFrame = WallAndFrames.GetFrame(new FramingHost(CollectorUtils.GetElement(uiDoc.Document, gElements.Key)), framedLayerPick.MapTo());

                            if (commonFrame != null && commonFrame.Frames.Any())
                            {
                                // Each opening is fetched again by id, and openings that no longer
                                // resolve are dropped.
                                openingsAndTheirFrames.Add(new Tuple<List<Element>, WallAndFrames>(
                                    gElements.Select(x => CollectorUtils.GetElement(uiDoc.Document, x.Id))
                                         .Where(x => x != null).ToList(), commonFrame
                                    ));
                            }
                        }
                    }
                }

            }
            catch { }

            return openingsAndTheirFrames;
        }

        /// <summary>
        /// Shows a combobox dialog listing the layer names, preselecting Frame when it is offered;
        /// it returns the chosen layer on OK and INVALID on cancel or on any exception.
        /// </summary>
        private static FrameLayerType PickLayerType(List<FrameLayerType> frameLayerTypes)
        {
            try
            {
                SelectItemVm itemViewModel = new SelectItemVm()
                {
                    Items = new List<DisplayModel>(frameLayerTypes.Select(x=>new DisplayModel(x.ToString(), MultilangEnumerationConv.GetMultilanguageString(x))))
                };

                // Ids are the enum names, so the check compares against the name of Frame.
                if (itemViewModel.Items.Any(x => x.Id == FrameLayerType.Frame.ToString()))
                {
                    itemViewModel.SelectedId = FrameLayerType.Frame.ToString();
                }

                var window = new SelectValueWithCombobox()
                {
                    Title = GetString("buttonSelect"),
                    DataContext = itemViewModel,
                    Width = 300
                };

                bool? showDialog = window.ShowDialog();
                if ((showDialog.HasValue) && (showDialog.Value))
                {
                    // SelectedId holds an enum name, so Enum.Parse turns it back; a missing
                    // selection makes Parse throw, which gives INVALID.
                    return (FrameLayerType)Enum.Parse(typeof(FrameLayerType), itemViewModel.SelectedId);
                }
            }
            catch
            {
            }

            return FrameLayerType.INVALID;
        }
    }
}
