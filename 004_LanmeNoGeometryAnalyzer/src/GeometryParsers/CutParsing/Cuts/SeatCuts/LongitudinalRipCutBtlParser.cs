/*
 * A longitudinal rip cut placed by a detail family whose "CNC Command" is "longitudinal rip cut":
 * the cut faces that run along the beam are machined as laps measured from one face each, the BTL
 * way.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    public class LongitudinalRipCutBtlParser : ICutParser
    {
        private DocumentContainer _docH;
        private ICutParser _seatCutParser = new SeatCutParserBTL(new GeneralSeatCutByOneFaceParser());

        public LongitudinalRipCutBtlParser(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var ripCut = RipCutInfo(beamM, cut);
                if (ripCut != null)
                {
                    return _seatCutParser.Calculate(beamM, ripCut);
                }
            }
            catch { }

            return new List<ICut>();
        }

        /// <summary>
        /// The rip cut with only its planar faces that run along the beam (their normal square to the
        /// beam's length), or null when it is no rip cut or has no such face.
        /// </summary>
        internal static CutInfo RipCutInfo(IParsedElement beamM, CutInfo cut)
        {
            if (cut?.Type != CutType.LongitudinalRipCut || cut.CutFaces == null)
            {
                return null;
            }

            var faces = cut.CutFaces.FindAll(f => f.F is PlanarFace && f.N != null && VectorUtils.IsVectorsPerpendicular(f.N, beamM.BP.Right.Normal));
            if (faces.Count == 0)
            {
                return null;
            }

            return new CutInfo()
            {
                Type = cut.Type,
                Position = cut.Position,
                HostSolidData = cut.HostSolidData,
                CuttingElement = cut.CuttingElement,
                GeneratingElements = cut.GeneratingElements,
                CutFaces = faces,
            };
        }

        public static bool IsLongitudinalRipCutElement(Element e)
        {
            try
            {
                return e != null && e.GetDetailCommandName().ToLower() == "longitudinal rip cut";
            }
            catch { }

            return false;
        }
    }
}
