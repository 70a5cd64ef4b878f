/*
 * The layer's place in its frame: the frame it belongs to, its thickness, its interior and exterior
 * planes (PI/PE from the compound-structure layer) and the planes facing toward and away from the
 * core that CncFrameExtensions derives from them, its neighbours toward and away from the core, its
 * numbers counted from the core, and what kind of layer it is (main, sheathing, siding, bricks).
 * Init starts a layer of a frame's compound structure.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame
{
    public partial class FrameLayerM
    {
        public ICncFrame ParentFrame { get; private set; }

        public double Thickness { get; set; }

        /// <summary>
        /// The designation the layer was given when it was made, before TryToFixLayerDesignation.
        /// </summary>
        public LayerDesignationType InitialLayerDesignation { get; private set; }

        public bool IsVirtual { get; set; }

        public bool IsMain => LayerDesignation == LayerDesignationType.MainFrame;

        public bool ExportFlipped => ParentFrame?.ExportFlipped ?? false;

        public Plane PI { get; set; }

        public Plane PE { get; set; }

        private Plane _internalFromCoreP, _externalFromCoreP;

        // A host's layers get these ordered from PI and PE (DefineInnerOuterPlanes); an element frame's layer (a truss's) has PI and PE alone
        public Plane InternalFromCoreP { get => _internalFromCoreP ?? PI; set => _internalFromCoreP = value; }

        public Plane ExternalFromCoreP { get => _externalFromCoreP ?? PE; set => _externalFromCoreP = value; }

        public Plane CurvesParsingPlane { get; set; }

        public FrameLayerM NextInnerLayer { get; set; }

        public FrameLayerM NextOuterLayer { get; set; }

        public int IndexFromCore { get; set; }

        public int SheathinIndexFromCore { get; set; }

        public static FrameLayerM Init(ICncFrame parentFrame, double thickness)
        {
            return new FrameLayerM
            {
                ParentFrame = parentFrame,
                Thickness = thickness
            };
        }

        public bool IsSheating()
        {
            return LayerDesignation == LayerDesignationType.Sheathing || (!IsMain && IsSheatingByConfig());
        }

        public bool IsSidingLayer()
        {
            return LayerDesignation == LayerDesignationType.HorizontalSiding
                || LayerDesignation == LayerDesignationType.VerticalSiding;
        }

        public bool IsBrickLayer()
        {
            return Bricks.IsNotEmpty();
        }

        /// <summary>
        /// After the members are collected: a layer that is not the main frame and that its
        /// configuration makes sheathing is designated sheathing.
        /// </summary>
        public void TryToFixLayerDesignation()
        {
            if (!IsMain && IsSheatingByConfig())
            {
                LayerDesignation = LayerDesignationType.Sheathing;
            }
        }

        /// <summary>
        /// True when the point lies between the layer's interior and exterior planes (on either
        /// plane counts).
        /// </summary>
        public bool IsInBoundaries(XYZ point)
        {
            if (point == null || PI == null || PE == null)
            {
                return false;
            }

            const double tolerance = 1e-9;
            double toInterior = (point - PI.Origin).DotProduct(PI.Normal);
            double toExterior = (point - PE.Origin).DotProduct(PI.Normal);
            return toInterior * toExterior <= tolerance;
        }
    }
}
