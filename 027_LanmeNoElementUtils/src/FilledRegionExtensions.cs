/*
 * Offers extension helpers that set the background and foreground colours and fill patterns of a
 * filled region type, and that look up fill pattern elements in a document. The solid fill search
 * tries two drafting pattern names first. If neither matches, it falls back to scanning every fill
 * pattern element for one flagged as solid fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils {
    public static class FilledRegionExtensions {
        /// <summary>
        /// Sets the background pattern colour. SetForegroundColor below sets the foreground colour.
        /// </summary>
        public static void SetColor(this FilledRegionType frt, Color color) {
            frt.BackgroundPatternColor = color;
        }

        public static void SetFillPatternId(this FilledRegionType frt, ElementId id) {
            frt.BackgroundPatternId = id;
        }

        public static void SetForegroundColor(this FilledRegionType frtForegroundPatternColor, Color color) {
            frtForegroundPatternColor.ForegroundPatternColor = color;
        }

        public static void SetForegroundFillPatternId(this FilledRegionType frtForegroundPatternId, ElementId id) {
            frtForegroundPatternId.ForegroundPatternId = id;
        }

        /// <summary>
        /// Collects every fill pattern element in the document, drafting and model targets alike,
        /// in collector order.
        /// </summary>
        public static List<FillPatternElement> GetFillPatternElements(this Document doc) {

            FilteredElementCollector fec = new FilteredElementCollector(doc);
            return
                fec.OfClass(typeof(FillPatternElement))
                    .Cast<FillPatternElement>()
                    .ToList();
        }
        /// <summary>
        ///     Finds the <see cref="FillPatternElement" /> corresponding to
        ///     solid fill pattern in the
        ///     document
        /// </summary>
        /// <param name="doc"> The doc<see cref="Document" /> </param>
        /// <returns>The <see cref="FillPatternElement" /></returns>
        public static FillPatternElement GetSolidFillPatternElement(this Document doc) {
            // The lookups run in order: the plain name, then the bracketed name, then a scan for
            // any solid pattern. A later step runs only when the earlier one found nothing.
            const string SOLID_FILL_PATTERN_NAME = "Solid fill";

            FillPatternElement fillPatternElement = null;
            try {
                fillPatternElement = FillPatternElement.GetFillPatternElementByName(
                    doc,
                    FillPatternTarget.Drafting,
                    SOLID_FILL_PATTERN_NAME);

                if (fillPatternElement == null) {
                    fillPatternElement = FillPatternElement.GetFillPatternElementByName(
                        doc,
                        FillPatternTarget.Drafting,
                        "<Solid fill>");
                }

                if (fillPatternElement == null) {
                    // Takes the first pattern element whose pattern reports IsSolidFill, whatever
                    // its target. A null pattern counts as not solid.
                    fillPatternElement = GetFillPatternElements(doc).FirstOrDefault(fill =>
                        fill.GetFillPattern()?.IsSolidFill ?? false);
                }
            }
            catch (Exception) {
            }

            // The result is null when no step finds a match or when any lookup throws, since the
            // catch keeps the variable as it was.
            return fillPatternElement;
        }
    }
}
