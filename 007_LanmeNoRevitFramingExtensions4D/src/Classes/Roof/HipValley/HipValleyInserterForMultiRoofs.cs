/*
 * Drives the hip, valley and ridge framing commands over one or more roofs. Each insert command
 * gathers RoofAnalyzer objects, loads a HipValleyConfigRepository for the allowed layer type and
 * asks the user for a RafterInsertionConfig. It then calls
 * HipValleyInsertedData.DeleteWithInvalidHostUid and runs one HipValleyInserter per analyzer, with
 * a RoofBeamType predicate that limits which beams are placed. Hip and valley runs allow Rafter
 * and HipJack, while ridge runs allow RidgeJoist only and can be narrowed per beam by AllowRidge.
 * The delete commands prompt for structural framing filtered by the type's "Usage" parameter and
 * match the picked beams to stored HipValleyInsertedData records by unique id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.SplitExtentions.Selection.RoofsProviders;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using static LanmeNo.ElementUtils.SelectionFilter;
using ElementCategoryFilter = LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.SplitExtentions.Utilities;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// Keeps the UI application and the document that was active at construction, and every command
    /// here works on that captured document.
    /// </summary>
    public class HipValleyInserterForMultiRoofs
    {
        private readonly UIApplication _uiApp;

        private readonly Document _doc;

        public HipValleyInserterForMultiRoofs(UIApplication uiApp)
        {
            _uiApp = uiApp;

            // Needs an active UI document when the object is built, and it is read only once.
            _doc = uiApp.ActiveUIDocument.Document;
        }

        /// <summary>
        /// Runs one hip and valley insertion pass over every roof analyzer taken from the selection
        /// or from a prompt, linked roofs included.
        /// </summary>
        public Result InsertHipValley(FrameLayerType allowedFrameLayerType, string formCaption)
        {
            List<RoofAnalyzer> analyzers =
                HostSplitMUtils.GetRoofAnalyzerOrPromptToSelectIncludindLinked(_uiApp);

            // A null or empty analyzer list cancels before the config form is shown, so nothing in
            // the document is touched.
            if (analyzers.IsNullOrEmptyIList())
            {
                return Result.Cancelled;
            }

            HipValleyConfigRepository hipValleyConfigRepository =
                HipValleyConfigRepository.GetRepository(_doc, allowedFrameLayerType);

            // A null config from the form is treated as a user cancel.
            RafterInsertionConfig? insertionConfig = new RafterInsertionConfigBySelectionProvider(
                new DocumentContainer(
                    _uiApp,
                    false,
                    true),
                formCaption, hipValleyConfigRepository).Provide();

            if (insertionConfig == null)
            {
                return Result.Cancelled;
            }

            // Cleanup runs only after a config is confirmed, so cancelling the form leaves the
            // stored records as they were.
            HipValleyInsertedData.DeleteWithInvalidHostUid(_doc);

            // Face analysis finishes on every analyzer before the first inserter is created.
            analyzers.ForEach(x => x.AnalyzeLayerFacesForBeamTypes());
            Predicate<RoofBeamType> roofBeamTypeAllowFilter = GetRoofBeamTypeAllowFilterHipValley();

            // Every inserter shares the same config, repository and type filter, so all roofs get
            // the same settings.
            analyzers.ForEach(x =>
                new HipValleyInserter(_doc, insertionConfig, x, hipValleyConfigRepository, roofBeamTypeAllowFilter,
                        allowedFrameLayerType, formCaption)
                    .InsertRoofBeams());

            return Result.Succeeded;
        }

        /// <summary>
        /// Inserts hip and valley framing across pairs of connected roofs. One DocumentContainer is
        /// shared by the face provider, the analyzer provider, the config form and the final
        /// regeneration.
        /// </summary>
        public Result InsertHipValleyBetweenTwoRoofs(FrameLayerType allowedFrameLayerType, string formCaption)
        {

            DocumentContainer documentContainer = new(_uiApp, false, true);

            List<ConnectedHostSplitModels> connectedHostSplitModels =
                new ConnectedRoofsFacesProvider(documentContainer, formCaption).Provide();

            if (connectedHostSplitModels.IsNullOrEmptyIList())
            {
                return Result.Cancelled;
            }


            ConnectedRoofsAnalyzerProvider roofsAnalyzerProvider = new(documentContainer);
            List<RoofAnalyzer> connectedRoofAnalyzers = new();

            // Connected models whose analyzer comes back null are skipped; if none yields an
            // analyzer, the command cancels.
            foreach (ConnectedHostSplitModels connectedHostSplitModel in connectedHostSplitModels)
            {
                RoofAnalyzer? roofAnalyzer = roofsAnalyzerProvider.Provide(connectedHostSplitModel);
                if (roofAnalyzer == null)
                {
                    continue;
                }

                connectedRoofAnalyzers.Add(roofAnalyzer);
            }

            if (connectedRoofAnalyzers.IsNullOrEmptyIList())
            {
                return Result.Cancelled;
            }

            HipValleyConfigRepository hipValleyConfigRepository =
                HipValleyConfigRepository.GetRepository(_doc, allowedFrameLayerType);

            RafterInsertionConfig? insertionConfig = new RafterInsertionConfigBySelectionProvider(
                documentContainer,
                formCaption, hipValleyConfigRepository).Provide();

            if (insertionConfig == null)
            {
                return Result.Cancelled;
            }

            HipValleyInsertedData.DeleteWithInvalidHostUid(_doc);

            Predicate<RoofBeamType> roofBeamTypeAllowFilter = GetRoofBeamTypeAllowFilterHipValley();

            List<RoofBeamMInserted> resultedBeams = new();

            // Beams returned by each inserter are collected, and null or empty results are
            // ignored, so the parameter pass below covers all roof pairs together.
            foreach (RoofAnalyzer analyzers in connectedRoofAnalyzers)
            {
                List<RoofBeamMInserted>? result = new HipValleyInserter(_doc, insertionConfig, analyzers,
                        hipValleyConfigRepository,
                        roofBeamTypeAllowFilter, allowedFrameLayerType, formCaption)
                    .InsertRoofBeams(false);

                if (!result.IsNullOrEmptyIList())
                {
                    resultedBeams.AddRange(result);
                }
            }

            // The document is regenerated once, after every pair is inserted and before any
            // parameter is written to the new beams.
            documentContainer.RegenerateDocument();

            if (!resultedBeams.IsNullOrEmptyIList())
            {
                foreach (RoofBeamMInserted roofBeamMInserted in resultedBeams)
                {
                    // Only beams that are both HipJack and connected as Main get Delta_Z set to 1.
                    // A HipJack with any other connection type, or a Rafter with a Main
                    // connection, is left unchanged.
                    if (roofBeamMInserted.BeamInfo.RoofbeamType == RoofBeamType.HipJack &&
                        roofBeamMInserted.BeamInfo.ConnectionType == CurvesConnectionType.Main)
                    {
                        FramingParameterUtils.SetParameterValue(roofBeamMInserted.Beam, "Delta_Z", 1);
                    }
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// This same filter also limits which beams the hip and valley delete command removes from
        /// a record.
        /// </summary>
        private static Predicate<RoofBeamType> GetRoofBeamTypeAllowFilterHipValley()
        {
            return x => x == RoofBeamType.Rafter || x == RoofBeamType.HipJack;
        }

        public Result InsertAllRidges(FrameLayerType allowedFrameLayerType, string formCaption)
        {
            return InsertSingleOrAllRidges(allowedFrameLayerType, formCaption);
        }

        public Result InsertRidge(FrameLayerType allowedFrameLayerType, string formCaption)
        {
            return InsertSingleOrAllRidges(allowedFrameLayerType, formCaption, true);
        }

        /// <summary>
        /// The single flag is false by default, so InsertAllRidges places every ridge found and
        /// InsertRidge passes true to filter ridges through AllowRidge.
        /// </summary>
        private Result InsertSingleOrAllRidges(FrameLayerType allowedFrameLayerType, string formCaption,bool single=false)
        {
            // Passes false to the analyzer getter, unlike the hip and valley path, which uses the
            // default.
            List<RoofAnalyzer> analyzers =
                HostSplitMUtils.GetRoofAnalyzerOrPromptToSelectIncludindLinked(_uiApp, false);

            if (analyzers.IsNullOrEmptyIList())
            {
                return Result.Cancelled;
            }


            // Unlike the hip and valley commands, cleanup runs here before the config form, so it
            // has already happened even if the user then cancels.
            HipValleyInsertedData.DeleteWithInvalidHostUid(_doc);

            HipValleyConfigRepository hipValleyConfigRepository =
                HipValleyConfigRepository.GetRepository(_doc, allowedFrameLayerType);

            RafterInsertionConfig? insertionConfig = new RafterInsertionConfigBySelectionProvider(
                new DocumentContainer(
                    _uiApp,
                    false,
                    true),
                formCaption, hipValleyConfigRepository).Provide();

            if (insertionConfig == null)
            {
                return Result.Cancelled;
            }

            analyzers.ForEach(x => x.AnalyzeLayerFacesForBeamTypes());
            Predicate<RoofBeamType> roofBeamTypeAllowFilter = RoofBeamTypeAllowFilterRidges();

            // AllowRidge is the per-beam gate for a single ridge; for all ridges it is replaced by
            // a predicate that accepts every beam.
            Func<RoofBeamM, RoofAnalyzer, bool> allowToPlaceRidge = AllowRidge;

            if (!single)
            {
                allowToPlaceRidge = (RoofBeamM x, RoofAnalyzer y) => true;
            }

            analyzers.ForEach(x =>
                new HipValleyInserter(_doc, insertionConfig, x, hipValleyConfigRepository, roofBeamTypeAllowFilter,
                        allowToPlaceRidge, allowedFrameLayerType, formCaption)
                    .InsertRoofBeams());

            return Result.Succeeded;
        }

        private static Predicate<RoofBeamType> RoofBeamTypeAllowFilterRidges()
        {
            return x => x == RoofBeamType.RidgeJoist;
        }

        /// <summary>
        /// Accepts a ridge beam only if one of its curves lies on an edge of a host the user
        /// selected. Four checks run in order and stop at the first hit. First, hosts without a
        /// selected face are checked on all their faces against LC, then against LCTransformed.
        /// Next, hosts with a selected face are checked on that face only, against LC and then
        /// LCTransformed. A null or empty host list, no match or any exception gives false.
        /// </summary>
        public bool AllowRidge(RoofBeamM beam, RoofAnalyzer roofAnalyzer)
        {
            try
            {
                if (roofAnalyzer.SelectedHostInUiWhichLeadedToFormingThisObject != null)
                {
                    // Cast throws if any selected item is not a HostSplitM, and the catch below
                    // turns that into false.
                    List<HostSplitM> all = roofAnalyzer.SelectedHostInUiWhichLeadedToFormingThisObject
                        .Cast<HostSplitM>().ToList();
                    if (all.Any())
                    {
                        bool any = all.Any(originalHost =>
                            originalHost.HostModel.SelectedFace == null && originalHost.HostModel.HostAllFaces
                                .Any(x => x.FaceI.FindEdgeCurve(beam.LC) != null));

                        if (!any)
                        {
                            any = all.Any(originalHost =>
                                originalHost.HostModel.SelectedFace == null && originalHost.HostModel.HostAllFaces
                                    .Any(x => x.FaceI.FindEdgeCurve(beam.LCTransformed) != null));
                        }
                        if (!any)
                        {
                            any = all.Any(originalHost =>
                                originalHost.HostModel.SelectedFace != null &&
                                originalHost.HostModel.SelectedFace.FaceI.FindEdgeCurve(beam.LC) != null);
                        }
                        if (!any)
                        {
                            any = all.Any(originalHost =>
                                originalHost.HostModel.SelectedFace != null &&
                                originalHost.HostModel.SelectedFace.FaceI.FindEdgeCurve(
                                                                             beam.LCTransformed) !=
                                                                         null);
                        }

                        return any;
                    }
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Lets the user pick beams whose type Usage is "Valley Rafter" or "Hip Rafter", then
        /// removes the Rafter and HipJack beams of every record hit by the picks.
        /// </summary>
        public Result PromptToDeleteAllHipValleys()
        {
            return PromptToDeleteHipValleyRidge(GetRoofBeamTypeAllowFilterHipValley(),
                x=> ParameterUtilsAc.GetParameterValueString(x.GetObjectTypeAsElement(),
                        "Usage") == "Valley Rafter"
                    || ParameterUtilsAc.GetParameterValueString(x.GetObjectTypeAsElement(), "Usage") == "Hip Rafter"
                , Localization.GetString("messageSelectHipValleyToDelete")
            );

        }

        /// <summary>
        /// The same group delete for ridges: picks are limited to Usage "Ridge Joist" and only
        /// RidgeJoist beams are removed from matched records.
        /// </summary>
        public Result PromptToDeleteAllRidges()
        {
            return PromptToDeleteHipValleyRidge(RoofBeamTypeAllowFilterRidges(),
                x=> ParameterUtilsAc.GetParameterValueString(x.GetObjectTypeAsElement(),
                        "Usage") == "Ridge Joist"
                , Localization.GetString("messageSelectRidgeToDelete")
            );
        }
        
        /// <summary>
        /// Deletes only the ridge beams the user picked, not their whole record. Each matched entry
        /// is removed from its record's list, and the record is persisted at once.
        /// </summary>
        public Result PromptToDeleteSingleRidge()
        {
            try
            {
                ElementCategoryFilter structuralFramingsFilter =
                    new(BuiltInCategory.OST_StructuralFraming);
                    

                PredicateSelectionFilter structuralPredicateSelectionFilter =
                    new(x =>
                        structuralFramingsFilter.AllowElement(x) &&
                        ParameterUtilsAc.GetParameterValueString(x.GetObjectTypeAsElement(),
                            "Usage") == "Ridge Joist");

                List<FamilyInstance> beamsSelected =
                    SelectionUtils.GetSelectedFamilyInstancesOrPrompt(
                        _uiApp.ActiveUIDocument,
                        structuralPredicateSelectionFilter,
                        Localization.GetString("messageSelectRidgeToDelete"));

                if (beamsSelected.Any())
                {
                    // All records are loaded once, before the loop, and the same in-memory objects
                    // are edited and persisted for every picked beam.
                    List<DataStorageAndEntityAndValue<HipValleyInsertedData>> hipValleyInsertedData =
                        HipValleyPeristance.GetAllDataStoragesWithEntities<HipValleyInsertedData>(_doc);

                    foreach (FamilyInstance element in beamsSelected)
                    {
                        bool breakOut = false;

                        foreach (DataStorageAndEntityAndValue<HipValleyInsertedData> hipValleyInsertedDatum in
                                 hipValleyInsertedData)
                        {
                            // Walking backwards keeps RemoveAt from shifting entries that have not
                            // been visited yet.
                            for (int i = hipValleyInsertedDatum.Value.InsertedHipValleyBeams.Count - 1;
                                 i >= 0;
                                 i--)
                            {
                                if (hipValleyInsertedDatum.Value.InsertedHipValleyBeams[i].BeamUid ==
                                    element.UniqueId)
                                {
                                    DocumentUtils.DeleteElement(_doc,
                                        hipValleyInsertedDatum.Value.InsertedHipValleyBeams[i].BeamUid);

                                    hipValleyInsertedDatum.Value.InsertedHipValleyBeams.RemoveAt(i);

                                    hipValleyInsertedDatum.Value.Persist(_doc,
                                        hipValleyInsertedDatum.StorageAndEntity.DataStorage);

                                    // breakOut ends the search across all records after the first
                                    // match, so each picked beam removes at most one entry.
                                    breakOut = true;

                                    break;
                                }
                            }

                            if (breakOut)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
            catch
            {
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Group delete: a picked beam only identifies a stored record. The type filter then
        /// decides which of that record's beams are deleted, and additionnalPredicate limits what
        /// the user can pick.
        /// </summary>
        public Result PromptToDeleteHipValleyRidge(Predicate<RoofBeamType> roofBeamTypeFilter,
            Predicate<Element> additionnalPredicate, string promotCaption)
        {
            try
            {

                ElementCategoryFilter structuralFramingsFilter =
                    new(BuiltInCategory.OST_StructuralFraming);


                PredicateSelectionFilter structuralPredicateSelectionFilter =
                    new(x => structuralFramingsFilter.AllowElement(x) && additionnalPredicate(x));

                List<FamilyInstance> beamsSelected =
                    SelectionUtils.GetSelectedFamilyInstancesOrPrompt(
                        _uiApp.ActiveUIDocument,
                        structuralPredicateSelectionFilter,
                       promotCaption);

                if (beamsSelected.Any())
                {
                    List<DataStorageAndEntityAndValue<HipValleyInsertedData>> hipValleyInsertedData =
                        HipValleyPeristance.GetAllDataStoragesWithEntities<HipValleyInsertedData>(_doc);

                    foreach (FamilyInstance element in beamsSelected)
                    {
                        // a beam deleted with an earlier selected beam's record is gone
                        if (!element.IsValidObject)
                        {
                            continue;
                        }

                        bool breakOut = false;

                        foreach (DataStorageAndEntityAndValue<HipValleyInsertedData> hipValleyInsertedDatum in
                                 hipValleyInsertedData)
                        {
                            for (int i = hipValleyInsertedDatum.Value.InsertedHipValleyBeams.Count - 1;
                                 i >= 0;
                                 i--)
                            {
                                if (hipValleyInsertedDatum.Value.InsertedHipValleyBeams[i].BeamUid ==
                                    element.UniqueId)
                                {
                                    // Deletes every beam in the record that passes the type
                                    // filter, not just the one picked. For example, picking one
                                    // hip from a record holding two hips and six jacks removes all
                                    // eight when the filter allows Rafter and HipJack.
                                    hipValleyInsertedDatum.Value.DeleteAllBeams(_doc, roofBeamTypeFilter);

                                    // The record is written back to its own DataStorage right
                                    // after each deletion, so its stored beam list follows what is
                                    // left in the document.
                                    hipValleyInsertedDatum.Value.Persist(_doc,
                                        hipValleyInsertedDatum.StorageAndEntity.DataStorage);

                                    breakOut = true;

                                    break;
                                }
                            }

                            // Leaves the record loop after the first record that holds the picked
                            // beam, so one pick never clears a second record.
                            if (breakOut)
                            {
                                break;
                            }
                        }
                    }

                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
            catch
            {
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        public Result PromptToConfigureHipValley()
        {
            // Shows the hip and valley configuration window and returns Succeeded whatever the
            // user does in it.
            TMainWindow2HipValleyVmShower.ShowForm(_uiApp);

            return Result.Succeeded;
        }
    }
}
