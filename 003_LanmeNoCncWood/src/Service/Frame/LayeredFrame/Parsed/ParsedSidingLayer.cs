/*
 * Merges one or more framing layers into a single siding layer and flattens their siding outlines
 * in layer order. Trimmed outlines with offset go into one list. Offset opening outlines go into a
 * list of lists, each inner list kept as its layer returned it.
 */
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry.DataClasses;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed
{
    public class ParsedSidingLayer : ParsedFaramingLayer, IParsedSidingLayer
    {
        public SidingTrimming SidingTrimming { get; set; }

        /// <summary>
        /// Private, so instances come only from Create, which sets the layers.
        /// </summary>
        private ParsedSidingLayer()
        {
        }

        public static ParsedSidingLayer Create(FrameLayerM layer)
        {
            return Create(new List<FrameLayerM>() { layer });
        }
        public static ParsedSidingLayer Create(List<FrameLayerM> layers)
        {
            // SetLayers returns the base type; the as cast yields null if the result is not a
            // ParsedSidingLayer.
            return new ParsedSidingLayer().SetLayers(layers) as ParsedSidingLayer;
        }

        public List<ProfileCurveModel> GetSidingsTrimWithOffsetProfiles()
        {
            var profiles = new List<ProfileCurveModel>();
            // With no layers an empty list is returned, never null.
            if (_layers.IsNotEmpty())
            {
                foreach (var layer in _layers)
                {
                    // Each layer's method is called twice, once for the emptiness check and once
                    // to add; layers with nothing to add are skipped.
                    if (layer.GetSidingsTrimWithOffsetProfiles().IsNotEmpty())
                    {
                        profiles.AddRange(layer.GetSidingsTrimWithOffsetProfiles());
                    }
                }
            }
            return profiles;
        }

        public List<List<ProfileCurveModel>> GetOffsettedOpeningsProfiles()
        {
            var profiles = new List<List<ProfileCurveModel>>();
            if (_layers.IsNotEmpty())
            {
                foreach (var layer in _layers)
                {
                    if (layer.GetOffsettedOpeningsProfiles().IsNotEmpty())
                    {
                        profiles.AddRange(layer.GetOffsettedOpeningsProfiles());
                    }
                }
            }
            return profiles;
        }
    }
}
