/*
 * Gathers per-layer results from a set of frame layers into flat lists: assembled modules, opening
 * modules, top and bottom pads, and separately placed top studs. Each getter walks the layers in
 * order and appends only non-empty results, so the output keeps layer order. Instances come only
 * from the Create overloads, which hand the layers to the base class. ParsedBeams is filled
 * separately and is read by ParsedHost when checking beam orientation.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CollectionExtensions ;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Utils;
namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed
{
    public class ParsedFaramingLayer : ParsedLayerBase, IParsedFramingLayer
    {
        /// <summary>
        /// уже собранные модули
        /// </summary>
        public List<FrameLayerModule> GetModules()
        {
            // Returns a new list on each call, and an empty layer set gives an empty list.
            var res = new List<FrameLayerModule>();
            if(_layers.IsNotEmpty())
                foreach (var layer in _layers)
                    if (layer.GetLayerModules()
                        .IsNotEmpty())
                        res.AddRange(layer.GetLayerModules()) ;
            return res ;
        }
        public List<FrameLayerModule> GetLayerFrameOpeningsModules()
        {
            var res= new List<FrameLayerModule>();
            if (_layers.IsNotEmpty())
                foreach (var layer in _layers)
                    if (layer.GetLayerFrameOpeningModules()
                        .IsNotEmpty())
                        res.AddRange(layer.GetLayerFrameOpeningModules());
            return res;

        }
        public List<Element> GetLayerTopPads()
        {
            var res = new List<Element>();
            foreach (var layer in _layers)
                if (!CollectionUtils.IsNullOrEmptyIList(layer.LayerTopPads))
                    res.AddRange(layer.LayerTopPads);
            return res;
        }
        public List<Element> GetLayerBottomPads()
        {
            var res = new List<Element>();
            foreach (var layer in _layers)
                if (!CollectionUtils.IsNullOrEmptyIList(layer.LayerBottomPads))
                    res.AddRange(layer.LayerBottomPads);
            return res;
        }
        public List<Element> GetAllSeparatelyPlacedTopStuds(Document doc)
        {
            var res = new List<Element>();
            // Any exception from a layer is passed on to the caller.
            try
            {
                foreach (var layer in _layers)
                {
                    var studs = layer.GetAllSeparatelyPlacedTopStuds();
                    if (!CollectionUtils.IsNullOrEmptyIList(studs))
                        res.AddRange(studs);
                }
            }
            catch
            {
                throw;
            }
            return res;
        }

        /// <summary>
        /// Starts empty and is filled from outside. ParsedHost.IsRotated searches it by element
        /// UniqueId.
        /// </summary>
        public List<IParsedBeamWithCuts> ParsedBeams { get; set; } = new();

        protected ParsedFaramingLayer() { }
        public static ParsedFaramingLayer Create(FrameLayerM layer)
        {
            // Wraps the single layer in a one-item list and defers to the list overload.
            return (Create(new List<FrameLayerM>() { layer }));
        }
        public static ParsedFaramingLayer Create(List<FrameLayerM> layers)
        {
            // SetLayers comes from the base class and its result is cast back with as, so Create
            // yields null if that result is not a ParsedFaramingLayer.
            return (new ParsedFaramingLayer().SetLayers(layers) as ParsedFaramingLayer);
        }
    }
}
