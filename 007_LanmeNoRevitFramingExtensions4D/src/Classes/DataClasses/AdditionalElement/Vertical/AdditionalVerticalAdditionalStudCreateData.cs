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

        /// <summary>
        /// A support stud runs between the beam below and the beam above it that it supports, so it is
        /// placed where its line crosses an opening; other vertical members are not.
        /// </summary>
        public static bool IsAllowedToCrossOpenings(bool isSupportStud)
        {
            return isSupportStud;
        }
    }
}
