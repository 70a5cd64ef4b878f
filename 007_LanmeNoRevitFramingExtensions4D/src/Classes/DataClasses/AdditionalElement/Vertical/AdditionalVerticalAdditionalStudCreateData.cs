/*
 * An additional vertical support stud of a frame (AdditionalElementManager.VerticalSupportStuds):
 * an additional vertical element set on a side of the frame (Side).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    public class AdditionalVerticalAdditionalStudCreateData : AdditionalVerticalCreateData
    {
        public AdditionalVerticalAdditionalStudCreateData()
        {
        }

        public AdditionalVerticalAdditionalStudCreateData(AdditionalVerticalInfo settings) : base(settings)
        {
        }
    }
}
