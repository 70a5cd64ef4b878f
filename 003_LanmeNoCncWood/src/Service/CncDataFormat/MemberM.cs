/*
 * Holds one CNC member of a layered frame: its component type, parsed beam, sheet or layer data,
 * source Revit element, parent layer and the three dimensions Length, Width and Height.
 * SwapDimmensionsIfNeeded reorients those dimensions against the parent host's bounding planes.
 * For the handled member types, the host must be reachable through ParentLayer and ParsedBeam must
 * be set before that call. The other properties are plain settable state.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using System.Collections.Generic;

using LanmeNo.ElementExtentions;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.GeometryAnalyzer;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class MemberM
    {
        /// <summary>
        /// MemberType picks the branch in SwapDimmensionsIfNeeded. Types outside the plate, stud,
        /// nailer and siding groups leave all three dimensions unchanged.
        /// </summary>
        public ComponentType MemberType;
        public string Name { get; set; }
        public DocumentContainer DocHolder { get; set; }
        public bool Excluded { get; set; }
        public IParsedBeamWithCuts ParsedBeam { get; set; }
        public IParsedElement ParsedElement { get; set; }
        public IParsedLayer ParserLayer { get; set; }
        public IParsedSheat ParsedSheat { get; set; }
        public Element PartE { get; set; }
        public BoundingPlanes BP { get; set; }
        public LayerM ParentLayer { get; set; }
        public BoundaryPointsByFrame CornerPoints { get; set; }
        /// <summary>
        /// Returns null when no ParentLayer is set. SwapDimmensionsIfNeeded dereferences this
        /// result without a check, so it throws for the handled types if the layer is missing.
        /// </summary>
        public LayeredHostM ParentHost
        {
            get
            {
                if (ParentLayer != null)
                    return ParentLayer.ParentHost;
                return null;
            }
        }
        public List<PositionMarking> StudMarkings { get; set; }

        public int MaterialIndex { get; set; }

        /// <summary>
        /// Length, Width and Height are backed by these fields and can be exchanged in place by
        /// SwapDimmensionsIfNeeded, so values read before that call may differ from those read
        /// after it.
        /// </summary>
        private double lx;
        public double Length { get{ return lx; } set { lx = value; } }

        private double by;
        public double Width { get { return by; } set { by = value; } }

        private double hz;
        public double Height { get { return hz; } set { hz = value; } }

        ///// <summary>
        ///// определит необходимость swap ширины и толщины (если ось бруска перпендикулярна оси родительского каркаса) или swap ширины и высоты(если это стад)
        ///// </summary>
        internal void SwapDimmensionsIfNeeded(bool swapLwithHForStuds = false)
        {
            if (MemberType == ComponentType.BottomPlate || MemberType == ComponentType.TopPlate ||
                MemberType == ComponentType.HorizontalStud || MemberType == ComponentType.VerticalStud)
            {
                // The test accepts the host back normal in either direction. A beam whose back
                // face is parallel to the frame face has its Width and Height exchanged, so Width
                // 45 and Height 140 become Width 140 and Height 45.
                if (ParsedBeam.ParsedBeam.BP.Back.Normal.IsAlmostEqualTo(ParentHost.FramedHost.BP.Back.Normal) ||
                    ParsedBeam.ParsedBeam.BP.Back.Normal.IsAlmostEqualTo(ParentHost.FramedHost.BP.Back.Normal.Negate()))
                {
                    var t = Width;
                    var newW = Height;
                    var newH = t;

                    Width = newW;
                    Height = newH;
                }

                // This runs only when the caller passes true and the beam axis matches the host
                // top or bottom normal. It exchanges Length with the Width already produced by the
                // step above. For example, L 2400, W 45, H 140 ends as L 140, W 2400, H 45 when
                // both swaps apply.
                if (swapLwithHForStuds && (ParsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(ParentHost.FramedHost.BP.Top.Normal) || ParsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(ParentHost.FramedHost.BP.Bottom.Normal)))
                {
                    var a = Length;
                    var newAw = Width;
                    var newAh = a;

                    Length = newAw;
                    Width = newAh;
                }
            }
            else if (MemberType == ComponentType.VerticalNailer || MemberType == ComponentType.HorizontalNailer)
            {
                // Nailers only get the Length/Width exchange, with no flag needed, and never a
                // Width/Height exchange.
                if (ParsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(ParentHost.FramedHost.BP.Top.Normal) || ParsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(ParentHost.FramedHost.BP.Bottom.Normal))
                {
                    var a = Length;
                    var newAw = Width;
                    var newAh = a;

                    Length = newAw;
                    Width = newAh;
                }
            }
            else if (MemberType == ComponentType.VerticalSiding || MemberType == ComponentType.HorizontalSiding)
            {
                // Sidings use the same axis test and exchange as nailers.
                if (ParsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(ParentHost.FramedHost.BP.Top.Normal) || ParsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(ParentHost.FramedHost.BP.Bottom.Normal))
                {
                    var a = Length;
                    var newAw = Width;
                    var newAh = a;

                    Length = newAw;
                    Width = newAh;
                }
            }
        }
    }
}
