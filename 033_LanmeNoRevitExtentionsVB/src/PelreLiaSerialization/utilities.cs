/*
 * Static helpers that add one typed column to a DataTable, either from a live Revit parameter or
 * from a DataRow that describes a parameter. Each helper skips a name the table already has, so
 * calling it for the same parameter on many elements leaves a single column. The column type
 * follows the storage type: double for Double, bool for yes/no integers, and the default string
 * type for most other cases.
 */
using System.Data;
using LanmeNo.Common;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using static Microsoft.VisualBasic.CompilerServices.Operators;

namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;

internal class utilities
{
    /// <summary>
    /// Unlike AddColumnParameters, storage types without their own case, such as ElementId, still
    /// get a string column through the default case; only None adds nothing.
    /// </summary>
    public static void AddColumnElements(ref DataTable oDataTable, Autodesk.Revit.DB.Parameter oParRevit)
    {
        var oName = oParRevit.Definition.Name;
        if (oDataTable.Columns.Contains(oName))
        {
            return;
        }

        switch (oParRevit.StorageType)
        {
            case StorageType.None:
                return;
            case StorageType.String:
                oDataTable.Columns.Add(oName);
                break;
            case StorageType.Double:
                oDataTable.Columns.Add(oName, typeof(double));
                break;
            case StorageType.Integer:
                // Integers whose definition data type is the Boolean yes/no spec become bool
                // columns; all other integers are stored as text.
                if (oParRevit.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                {
                    oDataTable.Columns.Add(oName, typeof(bool));
                }
                else
                {
                    oDataTable.Columns.Add(oName);
                }
                break;
            default:
                oDataTable.Columns.Add(oName);
                break;
        }
    }

    /// <summary>
    /// Adds nothing for None or for any storage type without a case, such as ElementId, where
    /// AddColumnElements would add a string column.
    /// </summary>
    public static void AddColumnParameters(ref DataTable oDataTable, Autodesk.Revit.DB.Parameter oParRevit)
    {
        var oName = oParRevit.Definition.Name;
        if (oDataTable.Columns.Contains(oName))
        {
            return;
        }

        switch (oParRevit.StorageType)
        {
            case StorageType.None:
                return;
            case StorageType.String:
                oDataTable.Columns.Add(oName);
                break;
            case StorageType.Double:
                oDataTable.Columns.Add(oName, typeof(double));
                break;
            case StorageType.Integer:
                if (oParRevit.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                {
                    oDataTable.Columns.Add(oName, typeof(bool));
                }
                else
                {
                    oDataTable.Columns.Add(oName);
                }

                break;
        }
    }

    /// <summary>
    /// A variant driven by a row: it reads the Name, StorageType and DisplayUnitType columns. For
    /// Integer it adds a bool column for "YesNo", a string column for "Integer" or "Invalid", and
    /// nothing for any other value. Unlike Parameter.AddColumn, integers here are not typed as int.
    /// </summary>
    public static void AddColumnElements(ref DataTable oDataTable, DataRow dr)
    {
        if (oDataTable.Columns.Contains(Conversions.ToString(dr["Name"])))
        {
            return;
        }

        // ToString on DBNull gives an empty string, which matches no case, so no column is added.
        var storageType = dr["StorageType"].ToString();
        switch (storageType)
        {
            case "String":
                oDataTable.Columns.Add(Conversions.ToString(dr["Name"]));
                break;
            case "Double":
                oDataTable.Columns.Add(Conversions.ToString(dr["Name"]), typeof(double));
                break;
            case "Integer":
                if (ConditionalCompareObjectEqual(dr["DisplayUnitType"], "YesNo", false))
                {
                    oDataTable.Columns.Add(Conversions.ToString(dr["Name"]), typeof(bool));
                }
                else if (ConditionalCompareObjectEqual(dr["DisplayUnitType"], "Integer", false))
                {
                    oDataTable.Columns.Add(Conversions.ToString(dr["Name"]));
                }
                else if (ConditionalCompareObjectEqual(dr["DisplayUnitType"], "Invalid", false))
                {
                    oDataTable.Columns.Add(Conversions.ToString(dr["Name"]));
                }
                break;
            case "ElementId":
                oDataTable.Columns.Add(Conversions.ToString(dr["Name"]));
                break;
        }
    }
}
