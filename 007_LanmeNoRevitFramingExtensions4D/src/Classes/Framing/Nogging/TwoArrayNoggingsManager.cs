/*
 * Lays out the noggings of a frame's two arrays. Here: how far a row's centre lies from the point its
 * offset is measured to, when the offset is taken to the nogging's bottom or top face.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public partial class TwoArrayNoggingsManager
    {
        /// <summary>
        /// Half the block's size across the array. Measured to the face the array comes from (the
        /// bottom for arrays from the bottom, the top for arrays from the top) the centre lies that
        /// much further along the array; measured to the other face, that much nearer; to the centre, 0.
        /// </summary>
        public static double GetMeasureToDeltaInVector(ArrayNoggings array, CustomConnectionBase block, TotalFrame frame, Document doc)
        {
            if (array == null || block == null || array.MeasureTo == MeasureTo.Center)
                return 0;
            var frameV = frame.CommonWallFrameInfo.FrameV;
            double half = new CustomJoinDimensionAnalyzer(block, frame.GetCurrentLayerWidth(), doc)
                .GetCustomDimension(frameV.BottomToTop, frameV.Normal) / 2;
            bool nearFace = (array.MeasureTo == MeasureTo.Bottom) != array.ArrayDirection.IsFromTop();
            return nearFace ? half : -half;
        }
    }
}
