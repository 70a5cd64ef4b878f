/*
 * Places the members of one roof along its analysed edges: a hip or valley rafter on each hip or valley
 * edge, a hip jack on each hip jack edge, a ridge joist on each ridge, each only where the member kind
 * passes the command's filter and the command allows the edge. The family types come from the chosen
 * hip/valley configuration, the marks from its mark configuration; the members an earlier run placed on
 * the roof (of the kinds this run places) are deleted first, and what is placed is kept with the roof's
 * record (HipValleyInsertedData). Written from its caller (HipValleyInserterForMultiRoofs).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyInserter
    {
        private readonly Document _doc;
        private readonly RafterInsertionConfig _insertionConfig;
        private readonly RoofAnalyzer _roofAnalyzer;
        private readonly HipValleyConfigRepository _hipValleyConfigRepository;
        private readonly Predicate<RoofBeamType> _roofBeamTypeAllowFilter;
        private readonly Func<RoofBeamM, RoofAnalyzer, bool> _allowToPlace;
        private readonly FrameLayerType _frameLayerType;

        public HipValleyInserter(Document doc, RafterInsertionConfig insertionConfig, RoofAnalyzer roofAnalyzer,
            HipValleyConfigRepository hipValleyConfigRepository, Predicate<RoofBeamType> roofBeamTypeAllowFilter,
            FrameLayerType frameLayerType, string formCaption)
            : this(doc, insertionConfig, roofAnalyzer, hipValleyConfigRepository, roofBeamTypeAllowFilter,
                (x, y) => true, frameLayerType, formCaption)
        {
        }

        public HipValleyInserter(Document doc, RafterInsertionConfig insertionConfig, RoofAnalyzer roofAnalyzer,
            HipValleyConfigRepository hipValleyConfigRepository, Predicate<RoofBeamType> roofBeamTypeAllowFilter,
            Func<RoofBeamM, RoofAnalyzer, bool> allowToPlace, FrameLayerType frameLayerType, string formCaption)
        {
            _doc = doc;
            _insertionConfig = insertionConfig;
            _roofAnalyzer = roofAnalyzer;
            _hipValleyConfigRepository = hipValleyConfigRepository;
            _roofBeamTypeAllowFilter = roofBeamTypeAllowFilter;
            _allowToPlace = allowToPlace;
            _frameLayerType = frameLayerType;
        }

        /// <summary>
        /// The member placed on an edge of the given kind: the rafter of a hip or valley, the hip jack of a
        /// hip jack edge, the joist of a ridge; Undefined for edges that get none.
        /// </summary>
        public static RoofBeamType GetMemberType(RoofBeamType edgeType)
        {
            return edgeType switch
            {
                RoofBeamType.Hip or RoofBeamType.Valley => RoofBeamType.Rafter,
                RoofBeamType.HipJack => RoofBeamType.HipJack,
                RoofBeamType.Ridge => RoofBeamType.RidgeJoist,
                _ => RoofBeamType.Undefined
            };
        }

        /// <summary>
        /// Places the members and returns them with the edges they lie on; the document is regenerated
        /// afterwards unless asked not to.
        /// </summary>
        public List<RoofBeamMInserted> InsertRoofBeams(bool regenerate = true)
        {
            var inserted = new List<RoofBeamMInserted>();
            string hostUid = _roofAnalyzer?.HostModel?.HostElement?.UniqueId;
            if (_doc == null || hostUid == null || _roofAnalyzer.RoofEdgeBeams == null)
            {
                return inserted;
            }

            HipValleyConfigVm config = _insertionConfig?.Config ?? _hipValleyConfigRepository?.GetDefaultConfiggg();
            if (config == null)
            {
                return inserted;
            }

            HipValleyMarkConfiguration markConfig = _insertionConfig?.MarkConfig
                                                    ?? HipValleyMarkRepository.GetRepository().GetConfiguration(_frameLayerType);

            DataStorageAndEntityAndValue<HipValleyInsertedData> stored = HipValleyPeristance
                .GetAllDataStoragesWithEntities<HipValleyInsertedData>(_doc)
                .FirstOrDefault(x => x.Value.HostUid == hostUid);
            HipValleyInsertedData insertedData = stored?.Value ?? new HipValleyInsertedData { HostUid = hostUid };
            insertedData.DeleteAllBeams(_doc, _roofBeamTypeAllowFilter);

            var marker = new FrameMarker(null, string.Empty, null);
            foreach (RoofBeamM beam in _roofAnalyzer.RoofEdgeBeams)
            {
                RoofBeamType memberType = GetMemberType(beam.RoofbeamType);
                if (memberType == RoofBeamType.Undefined || !_roofBeamTypeAllowFilter(memberType) ||
                    !_allowToPlace(beam, _roofAnalyzer))
                {
                    continue;
                }

                FamilySymbol symbol = GetSymbol(GetMemberSerializedType(config, memberType, beam.RoofbeamType));
                if (symbol == null)
                {
                    continue;
                }

                FamilyInstance instance = BeamUtils.Insert(_doc, beam.LCTransformed, symbol);
                if (instance == null)
                {
                    continue;
                }

                _roofAnalyzer.ApplyBeamParameters(beam, instance);
                marker.SetFramingMark(instance, markConfig?.GetMarkParameters(memberType, beam.RoofbeamType), string.Empty);

                insertedData.InsertedHipValleyBeams.Add(new HipValleyInsertedBeam
                {
                    BeamUid = instance.UniqueId,
                    BeamType = memberType
                });
                inserted.Add(new RoofBeamMInserted(beam, instance));
            }

            if (stored != null || insertedData.InsertedHipValleyBeams.Any())
            {
                insertedData.Persist(_doc, stored?.StorageAndEntity.DataStorage);
            }

            if (regenerate)
            {
                _doc.Regenerate();
            }

            return inserted;
        }

        private static SerializedType GetMemberSerializedType(HipValleyConfigVm config, RoofBeamType memberType,
            RoofBeamType edgeType)
        {
            return memberType switch
            {
                RoofBeamType.RidgeJoist => config.RidgeJoistType,
                RoofBeamType.HipJack => config.HipJackType,
                _ => edgeType == RoofBeamType.Valley ? config.ValleyRafterType : config.HipRafterType
            };
        }

        private FamilySymbol GetSymbol(SerializedType serializedType)
        {
            if (serializedType == null || string.IsNullOrEmpty(serializedType.TypeUID))
            {
                return null;
            }

            return _doc.GetElement(serializedType.TypeUID) as FamilySymbol;
        }
    }
}
