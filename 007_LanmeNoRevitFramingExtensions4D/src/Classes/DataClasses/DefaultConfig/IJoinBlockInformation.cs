/*
 * Internal settings for join blocks: length, maximal spacing, side stud offset and a bottom offset
 * flag.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    internal interface IJoinBlockInformation
    {
        double BlockLength { get; set; }
        double BlockMaxSpacing { get; set; }
        bool BlockBottomOffset { get; set; }
        double SideStudOffset { get; set; }
    }
}
