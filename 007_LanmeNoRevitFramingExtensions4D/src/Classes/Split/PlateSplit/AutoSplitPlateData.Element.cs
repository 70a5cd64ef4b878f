/*
 * Writes an automatic split's lengthening to the split piece: the beam's lengthen parameter of the end
 * LengthenEnds names (as PlateShortenFromFrameEnds writes a frame end's). Written from its caller,
 * FullTopBottomProfileUpdaterBase.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    public partial class AutoSplitPlateData
    {
        public void SetToElement(Element beam)
        {
            if (beam == null) return;
            if (LengthenEnds == LengthenEndType.Start)
            {
                beam.SetParameterValue(GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName(), LengthenStart);
            }
            else if (LengthenEnds == LengthenEndType.End)
            {
                beam.SetParameterValue(GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName(), LengthenEnd);
            }
        }
    }
}
