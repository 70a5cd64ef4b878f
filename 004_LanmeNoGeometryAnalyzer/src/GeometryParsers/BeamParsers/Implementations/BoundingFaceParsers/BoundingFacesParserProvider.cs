/*
 * Picks the bounding-faces parser for an element by its category's numeric id; an element of
 * another category gets none.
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
            return categoryId.HasValue && _parsersByCategoryId.TryGetValue(categoryId.Value, out IBoundingFacesParser parser) ? parser : null;
        }
    }
}
