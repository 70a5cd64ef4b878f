/*
 * Abstract base for a measure built around one element (possibly from a linked model), keeping
 * that element and an optional list of nested elements while the base class handles the view axes.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.ModelInterfaces;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public abstract class ElementMeasure : ElementMeasureBase
    {
        /// <summary>
        /// nestedElements defaults to null, so NestedElements is null rather than empty when none
        /// are passed, and readers must check for that.
        /// </summary>
        public ElementMeasure(ElementOrLinkedElement instance, XYZ viewX, XYZ viewY, List<ElementOrLinkedElement> nestedElements = null) : base(viewX, viewY)
        {
            Element = instance;
            NestedElements = nestedElements;
        }

        public ElementOrLinkedElement Element { get; private set; }
        public List<ElementOrLinkedElement> NestedElements { get; private set; }
    }
}
