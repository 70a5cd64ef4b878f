/*
 * Builds the custom join items that old fixed T-join and stud layouts are moved onto.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public static class MigrateTJoinsToCustom
    {
        /// <summary>
        /// One member in the standard position with an empty type; the migrations set its position,
        /// turns and type from the old settings.
        /// </summary>
        public static CustomJoinItemWithType CreateStandard()
        {
            var item = new CustomJoinItemWithType();
            item.JoinItemDefinition.Position = JoinItemPossition.Standart;
            item.JoinItemDefinition.Count = 1;
            return item;
        }
    }
}
