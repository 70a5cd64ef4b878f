/*
 * Keeps one category's chosen parameter list and builds ADO.NET tables of that category's elements
 * for display and totals. PrepareElementsTable turns the "SelectedParameters" rows into columns
 * and Parameter entries, then saves the object as XML. Filldata walks the active and linked
 * documents, or a given selection, and AddRow fills one row per element from an ElementInfo. Door
 * and window rooms may be flipped along the way. init reloads saved settings and falls back to a
 * fresh instance when the file can't be read or its Version is older than GetCurrentVersion.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;

/// <summary>
/// Holds the persisted settings and builds the element tables. Public fields without XmlIgnore are
/// the ones the XML serializer writes and reads back.
/// </summary>
public class zaltezaElementViewer
{
    /// <summary>
    /// Version stamp written into the saved XML. init discards files whose stamp is older than
    /// GetCurrentVersion.
    /// </summary>
    public Version Version;

    /// <summary>
    /// Category name. Serialize uses it as the XML file name, for example "Doors" becomes
    /// "Doors.xml".
    /// </summary>
    public string Category;

    /// <summary>
    /// Holds the Parameters list that drives the table columns, the totals flags and the lookups by
    /// name.
    /// </summary>
    public ElementsViewer Elements;

    public ParametersViewer Parameters;

    public List<euid> SelectedElements;

    public List<euid> ArrayedElements;

    public List<euid> RasterElements;

    /// <summary>
    /// Stored with the settings by PrepareDataElement. Nothing in this class reads it back.
    /// </summary>
    public CollectElementsType CollectElementsType;

    /// <summary>
    /// Not serialized. Filldata adds rows only while this list is empty, so any entry here makes a
    /// fill pass add nothing.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public List<ElementFilterInfo> filters = new List<ElementFilterInfo>();


    /// <summary>
    /// Private, so the XML serializer, which handles only public members, never saves or restores
    /// it.
    /// </summary>
    private object _BuiltInParameter;


    /// <summary>
    /// Not serialized, because the serializer can't persist delegates. AddRow skips any element for
    /// which it returns false. The default lets every element through.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public Predicate<Element> AllowElementFilter = new Predicate<Element>(x => true);

    /// <summary>
    /// Static, so it is shared by every instance and never written to XML. When true, Filldata
    /// reads only the active document and passes empty linked-document lists to ElementInfo.
    /// </summary>
    public static bool DisableLinkedFileReading = false;
    /// <summary>
    /// Parameterless constructor, which the XML serializer needs. It leaves every field at its
    /// default, so the element id lists start as null.
    /// </summary>
    public zaltezaElementViewer()
    {

    }
    /// <summary>
    /// Stamp compared against saved files. Raising it makes init discard every settings file saved
    /// with a lower value.
    /// </summary>
    public Version GetCurrentVersion()
    {
        return new Version(0, 0, 0, 8);
    }

    public bool IsOldVersion()
    {
        var currentVersion = GetCurrentVersion();
        if (this.Version.Major < currentVersion.Major)
        {
            return true;
        }
        else if (this.Version.Major == currentVersion.Major && this.Version.Minor < currentVersion.Minor)
        {
            return true;
        }
        else if (this.Version.Major == currentVersion.Major && this.Version.Minor == currentVersion.Minor && this.Version.Build < currentVersion.Build)
        {
            return true;
        }
        else if (this.Version.Major == currentVersion.Major && this.Version.Minor == currentVersion.Minor && this.Version.Build == currentVersion.Build && this.Version.Revision < currentVersion.Revision)
        {
            return true;
        }
        {
            return false;
        }
    }
    /// <summary>
    /// Writes this object to "&lt;Category&gt;.xml" in the application data folder. If writing
    /// fails, it tries to delete that file so that a half-written file isn't loaded later. Errors
    /// from the delete are swallowed, so the method never throws.
    /// </summary>
    public void Serialize()
    {
        try
        {
            AppDomainUtils.ApplicationData.SerializeXml(this, Category + ".xml");
        }
        catch (Exception ex)
        {
            try
            {
                AppDomainUtils.ApplicationData.DeleteFile(Category + ".xml");
            }
            catch (Exception)
            {
            }
        }
    }
    /// <summary>
    /// Loads settings from sFileName. It returns a fresh, empty instance instead of failing when
    /// deserialization throws, yields null, has no Version, or holds an older Version. Callers
    /// therefore always get a non-null object but can't tell a load from a fallback.
    /// </summary>
    public static zaltezaElementViewer init(string sFileName)
    {
        zaltezaElementViewer result = new zaltezaElementViewer();
        try
        {
            // The throwaway instance serves only to supply the type for the deserializer.
            result = (zaltezaElementViewer)AppDomainUtils.ApplicationData.DeserializeXml(result.GetType(), sFileName);
        }
        catch (Exception ex)
        {
            return new zaltezaElementViewer();
        }
        if (result is null)
        {
            return new zaltezaElementViewer();
        }
        if (result.Version is null)
        {
            return new zaltezaElementViewer();
        }
        if (result.IsOldVersion())
        {
            return new zaltezaElementViewer();
        }
        return result;
    }
    /// <summary>
    /// Restores the saved parameter choice in the UI tables. Each stored parameter is looked up in
    /// "ParametersList" by name and type, and the matching row is moved into "SelectedParameters".
    /// Both tables must exist, or the row filter lookup throws.
    /// </summary>
    public void PrepareParameters(ref DataSet dsData)
    {
        var filter = "";
        var dtParametersList = dsData.Tables["ParametersList"];
        var dtSelectedParameters = dsData.Tables["SelectedParameters"];
        if (this.Elements != null)
        {
            if (this.Elements.Parameters != null)
            {
                foreach (var param in this.Elements.Parameters)
                {
                    // Name and type are placed in quoted literals of a DataView RowFilter
                    // expression, so they are passed through SqlEncode first. For example, Name
                    // "Width" and type Instance give: Name = 'Width' AND ParameterType='Instance'.
                    filter = "Name = '" + DataSetUtilities.SqlEncode(param.Name) + "' AND ParameterType='" + DataSetUtilities.SqlEncode(param.ParameterType.ToString()) + "'";
                    dtParametersList.DefaultView.RowFilter = filter;
                    // Only an exact single match moves a row. With zero matches or duplicate
                    // matches, the parameter is skipped silently. The default view keeps the last
                    // filter after the loop ends.
                    if (dtParametersList.DefaultView.Count == 1)
                    {
                        var drDataParam = dtParametersList.DefaultView[0].Row;
                        MyDataSet.MoveDataRow(ref drDataParam, ref dtSelectedParameters);
                    }
                }
            }
        }
    }
    public void AddSelectedElement(string UniqueId)
    {
        (SelectedElements ??= new List<euid>()).Add(new euid(UniqueId));
    }
    public void AddArrayedElement(string UniqueId)
    {
        (ArrayedElements ??= new List<euid>()).Add(new euid(UniqueId));
    }
    /// <summary>
    /// Copies the CalculateTotal flags into the "Total" column of the selected-parameters table.
    /// Entries are paired by index, so the table rows must be in the same order as
    /// Elements.Parameters. Nothing happens when the counts differ. Flags are only ever set to
    /// true, never cleared.
    /// </summary>
    public void SetSelectedParametersTotal(ref DataTable dtSelectedParameters)
    {
        if (this.Elements.Parameters.Count == dtSelectedParameters.Rows.Count)
        {
            for (var i = 0; i <= (this.Elements.Parameters.Count - 1); i++)
            {
                if (this.Elements.Parameters[i].IsSystem)
                {
                    // For system parameters, the stored Name is matched against the row's
                    // ParameterGroup column rather than its Name. For example, entry 0 is system
                    // "Level" with CalculateTotal, row 0 has ParameterGroup "Level", so row 0 gets
                    // Total = true.
                    if (this.Elements.Parameters[i].Name == (string)dtSelectedParameters.Rows[i]["ParameterGroup"] && this.Elements.Parameters[i].CalculateTotal)
                    {
                        dtSelectedParameters.Rows[i]["Total"] = true;
                    }
                }
                else
                {
                    if (this.Elements.Parameters[i].Name == (string)dtSelectedParameters.Rows[i]["Name"] && this.Elements.Parameters[i].CalculateTotal)
                    {
                        dtSelectedParameters.Rows[i]["Total"] = true;
                    }
                }
            }
        }
    }

    private object BuiltInParameter { get => _BuiltInParameter; set => _BuiltInParameter = value; }
    /// <summary>
    /// Returns the first stored parameter whose Name matches, ignoring group and type. When the
    /// list is missing or has no match, it returns null.
    /// </summary>
    public Parameter GetElementsParameter(string name)
    {
        if (this.Elements != null)
        {
            if (this.Elements.Parameters != null)
            {
                foreach (var param in this.Elements.Parameters)
                {
                    if (param.Name == name)
                    {
                        return param;
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns -1 when Elements or its list is null, so that callers can tell "never prepared"
    /// apart from a prepared but empty list (0).
    /// </summary>
    public int GetElementsParametersCount()
    {
        if (this.Elements != null)
        {
            if (this.Elements.Parameters != null)
            {
                return this.Elements.Parameters.Count;
            }
        }
        return -1;
    }
    /// <summary>
    /// Rebuilds the "Elements" table and the saved parameter list, then fills one row per element
    /// of oCategory. The table must be built first, because Filldata writes only into the columns
    /// PrepareElementsTable created.
    /// </summary>
    public void PrepareData(UIApplication uiApp, Category oCategory, ref DataSet dsData, IEnumerable<Parameter> paramsToRemove,
        string fileName, UIApplication uiAppp,
        List<ElementInfoCS> SelecteElementsInfo = null)
    {
        PrepareElementsTable(ref dsData, oCategory, paramsToRemove, fileName);
        Filldata(uiApp, oCategory, ref dsData, uiApp, SelecteElementsInfo);
    }
    /// <summary>
    /// Single-element variant. It rebuilds the parameter list from "SelectedParameters" through the
    /// Parameter(DataRow) constructor and saves the settings. It only creates an "Elements" table
    /// with an Id column and fills no rows. The dataset must not already contain an "Elements"
    /// table, or ADO.NET throws a DuplicateNameException.
    /// </summary>
    public void PrepareDataElement(ref DataSet dsData, Element oElement,
        CollectElementsType collectElementsType = CollectElementsType.None,
        string fileName = null)
    {
        Elements = new ElementsViewer();
        Elements.Parameters = new List<Parameter>();

        var oNewTable = new DataTable("Elements");
        oNewTable.Columns.Add("Id", typeof(int));
        dsData.Tables.Add(oNewTable);

        // Fill with selected parameters
        foreach (DataRow drr in dsData.Tables["SelectedParameters"].Rows)
        {
            Elements.Parameters.Add(new Parameter(drr));
        }

        Version = GetCurrentVersion();
        // Category and file name come from the element's own category. With no fileName, settings
        // for a door element are saved as "Doors.xml", after PrepareFileName processing.
        this.Category = oElement.Category.Name;
        this.CollectElementsType = collectElementsType;

        if (string.IsNullOrEmpty(fileName))
        {
            fileName = oElement.Category.Name + ".xml";
        }
        fileName = StringUtils.PrepareFileName(fileName);
        AppDomainUtils.ApplicationData.SerializeXml(this, fileName);
    }

    /// <summary>
    /// Builds an "Elements" table with an Id column plus one column per stored parameter and adds
    /// it to dsData. A table of that name must not already be in the dataset.
    /// </summary>
    public void PrepareElementDataColumns(ref DataSet dsData)
    {
        var oNewTable = new DataTable("Elements");
        oNewTable.Columns.Add("Id", typeof(int));
        dsData.Tables.Add(oNewTable);

        // The names in the switch get fixed columns: the row and quantity columns as int, the rest
        // as string, which is ADO.NET's default. Every other parameter defines its own column
        // through AddColumn. A repeated name throws a DuplicateNameException.
        foreach (Parameter param in this.Elements.Parameters)
        {
            string paramName = param.Name;
            switch (paramName)
            {
                case "LevelProp":
                    oNewTable.Columns.Add("LevelProp");
                    break;
                case "Room Number":
                    oNewTable.Columns.Add("Room Number");
                    break;
                case "Room Name":
                    oNewTable.Columns.Add("Room Name");
                    break;
                case "Family Name":
                    oNewTable.Columns.Add("Family Name");
                    break;
                case "Family Type":
                    oNewTable.Columns.Add("Family Type");
                    break;
                case "Res_Quantity":
                    oNewTable.Columns.Add("Res_Quantity", typeof(int));
                    break;
                case "Res_RowNumber":
                    oNewTable.Columns.Add("Res_RowNumber", typeof(int));
                    break;
                default:
                    param.AddColumn(ref oNewTable);
                    break;
            }
        }
    }
    /// <summary>
    /// Same column layout as PrepareElementDataColumns, but without the Id column. The table is
    /// returned unattached, so callers can name it and add it to any dataset.
    /// </summary>
    public DataTable PrepareElementParametersDataTableColumns(string tableName)
    {
        var oNewTable = new DataTable(tableName);

        foreach (Parameter param in this.Elements.Parameters)
        {
            string paramName = param.Name;
            switch (paramName)
            {
                case "LevelProp":
                    oNewTable.Columns.Add("LevelProp");
                    break;
                case "Room Number":
                    oNewTable.Columns.Add("Room Number");
                    break;
                case "Room Name":
                    oNewTable.Columns.Add("Room Name");
                    break;
                case "Family Name":
                    oNewTable.Columns.Add("Family Name");
                    break;
                case "Family Type":
                    oNewTable.Columns.Add("Family Type");
                    break;
                case "Res_Quantity":
                    oNewTable.Columns.Add("Res_Quantity", typeof(int));
                    break;
                case "Res_RowNumber":
                    oNewTable.Columns.Add("Res_RowNumber", typeof(int));
                    break;
                default:
                    param.AddColumn(ref oNewTable);
                    break;
            }
        }
        return oNewTable;
    }
    /// <summary>
    /// Replaces any "Elements" table with one built from the "SelectedParameters" rows, and
    /// rebuilds Elements.Parameters to match. It also makes sure a "Parameters" table exists for
    /// editing values, drops the entries listed in paramsToRemove, and saves the settings.
    /// paramsToRemove must not be null, because the Any call throws on a null source.
    /// </summary>
    private void PrepareElementsTable(ref DataSet dsData, Category oCategory,
        IEnumerable<Parameter> paramsToRemove, string fileName)
    {
        if (dsData.Tables.Contains("Elements"))
        {
            dsData.Tables.Remove("Elements");
        }
        Elements = new ElementsViewer();
        Elements.Parameters = new List<Parameter>();

        var oNewTable = new DataTable("Elements");
        oNewTable.Columns.Add("Id", typeof(int));
        // Holds the live Revit element for each row. AddParametersData4agregation1 reads it back
        // to fetch values for the totals columns.
        oNewTable.Columns.Add("ElementObject", typeof(Element));
        dsData.Tables.Add(oNewTable);

        DataTable dtElementsParameters;
        // An existing "Parameters" table is reused, and its columns and rows are kept.
        if (!dsData.Tables.Contains("Parameters"))
        {
            dtElementsParameters = new DataTable("Parameters");
            dsData.Tables.Add(dtElementsParameters);
        }
        else
        {
            dtElementsParameters = dsData.Tables["Parameters"];
        }


        foreach (DataRow drr in dsData.Tables["SelectedParameters"].Rows)
        {
            // Rows whose type is DBNull are treated as system values. Each system name gets one
            // plain string column and one System Parameter. A repeated name is skipped, so it
            // neither adds a column nor throws.
            if (drr["ParameterType"] is DBNull || (string)drr["ParameterType"] == "System")
            {
                if (!oNewTable.Columns.Contains((string)drr["Name"]))
                {
                    oNewTable.Columns.Add((string)drr["Name"]);
                    Elements.Parameters.Add(new Parameter((string)drr["Name"], true, ParameterType.System, "", true, "", ""));
                }
                continue;
            }

            // Non-system parameters get a column built by AddColumnElements from the row, and a
            // Parameter that records group, read-only flag, unit and storage type. IsReadOnly is
            // cast directly, so it must not be DBNull here.
            utilities.AddColumnElements(ref oNewTable, drr);
            Elements.Parameters.Add(new Parameter(drr["Name"].ToString(), drr["ParameterType"].ToString(),
                false, drr["ParameterGroup"].ToString(), (bool)drr["IsReadOnly"],
                drr["DisplayUnitType"].ToString(), drr["StorageType"].ToString()));

            // Only writable instance parameters that don't hold element references, and whose
            // display unit isn't "Invalid", also get a column in the editable "Parameters" table.
            // For example, a writable instance Double "Offset" qualifies, but a read-only type
            // "Width" does not.
            if (!(bool)drr["IsReadOnly"] &&
                (string)drr["ParameterType"] == "Instance" &&
                (drr["StorageType"] is DBNull || (string)drr["StorageType"] != "ElementId"))
            {
                if (drr["DisplayUnitType"] is DBNull || (string)drr["DisplayUnitType"] != "Invalid")
                {
                    utilities.AddColumnElements(ref dtElementsParameters, drr);
                }
            }

        }

        // To Add an empty record to be edited later
        dtElementsParameters.Rows.Add(dtElementsParameters.NewRow());
        // Stamps the current version so that init accepts the file saved below.
        Version = GetCurrentVersion();
        // A parameter is dropped only when name, group and type all match an entry in
        // paramsToRemove. Its column stays in the "Elements" table, and only the saved list loses
        // it.
        var paramsToRemove1 = Elements.Parameters.Where(param => paramsToRemove.Any(p => p.Name == param.Name && p.ParameterGroup == param.ParameterGroup && p.ParameterType == param.ParameterType));
        // Copied into a list first, because the query above enumerates Elements.Parameters lazily.
        // Removing items while that enumeration runs would throw an InvalidOperationException.
        var paramsToRemove2 = paramsToRemove1.Select(param => param).ToList();
        foreach (var param in paramsToRemove2)
        {
            Elements.Parameters.Remove(param);
        }

        if (string.IsNullOrEmpty(fileName))
        {
            fileName = oCategory.Name + ".xml";
        }
        fileName = StringUtils.PrepareFileName(fileName);
        AppDomainUtils.ApplicationData.SerializeXml(this, fileName);
    }
    /// <summary>
    /// Adds a totals column for every non-system parameter flagged CalculateTotal. It then fills
    /// each row by reading that parameter from the row's "ElementObject", so the table must come
    /// from PrepareElementsTable.
    /// </summary>
    public void AddParametersData4agregation1(UIApplication uiApp, ref DataTable oDataTable)
    {
        var alldocs = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
        var ParametersTotal = new List<Parameter>();
        if (this.Elements != null)
        {
            if (this.Elements.Parameters != null)
            {
                foreach (var param in this.Elements.Parameters)
                {
                    if (!param.IsSystem)
                    {
                        if (param.CalculateTotal)
                        {
                            // Column creation is delegated to the parameter. Values below are
                            // written to "Res_" plus the name; for example, "Area" goes to
                            // "Res_Area".
                            param.AddColumn2DataTableWithPrefix1(ref oDataTable);
                            ParametersTotal.Add(param);
                        }
                    }
                }
            }
        }
        if (ParametersTotal.Count > 0)
        {
            foreach (DataRow dr in oDataTable.Rows)
            {
                // Expects a non-null Element in every row. A DBNull cell fails the cast and
                // throws.
                var el = (Element)dr["ElementObject"];
                foreach (var param in ParametersTotal)
                {
                    var ParamValue = param.GetValueInstanceAndType(el);
                    if (!(ParamValue is null))
                    {
                        // A null value leaves the cell empty. If the column doesn't exist or the
                        // value doesn't fit its type, the exception is swallowed and the cell also
                        // stays empty.
                        try
                        {
                            dr["Res_" + param.Name] = ParamValue;
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Consumes one enumerator of elements and appends a row for each to "Elements". Element types
    /// are skipped, so only placed elements become rows.
    /// </summary>
    private void Filldata(IEnumerator iter, DataSet dsData, UIApplication uiApp, List<Document> linkedDocs,
        List<DocumentInfo> documentsInfo)
    {
        while (iter.MoveNext())
        {
            if (iter.Current is ElementType)
            {
                continue;
            }
            // Rows are added only while filters is empty. Any filter entry makes this pass add
            // nothing.
            if (filters.Count == 0)
            {
                if (iter.Current is FamilyInstance)
                {
                    var familyInstance = (FamilyInstance)iter.Current;
                    var doc = familyInstance.Document;
                    if (DocumentUtils.IsActiveUIDocument(uiApp, doc) &&
                        (familyInstance.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors ||
                        familyInstance.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows))
                    {
                        // Looks up the room at the opening's bounding-box midpoint, then compares
                        // the result with the phase's To room. When no room is found at the
                        // midpoint and one side of the opening has no room, the instance is
                        // flipped whenever the comparer reports the two rooms as different.
                        var toroom = GetToRoom(familyInstance);
                        try
                        {
                            var phase = PhaseUtils.GetPhase(familyInstance);
                            if (toroom is null)
                            {
                                if (familyInstance.get_ToRoom(phase) is null || familyInstance.get_FromRoom(phase) is null)
                                {
                                    var toroom1 = familyInstance.get_ToRoom(phase);
                                    if (!ElementComparer<Room>.Instance.Equals(toroom, toroom1))
                                    {
                                        // FlipFromToRoom changes the model, which Revit allows
                                        // only inside an open transaction. Without one it throws,
                                        // the catch leaves the instance unchanged, and its row is
                                        // still added.
                                        familyInstance.FlipFromToRoom();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }

                    // Doors and windows get their row after the room check, so room columns filled
                    // from ElementInfo reflect any flip.
                    DataTable oDataTable = dsData.Tables["Elements"];
                    AddRow(ref oDataTable, familyInstance, linkedDocs, documentsInfo);
                }
                else
                {
                    Element oElement = (Element)iter.Current;
                    DataTable oDataTable = dsData.Tables["Elements"];
                    AddRow(ref oDataTable, oElement, linkedDocs, documentsInfo);
                }
            }
        }
    }
    /// <summary>
    /// Builds one row for oElement when AllowElementFilter accepts it. Each column is filled from a
    /// matching public field of ElementInfo, then from a fixed list of ElementInfo members, then
    /// from the instance or type parameter of that name. Columns with no source stay DBNull.
    /// </summary>
    private void AddRow(ref DataTable oDataTable, Element oElement,
        List<Document> linkedDocs, List<DocumentInfo> documentsInfo)
    {
        if (AllowElementFilter(oElement))
        {
            var oNewRow = oDataTable.NewRow();
            // ElementInfo receives the linked documents and their information, presumably so that
            // elements from linked models can be described against their own documents.
            ElementInfo info = new ElementInfo(oElement, true, linkedDocs, documentsInfo);
            var type = info.GetType();
            foreach (DataColumn dc in oDataTable.Columns)
            {
                // GetField finds only public fields, so any column whose name equals such a field
                // is filled by reflection before the switch is consulted.
                System.Reflection.FieldInfo f = type.GetField(dc.ColumnName);
                if (f is not null)
                {
                    oNewRow[dc.ColumnName] = f.GetValue(info);
                }
                else
                {
                    switch (dc.ColumnName)
                    {
                        case "Id":
                            oNewRow[dc.ColumnName] = info.Id;
                            break;
                        case "ElementObject":
                            oNewRow[dc.ColumnName] = info.Element;
                            break;
                        case "Department":
                            oNewRow[dc.ColumnName] = info.Department;
                            break;
                        case "Level":
                            oNewRow[dc.ColumnName] = info.Level;
                            break;
                        case "Family":
                            oNewRow[dc.ColumnName] = info.Family;
                            break;
                        case "Type":
                            oNewRow[dc.ColumnName] = info.Type;
                            break;
                        case "Category":
                            oNewRow[dc.ColumnName] = info.Category;
                            break;
                        case "RoomName":
                            oNewRow[dc.ColumnName] = info.RoomName;
                            break;
                        case "RoomNumber":
                            oNewRow[dc.ColumnName] = info.RoomNumber;
                            break;
                        case "ZoneName":
                            oNewRow[dc.ColumnName] = info.ZoneName;
                            break;
                        case "SpaceName":
                            oNewRow[dc.ColumnName] = info.SpaceName;
                            break;
                        case "SpaceNumber":
                            oNewRow[dc.ColumnName] = info.SpaceNumber;
                            break;
                        case "Phase":
                            oNewRow[dc.ColumnName] = info.Phase;
                            break;
                        default:
                            // Instance parameters win over type parameters of the same name. A
                            // column matching neither stays DBNull.
                            if (info.Parameters.ContainsKey(dc.ColumnName))
                            {
                                var param = (Autodesk.Revit.DB.Parameter)info.Parameters[dc.ColumnName];

                                // Values are stored by storage type. Doubles go through
                                // CovertFromApiWithRounding, integers through AsInteger and
                                // strings through AsString. For example, a string "Mark" of "D-01"
                                // gives the cell "D-01".
                                switch (param.StorageType)
                                {
                                    case StorageType.Double:
                                        oNewRow[dc.ColumnName] = param.CovertFromApiWithRounding();
                                        break;
                                    case StorageType.Integer:
                                        var definition = param.Definition as InternalDefinition;
                                        if (definition is not null && (BuiltInParameter)definition.BuiltInParameter != Autodesk.Revit.DB.BuiltInParameter.INVALID)
                                        {
                                            oNewRow[dc.ColumnName] = param.AsInteger();
                                        }
                                        else
                                        {
                                            oNewRow[dc.ColumnName] = param.AsInteger();
                                        }

                                        break;
                                    case StorageType.String:
                                        oNewRow[dc.ColumnName] = param.AsString();
                                        break;
                                    // A reference is shown by the referenced element's name,
                                    // looked up in the parameter's own document so that ids from
                                    // linked models resolve there.
                                    case StorageType.ElementId:
                                        var doc = param.Element.Document;
                                        var elem = CollectorUtils.GetElement(doc, param.AsElementId());
                                        if (elem is not null)
                                        {
                                            // An element with an empty name leaves the cell
                                            // DBNull, without the family-name attempt.
                                            if (string.IsNullOrEmpty(elem.Name))
                                            {
                                                break;
                                            }
                                            try
                                            {
                                                // A non-empty family name is preferred over the
                                                // element's name. Failures reading it are swallowed,
                                                // and the code falls through to elem.Name.
                                                var familyName = (string)ParameterUtilsAc.GetParameterValue(elem, Autodesk.Revit.DB.BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
                                                if (!string.IsNullOrEmpty(familyName))
                                                {
                                                    oNewRow[dc.ColumnName] = familyName;
                                                    break;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                            }

                                            oNewRow[dc.ColumnName] = elem.Name;
                                        }
                                        else
                                        {
                                            // The id resolves to no element. Material parameters
                                            // that aren't built-in show "<By Category>", and every
                                            // other case shows an empty string.
                                            var internalDefinition = param.Definition as InternalDefinition;
                                            if (param.Definition.GetDataType() == SpecTypeId.Reference.Material)
                                            {
                                                if (internalDefinition is null || (BuiltInParameter)(internalDefinition.BuiltInParameter) == Autodesk.Revit.DB.BuiltInParameter.INVALID)
                                                {
                                                    oNewRow[dc.ColumnName] = "<By Category>";
                                                    break;
                                                }
                                            }
                                            oNewRow[dc.ColumnName] = string.Empty;
                                        }
                                        break;
                                }

                            }
                            else if (info.TypeParameters.ContainsKey(dc.ColumnName))
                            {
                                // Same rules as for instance parameters, except there is no
                                // empty-name check and the combined family-and-type name is
                                // preferred.
                                var param = (Autodesk.Revit.DB.Parameter)info.TypeParameters[dc.ColumnName];
                                switch (param.StorageType)
                                {
                                    case StorageType.Double:
                                        oNewRow[dc.ColumnName] = param.CovertFromApiWithRounding();
                                        break;
                                    case StorageType.Integer:
                                        var definition = param.Definition as InternalDefinition;
                                        if (definition is not null && (BuiltInParameter)definition.BuiltInParameter != Autodesk.Revit.DB.BuiltInParameter.INVALID)
                                        {
                                            oNewRow[dc.ColumnName] = param.AsInteger();
                                        }
                                        else
                                        {
                                            oNewRow[dc.ColumnName] = param.AsInteger();
                                        }

                                        break;
                                    case StorageType.String:
                                        oNewRow[dc.ColumnName] = param.AsString();
                                        break;
                                    case StorageType.ElementId:
                                        var doc = param.Element.Document;
                                        var elem = CollectorUtils.GetElement(doc, param.AsElementId());
                                        if (elem is not null)
                                        {
                                            try
                                            {
                                                var familyName = (string)ParameterUtilsAc.GetParameterValue(elem, Autodesk.Revit.DB.BuiltInParameter.SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM);
                                                if (!string.IsNullOrEmpty(familyName))
                                                {
                                                    oNewRow[dc.ColumnName] = familyName;

                                                    break;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                            oNewRow[dc.ColumnName] = elem.Name;
                                        }
                                        else
                                        {
                                            var internalDefinition = param.Definition as InternalDefinition;
                                            if (param.Definition.GetDataType() == SpecTypeId.Reference.Material)
                                            {
                                                if (internalDefinition is null || (BuiltInParameter)(internalDefinition.BuiltInParameter) == Autodesk.Revit.DB.BuiltInParameter.INVALID)
                                                {
                                                    oNewRow[dc.ColumnName] = "<By Category>";
                                                    break;
                                                }
                                            }
                                            oNewRow[dc.ColumnName] = string.Empty;
                                        }
                                        break;
                                }

                            }
                            break;
                    }
                }
            }
            oDataTable.Rows.Add(oNewRow);
        }
    }
    /// <summary>
    /// Builds a category filter and chooses the documents to read, either the active one alone or,
    /// unless DisableLinkedFileReading is set, all of them. It then runs the enumerator-based
    /// Filldata once per document. When SelecteElementsInfo is given, only those elements are read.
    /// </summary>
    private void Filldata(UIApplication uiApp, Category oCategory, ref DataSet dsData, UIApplication uiAppp,
        List<ElementInfoCS> SelecteElementsInfo = null)
    {
        var filter = new ElementCategoryFilter(oCategory.Id);
        var docs = new List<Document>();
        var linkedDocs = new List<Document>();
        var documentsInfo = new List<DocumentInfo>();
        docs.Add(uiApp.ActiveUIDocument.Document);
        // With linked reading on, docs is replaced by DocumentUtils' full list. The linked list
        // and DocumentInfo entries are passed on so that rows can describe linked elements.
        if (!DisableLinkedFileReading)
        {
            linkedDocs = DocumentUtils.GetLinkedDocuments(uiApp.ActiveUIDocument.Document);
            docs = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            documentsInfo = DocumentInfo.GetLinkedDocumentsInformation(uiApp.ActiveUIDocument.Document);
        }
        // A selection bypasses both the category filter and the document loop. Its elements are
        // added exactly as given, after which the method returns.
        if (SelecteElementsInfo is not null)
        {
            var iter1 = SelecteElementsInfo.Select(item => item.Element).GetEnumerator();
            Filldata(iter1, dsData, uiApp, linkedDocs, documentsInfo);
            return;
        }
        IEnumerator iter;
        // Rows from all documents go into the same "Elements" table, in document order.
        foreach (var doc in docs)
        {
            iter = new FilteredElementCollector(doc).WherePasses((ElementFilter)filter).GetEnumerator();
            Filldata(iter, dsData, uiApp, linkedDocs, documentsInfo);
        }
    }
    /// <summary>
    /// Returns the room at the midpoint of a door's or window's bounding box in the instance's own
    /// document. It returns null for other categories or when no room contains that point.
    /// </summary>
    public static Room GetToRoom(FamilyInstance familyinstance)
    {
        Room eresult = null;
        XYZ oPoint = null;
        // Both comparisons are always evaluated. Any category other than doors or windows leaves
        // oPoint null, so no room lookup is made.
        if (familyinstance.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors |
                familyinstance.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
        {
            oPoint = BoundingBoxUtils.GetBoundingBoxMidPoint(familyinstance);
        }
        if (oPoint is not null)
        {
            eresult = familyinstance.Document.GetRoomAtPoint(oPoint);
        }
        return eresult;
    }
}
