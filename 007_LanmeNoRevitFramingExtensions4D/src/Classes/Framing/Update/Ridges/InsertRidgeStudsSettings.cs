/*
 * The ridge stud settings as the older configurations stored them: how many ridge studs stand at
 * the simple, corner (stepped), cripple and corner cripple ridges of the top and of the bottom of
 * a frame, whether the first and second of them are turned by 180 degrees, and whether the top
 * plates run connected over them. Read into FrameRidgeSettings by its migration.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class InsertRidgeStudsSettings
    {
        public InsertRidgeStudsSettings()
        {
        }

        /// <summary>The settings of a configuration that only told whether ridge studs are inserted: one ridge stud at the simple top ridges, or none.</summary>
        public InsertRidgeStudsSettings(bool insertRidgeStuds)
        {
            TopRidgeCount = insertRidgeStuds ? 1 : 0;
        }

        public int TopRidgeCount { get; set; }

        public int TopCornerRidgeCount { get; set; }

        public int TopCrippleRidgeCount { get; set; }

        public int TopCornerCrippleRidgeCount { get; set; }

        public int BottomRidgeCount { get; set; }

        public int BottomCornerRidgeCount { get; set; }

        public int BottomCrippleRidgeCount { get; set; }

        public int BottomCornerCrippleRidgeCount { get; set; }

        public bool Rotate180 { get; set; }

        public bool Rotate180Second { get; set; }

        public bool TopPlatesConnected { get; set; }
    }
}
