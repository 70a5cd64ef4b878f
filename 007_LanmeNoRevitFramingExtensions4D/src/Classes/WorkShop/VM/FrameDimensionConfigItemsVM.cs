/*
 * Builds the list of dimension types offered for framing dimensions and gives it to a
 * FrameDimensionConfig. The constructor collects the document's DimensionType elements and keeps
 * those that pass the style and parameter filters. It then adds a default entry and sorts by name.
 * Finally it stores the list on the config and pushes it into every config item.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using View = Autodesk.Revit.DB.View;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    public class FrameDimensionConfigItemsVM
    {
        #region Properies

        #region Config
        private FrameDimensionConfig _config;
        public FrameDimensionConfig Config
        {
            get { return _config; }
            set
            {
                _config = value;
            }
        }
        #endregion //Config

        #region AllDimensionTypes
        public List<ElementIdAndName> AllDimensionTypes
        {
            get { return _allDimensionTypes; }
            set
            {
                _allDimensionTypes = value;
            }
        } private List<ElementIdAndName> _allDimensionTypes = new List<ElementIdAndName>();
        #endregion //AllDimensionTypes

        #endregion //Properies

        #region c-tor
        /// <summary>
        /// With a null document no types are collected, and the config still receives the empty
        /// list. If filtering throws, list keeps whatever it last held and construction goes on.
        /// </summary>
        public FrameDimensionConfigItemsVM(Document doc, FrameDimensionConfig config)
        {
            _config = config;
            if (doc != null)
            {
                var dims = CollectorUtils.GetElementTypesOfClass(doc, typeof(DimensionType));
                List<DimensionType> list = new List<DimensionType>();
                if ((dims != null) && dims.Count > 0)
                {
                    try
                    {
                        list = dims.Cast<DimensionType>().ToList();
                        list = list.FindAll(x =>
                        {
                            // Keeps Linear and Diameter styles but drops SpotDimensionType, so
                            // spot types never pass even when their style matches.
                            if ((x != null) && ((x.StyleType == DimensionStyleType.Linear) || (x.StyleType == DimensionStyleType.Diameter)))
                            {
                                if (!(x is SpotDimensionType))
                                    return true;
                            }
                            return false;
                        }).ToList();

                        list = list.FindAll(x => HasLinearParameterVisible(x.ParametersSet())).ToList();
                    }
                    catch
                    { }
                }

                if (list != null && list.Count() > 0)
                {
                    foreach (DimensionType dimType in list)
                    {
                        AllDimensionTypes.Add(new ElementIdAndName(dimType));
                    }
                }
                // The default entry carries InvalidElementId and is added after filtering, so it
                // is present even when no type qualifies. Its position comes from the sort by
                // name, like any other entry.
                AllDimensionTypes.Add(new ElementIdAndName(ElementId.InvalidElementId, "-- Default Dimension Type --"));
                AllDimensionTypes = AllDimensionTypes.OrderBy(x => x.Name).ToList();
            }
            // The backing list was already replaced by the sorted copy, so the config and its
            // items get the sorted instance. An exception from one item stops the remaining items
            // without notice.
            _config.AllDimensionTypes = AllDimensionTypes;
            try
            {
                _config.FrameDimensionsConfigItems.ForEach(x=> x.SetDimensionTypes(AllDimensionTypes));
            }
            catch { }
        }
        #endregion //c-tor

        #region HasLinearParameterVisible
        /// <summary>
        /// Returns true at the first parameter whose built-in parameter id, read as a long, equals
        /// the constant. An empty set, or an exception anywhere in the loop, yields false.
        /// </summary>
        public static bool HasLinearParameterVisible(ParameterSet ps)
        {
            try
            {
                foreach (Parameter p in ps)
                {
                    if ((p.Definition is InternalDefinition) && (long)((p.Definition as InternalDefinition).BuiltInParameter) == -1006467L)
                    {
                        return true;
                    }
                }
            }
            catch
            { }
            return false;
        }
        #endregion //HasLinearParameterVisible
    }
}
