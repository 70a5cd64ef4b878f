/*
 * Computes an element's elevation above its host's level and writes it to a named parameter, and
 * binds every definition in a shared-parameter file to a set of categories. The list overload
 * loops over the single-element overload, which gets the number from the double-returning
 * overload: it projects the element's location point onto the host's location curve and subtracts
 * the host level's elevation, giving NaN whenever a piece is missing. CreateSharedParameters
 * temporarily points the application at another shared-parameter file and restores the original
 * path afterwards, also when an exception follows the switch.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Ac.Mui;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
// ReSharper disable once CheckNamespace
namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    public class CalculateElevationFromHostLevelCommand
    {
        /// <summary>
        /// Builds only the menu entry; its text comes from the localization resource whose key
        /// matches the item name, and no click handler is attached here.
        /// </summary>
        public static ToolStripMenuItem GetToolStripItem()
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Name = "menuItemCalcElevationFromHostLevel";
            menuItem.Size = new System.Drawing.Size(203, 22);
            menuItem.Text = Localization.GetString("menuItemCalcElevationFromHostLevel");
            return menuItem;
        }

        /// <summary>
        /// A null list or a blank parameter name does nothing; the per-element overload swallows
        /// its own exceptions, so one failing element does not stop the rest.
        /// </summary>
        public static void CalculateElevation(List<Element> elements, string parameterName, StorageType st = StorageType.String)
        {
            try
            {
                if (elements != null && !string.IsNullOrWhiteSpace(parameterName))
                {
                    foreach (var el in elements)
                    {
                        CalculateElevation(el, parameterName, st);
                    }
                }
            }
            catch { }
        }
        public static void CalculateElevation(Element el, string parameterName, StorageType st = StorageType.String)
        {
            try
            {
                if (el != null && !string.IsNullOrWhiteSpace(parameterName))
                {
                    var z = CalculateElevation(el);
                    if (!double.IsNaN(z))
                    {
                        // For string storage the internal value is converted and rounded by
                        // Document_Length_DUT_FromApiWithRounding before being turned into text;
                        // other storage types receive the unconverted internal value.
                        if (st == StorageType.String)
                        {
                            z = z.Document_Length_DUT_FromApiWithRounding(el.Document);
                            el.SetParameterValue(parameterName, z.ToString());
                        }
                        else
                        {
                            el.SetParameterValue(parameterName, z);
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Returns NaN unless the element has a location point, a host, a host location curve and a
        /// host level. Example: a projected point at Z = 12.5 with a level elevation of 10 gives
        /// 2.5.
        /// </summary>
        public static double CalculateElevation(Element el)
        {
            var result = double.NaN;
            try
            {
                if (el != null)
                {
                    var p = LocationUtils.GetLocationPointPoint(el);
                    if (p != null)
                    {
                        var hostElement = el.GetHostElement();
                        if (hostElement != null)
                        {
                            var curve = hostElement.GetLocationCurveCurveRecalculated();
                            if (curve != null)
                            {
                                var level = hostElement.GetLevel();
                                if (level != null)
                                {
                                    // The height is read at the host curve, not at the element's
                                    // own point.
                                    var pp = curve.GetPointProjected(p);
                                    result = pp.Z - level.Elevation;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Nothing happens when the category list is empty or the file does not exist; pg falls
        /// back to the Data group.
        /// </summary>
        public static void CreateSharedParameters(Document doc, List<Category> categories, string fullFileName, string oriShared, ForgeTypeId pg = null, bool isTypeParameters = false)
        {
            if (pg == null) pg = GroupTypeId.Data;
            if (categories != null && categories.Count > 0)
            {
                var switched = false;
                try
            {
                    if (File.Exists(fullFileName))
                {
                    var addedPatrameters = new Dictionary<string, Dictionary<string, LanmeNo.Revit.Extentions.Utilities.SharedParameters.Definition>>();

                    CategorySet elementsCategories = new CategorySet();
                    categories.ForEach(x => { elementsCategories.Insert(x); });

                    // OpenSharedParameterFile reads whatever file SharedParametersFilename names,
                    // so the path must be switched first; the flag lets the catch restore only a
                    // path that was actually changed.
                    doc.Application.SharedParametersFilename = fullFileName;
                    switched = true;
                    var defFile = doc.Application.OpenSharedParameterFile();
                    if (defFile != null)
                    {
                        foreach (var g in defFile.Groups)
                        {
                            // A repeated group name would make Add throw, ending in the catch,
                            // while definitions repeated inside one group simply overwrite each
                            // other.
                            addedPatrameters.Add(g.Name, new Dictionary<string, LanmeNo.Revit.Extentions.Utilities.SharedParameters.Definition>());
                            foreach (var d in g.Definitions)
                            {
                                if (d != null)
                                {
                                    addedPatrameters[g.Name][d.Name] = new LanmeNo.Revit.Extentions.Utilities.SharedParameters.Definition(d.Name, d.GetDataType(), elementsCategories, pg, true, isTypeParameters);
                                }
                            }
                        }
                    }
                    
                        
                    if (elementsCategories != null && elementsCategories.Size > 0)
                    {
                        foreach (var f in addedPatrameters)
                        {
                            // Each group is created separately, with every definition bound to all
                            // given categories.
                            SharedParameters.CreateSharedParametersNew(doc, fullFileName, f.Key, f.Value, false, fileNameIsFullPath: true, forceToCreateDefinitionInFile: true);
                        }
                    }
                    doc.Application.SharedParametersFilename = oriShared;
                }}
                catch
                {
                    if (switched) doc.Application.SharedParametersFilename = oriShared;
                }
            }
        }
    }
}
