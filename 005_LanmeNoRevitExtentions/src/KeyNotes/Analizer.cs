/*
 * Resolves a dotted path against an element by reflection. Each segment is looked up first as a
 * public property, then as a public field, and finally, for an Element, as a parameter name. The
 * value of the last segment reached is returned, and null when a step resolves to nothing.
 */
using System;
using System.Linq;
using System.Reflection;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using DataTable = System.Data.DataTable;

namespace LanmeNo.Revit.Extentions.KeyNotes
{
    /// <summary>
    /// Helper class which gets value from element parameters which are designated as string
    /// </summary>
    public class Analizer
    {
        /// <summary>
        /// Gets the value of specified property from element parameter
        /// </summary>
        public static object GetPropertyValue(Element e, string property)
        {
            object oValue = null;
            object current = e;

            // Example: "Category.Name" reads e.Category and then its Name. "Mark" has no such
            // property or field, so the "Mark" parameter value is returned and any later segments
            // are ignored. e and property must be non-null.
            foreach (string propertyName in property.Split('.'))
            {
                Type type = current.GetType();
                // Reset for each segment, so a segment that fails to resolve returns null rather
                // than the previous segment's value.
                oValue = null;
                PropertyInfo info = type.GetProperty(propertyName);
                if (info != null)
                {
                    oValue = info.GetValue(current, null);
                    if (oValue != null)
                    {
                        current = oValue;
                    }
                    else
                    {
                        current = null;
                        break;
                    }
                }
                else
                {
                    FieldInfo info2 = type.GetField(propertyName);
                    if (info2 != null)
                    {
                        oValue = info2.GetValue(current);
                        if (oValue != null)
                        {
                            current = oValue;
                        }
                        else
                        {
                            current = null;
                            break;
                        }
                    }
                    else
                    {
                        // The parameter fallback applies only to an Element that has a Parameters
                        // property; any other object with an unknown name ends the walk with null.
                        PropertyInfo ppar = type.GetProperty("Parameters");
                        if (ppar != null && current is Element)
                        {
                            var par = ((Element)current).GetParameter(propertyName);
                            if (par == null)
                            {
                                break;
                            }
                            else
                            {
                                // Integer storage gives an int and Double storage gives a double
                                // in internal units; every other storage type is read through
                                // AsString.
                                if (par.StorageType == StorageType.Integer)
                                {
                                    oValue = par.AsInteger();
                                    break;
                                }
                                else if (par.StorageType == StorageType.Double)
                                {
                                    oValue = par.AsDouble();
                                    break;
                                }
                                else
                                {
                                    oValue = par.AsString();
                                    break;
                                }
                            }


                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            return oValue;
        }
    }
}
