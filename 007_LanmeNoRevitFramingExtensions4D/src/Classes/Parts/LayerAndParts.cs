/*
 * One layer of a frame host's compound structure with the parts of it that are split, and how the
 * sheathing manager treats them: whether they are split at all, hidden, and on which side of the core
 * the layer lies. Written from the sheathing manager's callers.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts
{
    public class LayerAndParts
    {
        public CompoundStructureLayerInfo Layer { get; set; }

        public List<Part> Parts { get; set; } = new List<Part>();

        /// <summary>Whether the layer's configuration lets its parts be split.</summary>
        public bool SplitParts { get; set; }

        /// <summary>The layer is not one of the frame host's sheathing layers (a core or other layer).</summary>
        public bool IsFromNonSheathingLayer { get; set; }

        /// <summary>Whether the layer's parts are hidden after splitting.</summary>
        public bool HidePart { get; set; }

        public bool IsExternalSheathing { get; set; }

        public bool IsInternalSheathing { get; set; }
    }
}
