/*
 * The king studs of an opening as a configuration holds them: a custom join for the left side and
 * one for the right, the same when symmetrical. Older configurations named one king type with a
 * count, a spacing and the turning of the first and of the following kings; those become one join
 * item, or two where the first king turns otherwise than the rest.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    public class CustomKingType
    {
        public CustomConnectionBase CustomKingTypeLeft { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase CustomKingTypeRight { get; set; } = new CustomConnectionBase();

        public bool IsSymetrical { get; set; } = true;

        public CustomKingType()
        {
        }

        public CustomKingType(string typeFamilyName, string typeName, string typeUID, double width, double depth,
            bool rotate180First, bool rotate180Second, bool useCoreData, int count, double spacing)
        {
            foreach (var connection in new[] { CustomKingTypeLeft, CustomKingTypeRight })
            {
                if (count > 1 && rotate180First != rotate180Second)
                {
                    connection.Definition.Items.Add(CreateItem(typeFamilyName, typeName, typeUID, width, depth, rotate180First, useCoreData, 1, spacing));
                    connection.Definition.Items.Add(CreateItem(typeFamilyName, typeName, typeUID, width, depth, rotate180Second, useCoreData, count - 1, spacing));
                }
                else
                {
                    connection.Definition.Items.Add(CreateItem(typeFamilyName, typeName, typeUID, width, depth, rotate180First, useCoreData, count, spacing));
                }
            }
        }

        private static CustomJoinItemWithType CreateItem(string typeFamilyName, string typeName, string typeUID, double width, double depth,
            bool rotate180, bool useCoreData, int count, double spacing)
        {
            var item = new CustomJoinItemWithType
            {
                TypeDefinition = new SerializedTypeByDepth(typeFamilyName, typeName, typeUID, width, depth, rotate180, useCoreData)
            };
            item.JoinItemDefinition.Count = count;
            item.JoinItemDefinition.Rotate180 = rotate180;
            item.JoinItemDefinition.DepthByLayer = useCoreData;
            item.JoinItemDefinition.Spacing = spacing;
            return item;
        }

        public CustomConnectionBase GetCustomConnection(bool isRight)
        {
            return isRight ? CustomKingTypeRight : CustomKingTypeLeft;
        }

        public bool HasCount(FrameSide side)
        {
            return GetCustomConnection(side == FrameSide.Right)?.HasDefinedBeams() == true;
        }
    }
}
