/*
 * Holds the state the stud calculators share: the wall framing manager, its document, the vertical
 * stud symbol, and the header frame profile whose top and bottom lines the studs run between.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class HeaderFrameStudsCalculatorBase
    {
        protected readonly WallFramingManager _framingManager;
        protected readonly Document _doc;
        protected readonly FamilySymbol _fs;
        protected readonly MakeshiftHeaderFrameProfile _profile;
        /// <summary>
        /// The document is taken from the framing manager's host, so framingManager must not be
        /// null.
        /// </summary>
        public HeaderFrameStudsCalculatorBase(WallFramingManager framingManager, FamilySymbol verticalSymbol, MakeshiftHeaderFrameProfile profile)
        {
            _profile = profile;
            _framingManager = framingManager;
            _doc = _framingManager.FrameHost.Document;
            _fs = verticalSymbol;
        }
    }
}
