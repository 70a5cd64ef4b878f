/*
 * Whether the members of a join item are built in place rather than in the prefabricated panel,
 * and whether they go with the wall they join.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public partial class JoinItemBuildInPlaceSettings
    {
        public bool BuildInPlace { get; set; }

        public bool LinkToConnectedWall { get; set; }
    }
}
