/*
 * Immutable pair of parsed beam and cut handed to an additional-faces parser; both values are
 * fixed by the constructor and may be null.
 */
namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CutByDetailAdditionalFacesParsers
{
    public class CutByDetailAdditionalFacesParserArgs
    {

        public Models.CutInfo Cut { get; private set; }

        public BeamParsers.Interfaces.IParsedElement ParsedElement { get; private set; }

        public CutByDetailAdditionalFacesParserArgs(BeamParsers.Interfaces.IParsedElement parsedElement, Models.CutInfo cut)
        {
            
            this.ParsedElement = parsedElement;
            this.Cut = cut;
        }

    }
}
