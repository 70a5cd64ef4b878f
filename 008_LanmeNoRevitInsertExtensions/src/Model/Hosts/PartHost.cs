/*
 * Represents a Revit part by delegating most orientation queries to a host object built for the
 * element the part was made from. That host is created on first use and cached. The part's
 * location line is the host's line clipped to the part's extent along it, falling back to the
 * unclipped line if clipping throws. The reference direction is inverted for faces searched
 * opposite the height direction, unless bottom placement is set to match the top.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts
{
    public class PartHost : ElementHost
    {
        /// <summary>
        /// Cached host of the element the part comes from, filled by GetElementHost on first
        /// access.
        /// </summary>
        private ElementHost _partElementHost;

        public PartHost(Part part, Document currentProjectDocument) : base(part, currentProjectDocument)
        {
        }

        public ElementHost PartElementHost => GetElementHost();

        public override bool IsFacingFlipped()
        {
            return PartElementHost.IsFacingFlipped();
        }

        public override XYZ GetFacingOrientation()
        {
            return PartElementHost.GetFacingOrientation();
        }

        public override Line GetLocationLine()
        {
            return GetPartLocationLine();
        }

        public override XYZ GetLocationLineDirection()
        {
            return PartElementHost.GetLocationLineDirection();
        }

        protected override XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve,
            Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            var referenceDirection = base.GetReferenceDirection(faceSearchingDirection, lengthCurve, heightCurve,
                location, placeOnHostSideValidator, topByProject);
            // Negates when the search direction is opposite the height line, unless the shared
            // flag asks bottom placement to keep the top rotation.
            if (!FamilyInstanceHost.PlaceOnBottomSameRotatedAsOnTop &&
                faceSearchingDirection.IsAlmostEqualTo(-heightCurve.Direction))
                return -referenceDirection;
            return referenceDirection;
        }

        /// <inheritdoc />
        public override XYZ FacingToLeft => PartElementHost.FacingToLeft;

        private ElementHost GetElementHost()
        {
            if (_partElementHost == null)
            {
                var part = (Part)_element.Instance;
                var partsHost = part.GetPartsHost();
                // Built with GetObjectHost from the element returned by GetPartsHost, in the
                // part's own document.
                _partElementHost = GetObjectHost(partsHost, part.Document);
            }

            return _partElementHost;
        }

        private Line GetPartLocationLine()
        {
            var partHostLocLine = PartElementHost.GetLocationLine();
            try
            {
                var tmp = _partElementHost.Element;
            }
            catch
            {
            }
            try
            {
                // Any exception while clipping falls through to the host's full location line.
                return GetPartLocationLineClippedToPartDimensions(partHostLocLine);
            }
            catch
            {
                // ignored
            }

            return partHostLocLine;
        }

        private Line GetPartLocationLineClippedToPartDimensions(Line partHostLocLine)
        {
            // Finds the part's extreme points along the host's location direction. If either is
            // missing, the host line is returned as is.
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(Element.Instance, GetLocationLineDirection(),
                out var minPoint, out var maxPoint, false, null);
            if (minPoint == null || maxPoint == null) return partHostLocLine;
            minPoint = ToModelCoordinates(minPoint);
            maxPoint = ToModelCoordinates(maxPoint);
            // An unbound copy lets points beyond the host line's ends still project. For example,
            // a host line from x=0 to 10 and a part spanning 2 to 5 yields a line from 2 to 5.
            var unboundLocLine = partHostLocLine.Clone();
            unboundLocLine.MakeUnbound();
            minPoint = ProjectionUtils.GetPointProjected(unboundLocLine, minPoint);
            maxPoint = ProjectionUtils.GetPointProjected(unboundLocLine, maxPoint);

            return LineUtils.NewLineBound(minPoint, maxPoint);
        }

        /// <summary>
        /// True when the layer's part list holds a part with this element's id.
        /// </summary>
        private bool IsLayerContainingThisPart(Tuple<CompoundStructureLayerInfo, List<Part>> layerParts) =>
            layerParts.Item2.Any(part => part.Id == Element.Instance.Id);
    }
}
