using System.Collections.Generic;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

/// <summary>
/// Published when the rules of the tree are added or reordered; carries every rule in tree order.
/// </summary>
public class MeasureRulesOrderChangeEvent : PubSubEvent<IEnumerable<MeasureRule>>
{
}
