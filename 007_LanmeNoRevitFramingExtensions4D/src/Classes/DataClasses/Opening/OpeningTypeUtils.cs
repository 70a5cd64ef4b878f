/*
 * What the sill and header layouts of an opening say about their members. A sill layout's name
 * counts its members: "S2Y0X" has two laid along the opening (Y) and none standing (X); the
 * standing one of "S0Y1XL..." / "S0Y1XR..." sits at the left / right side. The custom layouts hand
 * the members to a custom join. Written from MigrateSillToCustom, OpeningsFmModuleWriter and the
 * sill preview of the settings window.
 */
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class OpeningTypeUtils
    {
        public static bool IsCustomSill(this OpeningSillType sillType) => sillType == OpeningSillType.CustomSillType;

        public static bool IsCustomHeader(this OpeningHeaderType headerType) => headerType == OpeningHeaderType.CustomHeaderType;

        /// <summary>
        /// The members laid along the opening, counted first.
        /// </summary>
        public static int GetCountInYDirectionFirst(this OpeningSillType sillType)
        {
            switch (sillType)
            {
                case OpeningSillType.S1Y0X:
                    return 1;
                case OpeningSillType.S2Y0X:
                    return 2;
                case OpeningSillType.S3Y0X:
                    return 3;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The standing members and the side they stand at (Undefined when there are none).
        /// </summary>
        public static int GetCountAndSindeInXDirectionFirst(this OpeningSillType sillType, out FrameSide side)
        {
            switch (sillType)
            {
                case OpeningSillType.S0Y1XL0Y3Z:
                    side = FrameSide.Left;
                    return 1;
                case OpeningSillType.S0Y1XR0Y3Z:
                    side = FrameSide.Right;
                    return 1;
                default:
                    side = FrameSide.Undefined;
                    return 0;
            }
        }
    }
}
