/*
 * The outer king studs of a joined opening, placed by the king join they are made with.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class KingStudManagerWithCustomBlock : KingStudManager
    {
        public KingStudManagerWithCustomBlock()
        {
        }

        public KingStudManagerWithCustomBlock(int count, CustomKingType customKingType) : base(count)
        {
            CustomKingType = customKingType;
        }
    }
}
