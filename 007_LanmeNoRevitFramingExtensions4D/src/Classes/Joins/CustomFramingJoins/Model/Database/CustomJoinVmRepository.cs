/*
 * Where the join database files custom join configurations: one folder per identity, named after
 * the frame type, what the join frames and, where set, the view tag that tells variants apart.
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database
{
    public static class CustomJoinVmRepository
    {
        /// <summary>
        /// A join of a stud type is filed by that type, a frame end join by its wall join type; both
        /// under the frame type. For example a wall's header block goes to "Wall_HeaderStud".
        /// </summary>
        public static string GetConfigurationFolderName(CustomJoinTypeIdentity identity)
        {
            if (identity == null)
            {
                return string.Empty;
            }
            string joinName = identity.StudType != StudType.None && identity.StudType != StudType.INVALID
                ? identity.StudType.ToString()
                : identity.ConnectionType.ToString();
            string folderName = identity.FrameType + "_" + joinName;
            if (!string.IsNullOrWhiteSpace(identity.ViewTag))
            {
                folderName += "_" + identity.ViewTag;
            }
            return folderName;
        }

        /// <summary>
        /// The default configuration of the identity's folder, or a new empty one filed under the
        /// identity when the folder holds none.
        /// </summary>
        public static CustomJoinVm GetDefaultConfigThenEmpty(CustomJoinTypeIdentity identity)
        {
            var repository = CachedCustomJoinVmRepository.GetCachedRepository(GetConfigurationFolderName(identity));
            var config = repository.GetDefaultConfig()?.Item;
            return config ?? new CustomJoinVm { Identity = new CustomJoinTypeIdentity(identity) };
        }
    }
}
