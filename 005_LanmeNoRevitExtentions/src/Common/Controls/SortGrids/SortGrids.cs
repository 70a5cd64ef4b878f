using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Renames straight grids in order: the grids of each direction are numbered across the
    /// model, from left to right and bottom to top (or along a line given). Grids running
    /// north-south get numbers and the others letters (or the other way round), so a plan reads
    /// 1, 2, 3 one way and A, B, C the other.
    /// </summary>
    public static class SortGrids
    {
        /// <summary>
        /// Sorts and renames the given grids (all the document's when none are given) inside the
        /// running transaction. Curved grids keep their names.
        /// </summary>
        public static void Sort(Document document, bool numbersForVerticalGrids, Line sortLine = null, List<Element> elements = null)
        {
            List<Grid> grids = (elements ?? new FilteredElementCollector(document).OfClass(typeof(Grid)).ToElements().ToList())
                .OfType<Grid>().Where(g => g.Curve is Line).ToList();
            var groups = new List<List<Grid>>();
            foreach (Grid grid in grids)
            {
                List<Grid> group = groups.FirstOrDefault(g => IsParallel(Direction(g[0]), Direction(grid)));
                if (group == null)
                {
                    groups.Add(group = new List<Grid>());
                }
                group.Add(grid);
            }

            // Free the names first, so that no new name clashes with one not renamed yet.
            foreach (Grid grid in grids)
            {
                grid.Name = "~" + Guid.NewGuid().ToString("N");
            }

            int letterIndex = 0;
            foreach (List<Grid> group in groups.OrderByDescending(g => Math.Abs(Direction(g[0]).Y)))
            {
                bool vertical = Math.Abs(Direction(group[0]).Y) >= Math.Abs(Direction(group[0]).X);
                bool numbers = vertical == numbersForVerticalGrids;
                List<Grid> sorted = Order(group, sortLine);
                for (int i = 0; i < sorted.Count; i++)
                {
                    sorted[i].Name = numbers ? (i + 1).ToString() : GetLetters(letterIndex++);
                }
            }
        }

        /// <summary>The group ordered along sortLine, or else across the grids' direction (left to right, bottom to top).</summary>
        private static List<Grid> Order(List<Grid> group, Line sortLine)
        {
            XYZ direction = Direction(group[0]);
            XYZ across = new XYZ(-direction.Y, direction.X, 0);
            if (across.X < -1e-9 || (Math.Abs(across.X) <= 1e-9 && across.Y < 0))
            {
                across = across.Negate();
            }
            XYZ origin = sortLine != null ? sortLine.GetEndPoint(0) : XYZ.Zero;
            XYZ along = sortLine != null ? sortLine.Direction : across;
            return group.OrderBy(g => Crossing(g, origin, along)).ToList();
        }

        /// <summary>Where the ray from origin along the direction meets the grid's line, as a distance along the ray.</summary>
        private static double Crossing(Grid grid, XYZ origin, XYZ along)
        {
            XYZ point = grid.Curve.GetEndPoint(0);
            XYZ direction = Direction(grid);
            XYZ normal = new XYZ(-direction.Y, direction.X, 0);
            double denominator = normal.DotProduct(new XYZ(along.X, along.Y, 0));
            return Math.Abs(denominator) < 1e-9 ? double.MaxValue : normal.DotProduct(new XYZ(point.X - origin.X, point.Y - origin.Y, 0)) / denominator;
        }

        private static XYZ Direction(Grid grid)
        {
            XYZ d = ((Line)grid.Curve).Direction;
            return new XYZ(d.X, d.Y, 0).Normalize();
        }

        private static bool IsParallel(XYZ a, XYZ b) => Math.Abs(a.X * b.Y - a.Y * b.X) < 1e-6;

        /// <summary>A, B ... Z, AA, AB ...</summary>
        private static string GetLetters(int index)
        {
            string letters = string.Empty;
            for (index++; index > 0; index = (index - 1) / 26)
            {
                letters = (char)('A' + (index - 1) % 26) + letters;
            }
            return letters;
        }
    }
}
