/*
 * Finds the family type of a framing member at a given size: the type itself when it has that
 * width (B) and depth (H), else another type of its family that has, else (inside a transaction)
 * a new type of the family, named after the size, with those dimensions. CurrentFrameHost is the
 * host the framing engine works on.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
    public static class FramingSymbolUtils
    {
        public static Element CurrentFrameHost { get; set; }

        /// <summary>
        /// Whether the notice that a type could not be made has been shown already; set while an
        /// export runs, so the notice is not shown for it.
        /// </summary>
        public static bool ErrorMessageShownDisabledTypeCreation { get; set; }

        /// <summary>
        /// width and depth of 0 or less keep the type's own. With swapWidthAndDepth the two are
        /// asked for the other way round; with onlyFind no type is made. depthDefinedByLayer (the
        /// depth is the layer's the member stands in, not the type's) changes nothing in the search.
        /// </summary>
        public static FamilySymbol GetOrCreateFamilyType(Document doc, FamilySymbol symbol, double width, double depth,
            bool swapWidthAndDepth, bool depthDefinedByLayer, bool onlyFind)
        {
            if (doc == null || symbol == null)
            {
                return null;
            }
            if (swapWidthAndDepth)
            {
                (width, depth) = (depth, width);
            }
            if (width <= 0)
            {
                width = FramingBeamUtils.GetB(symbol);
            }
            if (depth <= 0)
            {
                depth = FramingBeamUtils.GetH(symbol);
            }
            if (HasSize(symbol, width, depth))
            {
                return symbol;
            }

            FamilySymbol found = symbol.Family?.GetFamilySymbolIds()
                .Select(id => doc.GetElement(id) as FamilySymbol)
                .FirstOrDefault(x => x != null && HasSize(x, width, depth));
            if (found != null || onlyFind || !doc.IsModifiable)
            {
                return found;
            }

            string name = Math.Round(width * 304.8) + "x" + Math.Round(depth * 304.8);
            var created = symbol.Duplicate(name) as FamilySymbol;
            if (created == null)
            {
                return null;
            }
            Parameter b = BeamUtils.GetBParameter(created);
            Parameter h = BeamUtils.GetHParameter(created);
            if (b == null || h == null || b.IsReadOnly || h.IsReadOnly)
            {
                return null;
            }
            b.Set(width);
            h.Set(depth);
            return created;
        }

        private static bool HasSize(FamilySymbol symbol, double width, double depth)
        {
            return FramingBeamUtils.GetB(symbol).IsDoublesEqual(width) && FramingBeamUtils.GetH(symbol).IsDoublesEqual(depth);
        }
    }
}
