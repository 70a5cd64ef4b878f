/*
 * The ordering an export configuration puts its frames (or members) in: the chosen ordering is kept
 * by its identifier; the orderings to choose from come from a provider set when the configuration
 * is shown and are not saved with it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Common.Ordering;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.CncWood.ExporterConfiguration.OrderFramesBy
{
    public class FramesOrderBy
    {
        /// <summary>Identifier of the chosen ordering (IOrderBy.Guid); empty for the default order.</summary>
        public string Guid { get; set; } = "";

        [XmlIgnore]
        public IProvider<List<IOrderBy<List<Element>>>> OrderByCollectionProvider { get; set; }
    }
}
