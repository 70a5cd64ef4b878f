/*
 * Reduces a housing cut to one dominant beam side, chosen from the sides its faces lie on. It
 * takes the cut face whose normal equals that side's bounding plane normal and hands it to the
 * held by-face calculator. Sides are classified through the host solid's faces, but the plane
 * comes from beamM. No side, no matching face, a null calculator result or any exception gives an
 * empty list.
 */
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;


namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts
{
    public class HousingCutParserHundegger : ICutParser
    {
        /// <summary>
        /// One calculator instance is created with the parser and reused for every call.
        /// </summary>
        private HousingByFaceHundeggerCalculator _cutByFaceCalculator = new HousingByFaceHundeggerCalculator();

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cutInfo)
        {
            try
            {
                var position = cutInfo.HostSolidData.BF.FindCutPositions(cutInfo.CutFaces);

                var sh  = DefineHousingCutPosition(position);
                if (sh != CutPosition.None)
                {
                    var mainPlane = beamM.BP.GetBoundingPlaneByPosition(sh);
                    // Find returns the first face whose normal equals the side plane's normal
                    // under AreEqual; faces with the opposite normal do not match.
                    var face = cutInfo.CutFaces.Find(fi => fi.N.AreEqual(mainPlane.Normal));

                    if (face == null)
                    {
                        return new List<ICut>();
                    }

                    var hCut = _cutByFaceCalculator.Calculate(beamM, face);
                    if (hCut != null)
                    {
                        var cuts = new List<ICut>() { hCut };
                        return cuts;
                    }
                }
            }
            catch
            {
            }

            return new List<ICut>();
        }

        /// <summary>
        /// Pairs are checked before single sides. For example, the sides FenceSide, TopSide and
        /// TableSide fail the first test, which needs FenceOpSide, and then match TopSide with
        /// FenceSide, giving FenceSide. An empty list gives None.
        /// </summary>
        private CutPosition DefineHousingCutPosition(List<CutPosition> cutSides)
        {
            if (cutSides.Contains(CutPosition.TopSide) && cutSides.Contains(CutPosition.FenceOpSide))
            {
                return CutPosition.TopSide;
            }

            if (cutSides.Contains(CutPosition.TopSide) && cutSides.Contains(CutPosition.FenceSide))
            {
                return CutPosition.FenceSide;
            }

            if (cutSides.Contains(CutPosition.TableSide) && cutSides.Contains(CutPosition.FenceOpSide))
            {
                return CutPosition.FenceOpSide;
            }

            if (cutSides.Contains(CutPosition.TableSide) && cutSides.Contains(CutPosition.FenceSide))
            {
                return CutPosition.TableSide;
            }

            if (cutSides.Contains(CutPosition.TopSide))
            {
                return CutPosition.TopSide;
            }

            if (cutSides.Contains(CutPosition.FenceSide))
            {
                return CutPosition.FenceSide;
            }

            if (cutSides.Contains(CutPosition.FenceOpSide))
            {
                return CutPosition.FenceOpSide;
            }

            if (cutSides.Contains(CutPosition.TableSide))
            {
                return CutPosition.TableSide;
            }

            return CutPosition.None;
        }
    }
}
