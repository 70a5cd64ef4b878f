/*
 * Creates dimensions and finds the line of a grid that a dimension can reference in a view.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Utilities
{
    public static class DimensionUtilities
    {
        /// <summary>A dimension along the line between the references, in the given type when there is one.</summary>
        public static Dimension CreateDimension(View view, Line dimensionLine, ReferenceArray references, DimensionType dimensionType)
        {
            var creator = view.Document.Create;
            return dimensionType == null
                ? creator.NewDimension(view, dimensionLine, references)
                : creator.NewDimension(view, dimensionLine, references, dimensionType);
        }

        /// <summary>
        /// The first straight line, with a reference, of the grid's geometry as the view shows it,
        /// with the transform of the instance it lies in; null when the grid shows none.
        /// </summary>
        public static LineWithTransform GetLineWithReferenceFromGrid(View view, Grid grid)
        {
            var options = new Options { ComputeReferences = true, IncludeNonVisibleObjects = true, View = view };
            var geometry = grid.get_Geometry(options);
            if (geometry == null)
            {
                return null;
            }

            foreach (var geometryObject in geometry)
            {
                if (geometryObject is Line line && line.Reference != null)
                {
                    return new LineWithTransform(line, Transform.Identity);
                }

                if (geometryObject is GeometryInstance instance)
                {
                    foreach (var symbolObject in instance.GetSymbolGeometry())
                    {
                        if (symbolObject is Line symbolLine && symbolLine.Reference != null)
                        {
                            return new LineWithTransform(symbolLine, instance.Transform);
                        }
                    }
                }
            }

            return null;
        }
    }
}
