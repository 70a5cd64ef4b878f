/*
 * Bundles a wall with its frames, its host settings and its layer list into one object whose three
 * properties can be set only through the constructor.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.CompoundStructureExtensions.Classes;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame
{
    public class WallAndFramesInitialData
    {
        public WallAndFrames Frame { get; private set; }
        public HostObjectAttrbutesAndLayerInfo FrameHostConfig { get; private set; }
        public List<CompoundStructureLayerInfo> Layers { get; private set; }
        
        /// <summary>
        /// Stores the given references as they are, with no null check, so the caller's layer list
        /// is shared and later changes to it show here.
        /// </summary>
        public WallAndFramesInitialData(WallAndFrames frame, HostObjectAttrbutesAndLayerInfo frameHostConfig, List<CompoundStructureLayerInfo> layers)
        {
            Frame = frame;
            FrameHostConfig = frameHostConfig;    
            Layers = layers;    
        }
    }
}
