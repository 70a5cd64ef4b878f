/*
 * Reads an opening header type's layout from its member name and gives the captions of such enums.
 * A header type's name lists, after its leading L, groups of a count and an axis: nY pieces laid
 * flat, nX pieces standing on edge followed by the side they sit on (S sided, L left, R right,
 * C centre) and nZ, the plies. The first X and Y groups are the lower part of the header, the
 * second ones the upper part; a missing group counts 0.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class OpeningHeaderTypeUtils
    {
        private static readonly Regex Group = new Regex(@"(\d+)([XYZ])([A-Z]*)");

        public static OpeningHeaderType[] GetOpeningHeaderTypes()
        {
            return (OpeningHeaderType[])Enum.GetValues(typeof(OpeningHeaderType));
        }

        /// <summary>
        /// The header types offered for a stud type: the custom header is made with custom joins, not chosen here.
        /// </summary>
        public static bool IsConfigurationAllowed(OpeningHeaderType headerType, StudType studType)
        {
            return headerType != OpeningHeaderType.CustomHeaderType;
        }

        /// <summary>
        /// The member's Description attribute, else its name.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            if (value == null)
                return string.Empty;
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return attribute?.Description ?? value.ToString();
        }

        public static int GetCountInYDirectionFirst(OpeningHeaderType headerType) => GetCount(headerType, 'Y', 0, out _);

        public static int GetCountInYDirectionSecond(OpeningHeaderType headerType) => GetCount(headerType, 'Y', 1, out _);

        public static int GetCountAndSindeInXDirectionFirst(OpeningHeaderType headerType, out FrameSide side) =>
            GetCount(headerType, 'X', 0, out side);

        public static int GetCountAndSindeInXDirectionSecond(OpeningHeaderType headerType, out FrameSide side) =>
            GetCount(headerType, 'X', 1, out side);

        private static int GetCount(OpeningHeaderType headerType, char axis, int index, out FrameSide side)
        {
            side = FrameSide.Undefined;
            string name = headerType.ToString();
            if (!name.StartsWith("L"))
                return 0;

            var groups = Group.Matches(name.Substring(1)).Cast<Match>().Where(m => m.Groups[2].Value[0] == axis).ToList();
            if (index >= groups.Count)
                return 0;

            var group = groups[index];
            side = ToSide(group.Groups[3].Value);
            return int.Parse(group.Groups[1].Value);
        }

        private static FrameSide ToSide(string letters)
        {
            if (string.IsNullOrEmpty(letters))
                return FrameSide.Undefined;
            switch (letters[0])
            {
                case 'S': return FrameSide.Sided;
                case 'L': return FrameSide.Left;
                case 'R': return FrameSide.Right;
                case 'C': return FrameSide.Center;
                default: return FrameSide.Undefined;
            }
        }
    }
}
