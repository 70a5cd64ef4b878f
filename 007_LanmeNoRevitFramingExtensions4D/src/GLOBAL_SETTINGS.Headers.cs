/*
 * The switches that read the tool settings of a frame: how headers join the king studs.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_SETTINGS
    {
        /// <summary>Whether headers of this stud type join the internal king studs (top support headers have their own switch).</summary>
        public static bool IsConnectHeadersToInternalKing(ToolSettings toolSettings, StudType headerStudType)
        {
            if (toolSettings == null)
                return false;
            return headerStudType == StudType.TopSupportHeaderStud
                ? toolSettings.ConnectTopSupportHeadersToInternalKingStuds
                : toolSettings.ConnectHeadersToInternalKingStuds;
        }
    }
}
