using LanmeNo.Revit.Extentions.Utilities;

namespace LanmeNo.Revit.Extentions.Common.Controls.DataReader.DataReaderForRooms
{
    /// <summary>
    /// Names the room and space data reader works with: the word a data file's name must hold in
    /// its last part, which names the category the values are written to ("survey.OST_Rooms.txt"),
    /// the shared-parameter file and group the file's columns become parameters in, and the
    /// column that ties a row to its HVAC zone rather than holding a value to write.
    /// </summary>
    public static class RoomSpaceGlobalParameters
    {
        public const string wordOST = "OST";

        public const string parameterName_HVACId = "HVAC ID";

        public static string tools4RevitSharedFile = SharedParameters.tools4RevitSharedFile;

        public static string ProjectSharedParametersFile = SharedParameters.tools4RevitSharedFile;

        public const string ProjectSharedParametersGroupName = "General Parameters";
    }
}
