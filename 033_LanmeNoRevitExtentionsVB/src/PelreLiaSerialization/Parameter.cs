/*
 * Describes one parameter column of an element listing and reads that parameter's value from Revit
 * elements. An instance can be built from a DataRow of saved settings, from loose values, or from
 * a live Revit parameter, and each path fills the same public fields. The value readers look the
 * parameter up by Name on the element or on its type element, and turn doubles, strings, integers
 * and element ids into plain objects. The column methods turn StorageType and DisplayUnitType text
 * into a typed DataTable column, so a table built with them can hold the values the readers
 * return.
 */
using System;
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

public class Parameter
{
    public string Name;

    public bool IsSystem;

    public ParameterType ParameterType;

    public string ParameterGroup;

    public bool IsReadOnly;

    public string DisplayUnitType;

    public string StorageType;

    public bool CalculateTotal;

    private Element LastElement;

    public Parameter() { }

    /// <summary>
    /// Expects a row whose ParameterType column holds "System", "Type" or "Instance". A System row
    /// takes its Name from the ParameterGroup column and is always read-only. Any exception, such
    /// as one from a missing column or a failed conversion, is caught and cleared, so this
    /// constructor never throws; fields read before the failure keep their values and the rest stay
    /// at their defaults.
    /// </summary>
    public Parameter(DataRow dr)
    {
        try
        {
            // Only a string exactly equal to "System" takes this branch, because the false flag
            // makes the comparison binary and therefore case-sensitive.
            if (dr["ParameterType"] is string && ConditionalCompareObjectEqual(dr["ParameterType"], (object)"System", false))
            {
                Name = Conversions.ToString(dr["ParameterGroup"]);
                IsSystem = true;
                IsReadOnly = true;
                ParameterType = ParameterType.System;
                // Total is optional, so the column's presence is checked before indexing, since
                // the DataRow indexer throws for an unknown column name; a DBNull value leaves
                // CalculateTotal false.
                if (dr.Table.Columns.Contains("Total") && !(dr["Total"] is DBNull))
                {
                    CalculateTotal = Conversions.ToBoolean(dr["Total"]);
                }
            }
            else
            {
                Name = Conversions.ToString(dr["Name"]);
                IsSystem = false;
                // Any other string, or a non-string value such as DBNull, falls back to
                // ParameterType.System, while IsSystem stays false on this path.
                if (dr["ParameterType"] is string)
                {
                    object parameterTypeValue = dr["ParameterType"];
                    if (ConditionalCompareObjectEqual(parameterTypeValue, (object)"Type", false))
                    {
                        ParameterType = ParameterType.Type;
                    }
                    else if (ConditionalCompareObjectEqual(parameterTypeValue, (object)"Instance", false))
                    {
                        ParameterType = ParameterType.Instance;
                    }
                    else
                    {
                        ParameterType = ParameterType.System;
                    }
                }
                else
                {
                    ParameterType = ParameterType.System;
                }
                ParameterGroup = Conversions.ToString(dr["ParameterGroup"]);
                IsReadOnly = Conversions.ToBoolean(dr["IsReadOnly"]);
                // DisplayUnitType stays null when the row holds DBNull.
                if (!(dr["DisplayUnitType"] is DBNull))
                {
                    DisplayUnitType = Conversions.ToString(dr["DisplayUnitType"]);
                }
                StorageType = Conversions.ToString(dr["StorageType"]);
                if (dr.Table.Columns.Contains("Total") && !(dr["Total"] is DBNull))
                {
                    CalculateTotal = Conversions.ToBoolean(dr["Total"]);
                }
            }
        }
        catch (Exception e)
        {
            // Records the error in the Visual Basic project error state and clears it at once, so
            // no error reaches the caller.
            ProjectData.SetProjectError(e);
            ProjectData.ClearProjectError();
        }
    }

    /// <summary>
    /// Defaults describe a read-only, non-system instance parameter with empty group, unit and
    /// storage text.
    /// </summary>
    public Parameter(string Name, bool IsSystem = false, ParameterType ParameterType = VB.PelreLiaSerialization.ParameterType.Instance, string ParameterGroup = "", bool IsReadOnly = true, string DisplayUnitType = "", string StorageType = "")
    {
        this.Name = Name;
        this.IsSystem = IsSystem;
        this.ParameterType = ParameterType;
        this.ParameterGroup = ParameterGroup;
        this.IsReadOnly = IsReadOnly;
        this.DisplayUnitType = DisplayUnitType;
        this.StorageType = StorageType;
    }

    /// <summary>
    /// Any ParameterType text other than exactly "Instance" becomes Type, including "System";
    /// CalculateTotal keeps its default of false.
    /// </summary>
    public Parameter(string Name, string ParameterType, bool IsSystem, string ParameterGroup, bool IsReadOnly, string DisplayUnitType, string StorageType)
    {
        this.Name = Name;
        this.IsSystem = IsSystem;
        this.ParameterType = CompareString(ParameterType, "Instance", false) == 0 ? VB.PelreLiaSerialization.ParameterType.Instance : VB.PelreLiaSerialization.ParameterType.Type;
        this.ParameterGroup = ParameterGroup;
        this.IsReadOnly = IsReadOnly;
        this.DisplayUnitType = DisplayUnitType;
        this.StorageType = StorageType;
    }

    /// <summary>
    /// When the Revit parameter has no definition, every field keeps its default. ParameterGroup
    /// receives the type id string of the definition's group, and StorageType receives the enum
    /// name, such as "Double", which is the text the column methods switch on.
    /// </summary>
    public Parameter(Autodesk.Revit.DB.Parameter param, ParameterType type)
    {
        if (param.Definition is not null)
        {
            Name = param.Definition.Name;
            IsSystem = false;
            ParameterType = type;
            ParameterGroup = ParameterUtilsAc.GetParameterGroupForgeId(param.Definition).TypeId;
            IsReadOnly = param.IsReadOnly;
            StorageType = param.StorageType.ToString();
        }
    }
    
    /// <summary>
    /// Instance looks Name up on the element itself, and Type looks it up on the element fetched by
    /// the element's type id. For System no lookup is made, so the result is null. Doubles are
    /// converted by To_Parameter_Dut with the parameter as context. Element ids resolve to the
    /// referenced element's Name, and an id that resolves to no element, or a None storage type,
    /// gives null.
    /// </summary>
    public object GetDisplayValue(Element oElement)
    {
        object value = null;
        Autodesk.Revit.DB.Parameter revitParameter = null;
        switch (ParameterType)
        {
            case ParameterType.Instance:
                revitParameter = ParameterUtilsAc.GetParameter(oElement, Name);
                break;
            case ParameterType.Type:
                revitParameter = ParameterUtilsAc.GetParameter(CollectorUtils.GetElement(oElement.Document, oElement.GetTypeId()), Name);
                break;
        }
        if (revitParameter is not null)
        {
            switch (revitParameter.StorageType)
            {
                case Autodesk.Revit.DB.StorageType.Double:
                    value = revitParameter.AsDouble().To_Parameter_Dut(revitParameter);
                    break;
                case Autodesk.Revit.DB.StorageType.String:
                    value = revitParameter.AsString();
                    break;
                case Autodesk.Revit.DB.StorageType.Integer:
                    value = revitParameter.AsInteger();
                    break;
                case Autodesk.Revit.DB.StorageType.ElementId:
                {
                    // The id is resolved to an element in the same document, so the caller gets a
                    // name instead of a number.
                    var element = CollectorUtils.GetElement(oElement.Document, revitParameter.AsElementId().IntOrLong());
                    if (element is not null)
                    {
                        value = element.Name;
                    }

                    break;
                }
            }
        }
        return value;
    }
    
    /// <summary>
    /// Ignores ParameterType. The lookup tries the element first and falls back to its type
    /// element, so an instance parameter wins over a type parameter with the same name. Unlike
    /// GetDisplayValue, doubles come back as AsDouble returns them, in Revit's internal units,
    /// without To_Parameter_Dut.
    /// </summary>
    public object GetValueInstanceAndType(Element oElement)
    {
        object value = null;
        Autodesk.Revit.DB.Parameter revitParameter = null;
        revitParameter = ParameterUtilsAc.GetParameter(oElement, Name);
        if (revitParameter is null)
        {
            revitParameter = ParameterUtilsAc.GetParameter(ElementInfoUtils.GetObjectTypeAsElement(oElement, null), Name);
        }
        if (revitParameter is not null)
        {
            switch (revitParameter.StorageType)
            {
                case Autodesk.Revit.DB.StorageType.Double:
                    value = revitParameter.AsDouble();
                    break;
                case Autodesk.Revit.DB.StorageType.String:
                    value = revitParameter.AsString();
                    break;
                case Autodesk.Revit.DB.StorageType.Integer:
                    value = revitParameter.AsInteger();
                    break;
                case Autodesk.Revit.DB.StorageType.ElementId:
                {
                    var element = CollectorUtils.GetElement(oElement.Document, revitParameter.AsElementId().IntOrLong());
                    if (element is not null)
                    {
                        value = element.Name;
                    }
                    break;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Adds one column named "Res_" followed by Name. Instance parameters get a column type from
    /// StorageType; any other parameter type gets a double column only when CalculateTotal is set.
    /// For example, a System parameter "Count" with Total true adds "Res_Count" as a double column.
    /// Columns.Add throws if the name already exists.
    /// </summary>
    public void AddColumn2DataTableWithPrefix1(ref DataTable oDataTable)
    {
        if (ParameterType == VB.PelreLiaSerialization.ParameterType.Instance)
        {
            switch (StorageType)
            {
                case "String":
                    oDataTable.Columns.Add("Res_" + Name);
                    break;
                case "Double":
                    oDataTable.Columns.Add("Res_" + Name, typeof(double));
                    break;
                case "Integer":
                    // An Integer storage type adds a column only for DisplayUnitType "YesNo"
                    // (bool), "Integer" or "Invalid" (int); any other unit text, including null,
                    // adds nothing.
                    if (CompareString(DisplayUnitType, "YesNo", false) == 0)
                    {
                        oDataTable.Columns.Add("Res_" + Name, typeof(bool));
                    }
                    else if (CompareString(DisplayUnitType, "Integer", false) == 0)
                    {
                        oDataTable.Columns.Add("Res_" + Name, typeof(int));
                    }
                    else if (CompareString(DisplayUnitType, "Invalid", false) == 0)
                    {
                        oDataTable.Columns.Add("Res_" + Name, typeof(int));
                    }
                    break;
                case "ElementId":
                    oDataTable.Columns.Add("Res_" + Name);
                    break;
            }
        }
        else if (CalculateTotal)
        {
            oDataTable.Columns.Add("Res_" + Name, typeof(double));
        }
    }
    
    /// <summary>
    /// Uses the same typing rules as the prefixed version, but names the column by Name alone and
    /// applies regardless of ParameterType or CalculateTotal. A StorageType that matches no case
    /// adds no column.
    /// </summary>
    public void AddColumn(ref DataTable oDataTable)
    {
        switch (StorageType)
        {
            case "String":
                oDataTable.Columns.Add(Name);
                break;
            case "Double":
                oDataTable.Columns.Add(Name, typeof(double));
                break;
            case "Integer":
                if (CompareString(DisplayUnitType, "YesNo", false) == 0)
                {
                    oDataTable.Columns.Add(Name, typeof(bool));
                }
                else if (CompareString(DisplayUnitType, "Integer", false) == 0)
                {
                    oDataTable.Columns.Add(Name, typeof(int));
                }
                else if (CompareString(DisplayUnitType, "Invalid", false) == 0)
                {
                    oDataTable.Columns.Add(Name, typeof(int));
                }
                break;
            case "ElementId":
                oDataTable.Columns.Add(Name);
                break;
        }
    }

    /// <summary>
    /// System parameters handle only "Family Name" and "Family Type", matched case-insensitively by
    /// upper-casing Name and read as strings from the type element; any other system name returns
    /// null. Otherwise Instance reads from the element and Type from its type element. Doubles are
    /// converted and rounded to three decimals, so 1234.56789 becomes 1234.568.
    /// </summary>
    public object GetDisplayValue1(Element oElement)
    {
        // Resolved once at the start, since both the system branch and the Type branch need the
        // type element.
        var oElementType = ElementInfoUtils.GetObjectTypeAsElement(oElement, null);
        if (IsSystem)
        {
            var v = Name.ToUpper();
            if (CompareString(v, "FAMILY NAME", false) == 0)
            {
                if (oElement is not null && oElementType is not null)
                {
                    var oPar = oElementType.get_Parameter(BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                    if (oPar is not null && oPar.StorageType == Autodesk.Revit.DB.StorageType.String)
                    {
                        return oPar.AsString();
                    }
                }
            }
            else if (CompareString(v, "FAMILY TYPE", false) == 0)
            {
                if (oElement is not null && oElementType is not null)
                {
                    var oPar1 = oElementType.get_Parameter(BuiltInParameter.SYMBOL_NAME_PARAM);
                    if (oPar1 is not null && oPar1.StorageType == Autodesk.Revit.DB.StorageType.String)
                    {
                        return oPar1.AsString();
                    }
                }
            }
            return null;
        }

        // Both kinds need the element, and Type also needs a type element. With ParameterType
        // System while IsSystem is false, nothing is read and the method returns null.
        if ((ParameterType == VB.PelreLiaSerialization.ParameterType.Instance || ParameterType == VB.PelreLiaSerialization.ParameterType.Type && oElementType is not null) && oElement is not null)
        {
            var NotAssignedParam = ParameterUtilsAc.GetParameter(ParameterType == VB.PelreLiaSerialization.ParameterType.Instance ? oElement : oElementType, Name);
            if (NotAssignedParam is not null)
            {
                switch (NotAssignedParam.StorageType)
                {
                    case Autodesk.Revit.DB.StorageType.Double:
                        return Math.Round(NotAssignedParam.AsDouble().To_Parameter_Dut(NotAssignedParam), 3);
                    case Autodesk.Revit.DB.StorageType.String:
                        return NotAssignedParam.AsString();
                    case Autodesk.Revit.DB.StorageType.Integer:
                        return NotAssignedParam.AsInteger();
                    case Autodesk.Revit.DB.StorageType.ElementId:
                        var oStrInVal = CollectorUtils.GetElement(oElement.Document, NotAssignedParam.AsElementId().IntOrLong());
                        if (oStrInVal is not null)
                        {
                            return oStrInVal.Name;
                        }
                        // An id that resolves to no element falls through to the final null.
                        break;
                }
            }
        }

        return null;
    }
}
