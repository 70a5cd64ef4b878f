/*
 * Lets the user pick a line-based element in the model and turns its location line into an offset
 * for a vertical support stud. The pick filter is given the frame's bottom-to-top vector. The
 * element's location line is made unbound, and the support's origin point is projected onto it.
 * The signed distance from the origin to that projection, measured along the frame's left-to-right
 * vector, becomes the offset. Only a positive distance is kept. Cancelling, any exception, or a
 * non-positive distance leaves the offset at 0.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport.Service
{
    public class VerticalSupportPickElementRecalculateOffset
    {
        private readonly WallFramingManager _frameManager;
        private readonly AdditionalVerticalAdditionalStudCreateData _createData;
        private readonly Document _doc;

        public VerticalSupportPickElementRecalculateOffset(
            WallFramingManager frameManager, AdditionalVerticalAdditionalStudCreateData createData)
        {
            _frameManager = frameManager;
            _doc = _frameManager.FrameHost.Document;
            _createData = createData;
        }

        /// <summary>
        /// The offset is set to 0 before anything else, so the out value is defined on every path.
        /// The method returns true whenever an element was picked, even if the recalculated offset
        /// is 0. Any exception, including from the prompt, gives false.
        /// </summary>
        public bool SelectElementRecalculateOffset(out double offset)
        {
            offset = 0;

            try
            {
                var libraryElement = LanmeNo.ElementUtils.SelectionUtils.PromptUserToSelectInModel(
                    new UIDocument(_doc), ObjectType.Element, new LocationLineByVectorSelectionFilter(
                        _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop), 
                    FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"), true);

                if (libraryElement != null)
                {
                    offset = RecalculateOffset(libraryElement.GetLocationCurveLineAsCopy());
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }
        
        /// <summary>
        /// The selected line is made unbound, so the origin projects onto it even when the origin
        /// lies beyond the element's ends. For example, a projection 2 units along left-to-right
        /// gives a signed distance of 2, which is returned. The same line on the other side gives
        /// -2, and then 0 is returned. A null origin or any exception also gives 0.
        /// </summary>
        private double RecalculateOffset(Line selectedLineToRecalculateFrom)
        {
            try
            {
                XYZ originPoint = new VerticalSupportUtility(_createData, _frameManager).GetOriginPoint();

                if (originPoint != null)
                {
                    var pointProjected = LineUtils.MakeLineUnbound(selectedLineToRecalculateFrom)
                        .GetPointProjected(originPoint);
                    
                    var offset = originPoint.GetDistanceInVerctorWithSign(pointProjected, _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    if (offset>0)
                    {
                        return offset;
                    }
                }
            }
            catch
            {
            }

            return 0;
        }
    }
}
