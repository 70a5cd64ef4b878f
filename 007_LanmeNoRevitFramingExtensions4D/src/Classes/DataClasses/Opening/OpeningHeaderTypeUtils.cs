/*
 * Reads the opening header layouts (OpeningHeaderType). A layout's name codes its members from
 * the bottom up: a count of upright members (X, with the side letter they stand at: L left, R
 * right, C center, S both sides), a count of flat members (Y), again uprights and flat ones, and
 * last a Z count; a leading flat group means no uprights below it. "L1Y2XS1Y3Z" is 0 uprights,
 * 1 flat, 2 uprights at both sides, 1 flat. Also gives the caption of any layout or enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class OpeningHeaderTypeUtils
    {
        private static readonly Regex Group = new Regex(@"(\d+)([XY])([LRCS]?)");

        /// <summary>The caption of the value (its Description, or else its localized caption or name).</summary>
        public static string GetDescription(Enum value) => value.GetDescription();

        public static List<OpeningHeaderType> GetOpeningHeaderTypes() =>
            Enum.GetValues(typeof(OpeningHeaderType)).Cast<OpeningHeaderType>().ToList();

        /// <summary>
        /// Whether the layout is offered for the header of that role: every coded layout; the custom
        /// header type is made as a custom join, not chosen here.
        /// </summary>
        public static bool IsConfigurationAllowed(OpeningHeaderType headerType, StudType headerStudType) =>
            headerType != OpeningHeaderType.CustomHeaderType;

        /// <summary>The uprights below the first flat members and the side they stand at.</summary>
        public static int GetCountAndSindeInXDirectionFirst(OpeningHeaderType headerType, out FrameSide side)
        {
            var slot = GetSlots(headerType)[0];
            side = slot.Side;
            return slot.Count;
        }

        public static int GetCountInYDirectionFirst(OpeningHeaderType headerType) => GetSlots(headerType)[1].Count;

        /// <summary>The uprights above the first flat members and the side they stand at.</summary>
        public static int GetCountAndSindeInXDirectionSecond(OpeningHeaderType headerType, out FrameSide side)
        {
            var slot = GetSlots(headerType)[2];
            side = slot.Side;
            return slot.Count;
        }

        public static int GetCountInYDirectionSecond(OpeningHeaderType headerType) => GetSlots(headerType)[3].Count;

        /// <summary>The counts of the layout in the order uprights, flat, uprights, flat (a group fills the next slot of its kind).</summary>
        private static (int Count, FrameSide Side)[] GetSlots(OpeningHeaderType headerType)
        {
            var slots = new (int Count, FrameSide Side)[4];
            for (int i = 0; i < slots.Length; i++)
                slots[i] = (0, FrameSide.Undefined);
            if (headerType == OpeningHeaderType.CustomHeaderType)
                return slots;

            string name = headerType.ToString();
            name = name.Substring(1).Replace("Special", "");
            int next = 0;
            foreach (Match match in Group.Matches(name))
            {
                bool upright = match.Groups[2].Value == "X";
                int index = next;
                if (index < slots.Length && (index % 2 == 0) != upright)
                    index++;
                if (index >= slots.Length)
                    break;
                int count = int.Parse(match.Groups[1].Value);
                var side = upright && count > 0 ? FrameSideUtilities.GetSide(match.Groups[3].Value) : FrameSide.Undefined;
                slots[index] = (count, side);
                next = index + 1;
            }
            return slots;
        }
    }
}
