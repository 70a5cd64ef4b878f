/*
 * Stores a frame on its host: each part of the frame as XML under the frame's layer names in the
 * host's frame data map (WallFrameDataPerisistance), and the layer among the host's framed layers;
 * TotalFrameUtils.ReadLayerFrame reads the same names back. A part that is null is left out.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Serializer = LanmeNo.Utilities.SerializationUtils.Serializer;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Peristance.Frame
{
    /// <summary>
    /// The host's map is read first and only this frame's names are overwritten, so entries stored
    /// for the host's other layers stay in the same map.
    /// </summary>
    public class FramesToLayersAndPanelsPersistance
    {
        /// <summary>
        /// Nothing is written when the frame, host or layer is null or no schema is available.
        /// SetEntity changes the document, so the call needs an open Revit transaction.
        /// </summary>
        public void PersistOn(TotalFrame frame, Element host, HostObjectLayerForConfig layerInfo)
        {
            if (frame == null || host == null || layerInfo == null)
            {
                return;
            }

            var schema = WallFrameDataPerisistance.GetOrCreateSchema();
            if (schema == null)
            {
                return;
            }

            // One field holds the whole string map. A host without a valid entity starts from an
            // empty map and a new entity.
            var field = schema.GetField(WallFrameDataPerisistance.FieldName);
            var entity = host.GetEntity(schema);
            IDictionary<string, string> map = new Dictionary<string, string>();
            if (entity != null && entity.IsValid())
            {
                map = entity.Get<IDictionary<string, string>>(field) ?? new Dictionary<string, string>();
            }
            else
            {
                entity = new Entity(schema);
            }

            // Removing an entry equal to layerInfo before adding it keeps the layer listed once
            // and puts it last in the list.
            var layers = TotalFrameUtils.GetLayerFramesInfo(map);
            layers.Remove(layerInfo);
            layers.Add(layerInfo);

            // The names come from the layer, so frames of different layers sit side by side under
            // different keys.
            var names = layerInfo.DicNames;
            // A part that is null here is skipped rather than removed, so any value stored earlier
            // under its name stays in the map.
            Write(map, names.SideSegments, frame.SideSegments);
            Write(map, names.VerticalFrameSegmentGroups, frame.VerticalSegmentGroups);
            Write(map, names.MiddleStudManager, frame.MiddleStudManager);
            Write(map, names.TopLeftProfileSegmentGroup, frame.TopLeftProfileSegmentGroup);
            Write(map, names.TopRightProfileSegmentGroup, frame.TopRightProfileSegmentGroup);
            Write(map, names.BottomLeftProfileSegmentGroup, frame.BottomLeftProfileSegmentGroup);
            Write(map, names.BottomRightProfileSegmentGroup, frame.BottomRightProfileSegmentGroup);
            Write(map, names.TopProfileNodes, frame.TopProfileNodes);
            Write(map, names.BottomProfileNodes, frame.BottomProfileNodes);
            Write(map, names.TopCover, frame.TopCover);
            Write(map, names.BottomPad, frame.BottomPad);
            Write(map, names.CommonWallFrameInfo, frame.CommonWallFrameInfo);
            Write(map, names.DefaultFrameInfo, frame.DefaultFrameInfo);
            Write(map, names.FrameOpenings, frame.FrameOpenings);
            Write(map, names.NoggingManager, frame.NoggingManager);
            Write(map, names.NoggingManagers, frame.NoggingManagers);
            Write(map, names.VerticalNoggingManager, frame.VerticalNoggingManager);
            Write(map, names.VerticalNoggingManagers, frame.VerticalNoggingManagers);
            Write(map, names.VerticalFreeNoggingManager, frame.VerticalFreeNoggingManager);
            Write(map, names.CutOpeningsManager, frame.CutOpeningsManager);
            Write(map, names.CutOpeningNoggingManagers, frame.CutOpeningNoggingManagers);
            Write(map, names.BracingManager, frame.BracingManager);
            Write(map, names.BracingGroupManager, frame.BracingGroupManager);
            Write(map, names.TJoinsManger, frame.TJoinsManger);
            Write(map, names.AdditionalElementsManager, frame.AdditionalElementsManager);
            Write(map, names.VerticalHoleManager, frame.VerticalHoleManager);
            Write(map, names.DetailsOnHorizontalManager, frame.DetailsOnHorizontalManager);
            Write(map, names.DetailsOnStudsJoistsManager, frame.DetailsOnStudsJoistsManager);
            Write(map, names.AdditionalDetailsManager, frame.AdditionalDetailsManager);
            Write(map, names.FrameDetailsId, frame.FrameDetailsId);
            Write(map, names.SplitsOfFrame, frame.SplitsOfFrame);
            Write(map, names.ExternalAdditionalFrameElements, frame.ExternalAdditionalFrameElements);

            // The layer list is written into the same map before the map is set, so one SetEntity
            // call stores both the frame parts and the list.
            TotalFrameUtils.SaveLayerFramesToStringMap(map, layers);
            // SetEntity replaces any earlier entity of this schema on the host with the updated
            // map.
            entity.Set(field, map);
            host.SetEntity(entity);
        }

        private static void Write(IDictionary<string, string> map, string name, object part)
        {
            if (part == null)
            {
                return;
            }

            // Each part is stored as one XML string and overwrites any earlier value under that
            // name.
            map[name] = Serializer.SerializeXml(part);
        }
    }
}
