/*
 * Builds the provider that picks a bounding-faces parser for an element by the numeric id used as
 * the dictionary key. All four parsers share the stored document container and
 * BoundingFacesUtils.ExtractStartEndBoundingFaces.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Utils;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers
{
    public class BoundingFacesParserProviderFactory : IProvider<IValueProvider<Element,IBoundingFacesParser>>
    {
        private DocumentContainer _docH;

        public BoundingFacesParserProviderFactory(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IValueProvider<Element, IBoundingFacesParser> Provide()
        {
            // A new dictionary and new parsers are built on every Provide call. Only the first
            // entry leaves AssignUndefinedFaces at its default; the other three set it to false.
            return new BoundingFacesParserProvider(new Dictionary<long, IBoundingFacesParser>
            {
                [-2001320] = new BoundingFacesParser(_docH)
                {
                   ExtractStartEndBoundingFaces = BoundingFacesUtils.ExtractStartEndBoundingFaces,

                },//ElementIdUtils.BuiltInCategory.OST_StructuralFraming
                [-2009030] = new BoundingFacesParser(_docH)
                {
                    ExtractStartEndBoundingFaces = BoundingFacesUtils.ExtractStartEndBoundingFaces,
                    AssignUndefinedFaces = false,
                },//ElementIdUtils.BuiltInCategory.OST_StructConnections
                [-2001330] = new BoundingFacesParser(_docH)
                {
                   ExtractStartEndBoundingFaces = BoundingFacesUtils.ExtractStartEndBoundingFaces,
                   AssignUndefinedFaces = false,
                }, //ElementIdUtils.BuiltInCategory.OST_StructuralFramingOpening
                [-2000269] = new BoundingFacesParser(_docH)
                {
                   ExtractStartEndBoundingFaces = BoundingFacesUtils.ExtractStartEndBoundingFaces,
                   AssignUndefinedFaces = false,
                }, //ElementIdUtils.BuiltInCategory.OST_CLines

            });
        }
    }
}
