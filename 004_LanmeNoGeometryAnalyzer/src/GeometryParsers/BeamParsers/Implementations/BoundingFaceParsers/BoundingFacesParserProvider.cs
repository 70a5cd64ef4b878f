/*
 * Picks the bounding-faces parser for an element by its category's numeric id; an element of
 * another category gets the structural framing one's.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers
{
    public class BoundingFacesParserProvider : IValueProvider<Element, IBoundingFacesParser>
    {
        private readonly Dictionary<long, IBoundingFacesParser> _parsersByCategoryId;

        public BoundingFacesParserProvider(Dictionary<long, IBoundingFacesParser> parsersByCategoryId)
        {
            _parsersByCategoryId = parsersByCategoryId;
        }

        public IBoundingFacesParser Provide(Element item)
        {
            long? categoryId = item?.Category?.Id?.Value;
            // PartParser parses a part's faces with what it gets here: an element of another category (a part) gets the framing one's
            return categoryId.HasValue && _parsersByCategoryId.TryGetValue(categoryId.Value, out IBoundingFacesParser parser) ? parser : _parsersByCategoryId.GetValueOrDefault(-2001320);
        }
    }
}
