/*
 * The family symbols a framing run places by default, with their sizes: the vertical stud of the frame's
 * stud settings, in the width of the framed layer. Written from WallFramingManager's callers.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing
{
    public class FramingSymbols
    {
        private readonly WallFramingManager _frameManager;
        private FramingSymbol _verticalStudSymbol;

        public FramingSymbols(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public FramingSymbol VerticalStudSymbol => _verticalStudSymbol ??= new FramingSymbol(
            _frameManager.Frame.GetDefaultFrameInfo()?.DefaultVerticalStudsInfo?.GetDefaultSymbol(_frameManager.FrameHost.Document, _frameManager.CurrentLayerWidth));
    }
}
