/*
 * Turns the tenons of a detail-based tenon parser into the BTL way of measuring: from the start
 * corner of the tenon's shoulder (the connector moved back half the tenon's length along the
 * detail) instead of its middle. Other cuts (the peg holes) pass through as they are.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Utilities;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts
{
    public class TenonByDetailCutParserBTL : ICutParser
    {
        private DocumentContainer _docH;

        ICutParser _tenonCutParser;

        public TenonByDetailCutParserBTL(DocumentContainer docH, ICutParser tenonCutParser)
        {
            _docH = docH;
            _tenonCutParser = tenonCutParser;
        }

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var cuts = _tenonCutParser.Calculate(beamM, cut);

                if (!cuts.IsNullOrEmptyIList())
                {
                    var result = new List<ICut>();

                    foreach (var item in cuts)
                    {
                        var tenon = item as Tenon;
                        var detail = cut.CuttingElement as FamilyInstance;

                        if (tenon != null && detail != null)
                        {
                            var vect = CutsByDetailsHelperUtils.GetDetailLengthDirection(detail);

                            tenon.InsertionPoint = tenon.Point + -1 * vect * tenon.Length / 2;
                            tenon.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(tenon.InsertionPoint, beamM.BP.StartPlaneForDistance);
                            tenon.CrossMeas = tenon.DistanceFromReferenceSide = tenon.InsertionPoint.DistanceTo(tenon.RightSidePlane);
                        }

                        result.Add(item);
                    }

                    return result;
                }
            }
            catch { }

            return new List<ICut>();
        }
    }
}
