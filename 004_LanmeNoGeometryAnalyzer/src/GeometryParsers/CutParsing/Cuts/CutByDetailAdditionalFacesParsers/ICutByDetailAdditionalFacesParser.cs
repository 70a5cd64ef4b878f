/*
 * Finds the extra faces a cut made by a detail brings with it.
 */
using System.Collections.Generic;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CutByDetailAdditionalFacesParsers
{
    public interface ICutByDetailAdditionalFacesParser : IValueProvider<CutByDetailAdditionalFacesParserArgs, List<FaceInfo>>
    {
    }
}
