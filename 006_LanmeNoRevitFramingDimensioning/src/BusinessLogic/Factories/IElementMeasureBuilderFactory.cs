using System.Collections.Generic;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// Makes, from a configuration, the factory that measures a set of elements.
    /// </summary>
    public interface IElementMeasureBuilderFactory<T>
    {
        IFactory<SystemMeasurementInfo, IEnumerable<ElementOrLinkedElement>> Create(T helper);
    }
}
