/*
 * Keeps the user's chosen categories, the grouping and filtering fields, and the data filters for
 * a quantity grid, and stores them as XML files in application data. Grouping fields drive three
 * things: the sort string, the DataView row filter built for a clicked grid cell, and the column
 * captions. Captions come from localization keys when each field is created, or when Translate is
 * called, and are applied to or read from a DataGridView. Clone copies the lists but shares the
 * items within them.
 */
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Ac;
using System;
using System.Data;

using LanmeNo;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization
{
  public class zaltezaChoosedCategories : ICloneable
  {
    public List<zaltezaChoosedCategory> Categories;
    public List<zaltezaChoosedCategoryGroupingField> GroupingFields;
    public List<zaltezaChoosedCategoryGroupingField> FilteringFields;
    public List<ElementFilterInfo> dataFilters;

    /// <summary>
    /// All four lists start empty rather than null, which the grouping-field methods rely on.
    /// </summary>
    public zaltezaChoosedCategories(): base()
    {
      Categories = new List<zaltezaChoosedCategory>();
      GroupingFields = new List<zaltezaChoosedCategoryGroupingField>();
      FilteringFields = new List<zaltezaChoosedCategoryGroupingField>();
      this.dataFilters = new List<ElementFilterInfo>();
    }

    public static zaltezaChoosedCategories init()
    {
      return init("_ChoosedCategories.xml");
    }
    /// <summary>
    /// Any failure, including a missing or unreadable file, yields null rather than an empty
    /// object, so callers must handle null.
    /// </summary>
    public static zaltezaChoosedCategories init(string fileName)
    {
      try
      {
        var ret = new zaltezaChoosedCategories();
        ret = (zaltezaChoosedCategories)AppDomainUtils.ApplicationData.DeserializeXml(ret.GetType(), fileName);
        return ret;
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Builds a new object on each access, with Category and Level as both filtering and grouping
    /// fields. Their captions are already translated by the field constructor.
    /// </summary>
    public static zaltezaChoosedCategories DefaultValue
    {
      get
      {
        zaltezaChoosedCategories ret = new zaltezaChoosedCategories();
        ret.FilteringFields.AddRange(new zaltezaChoosedCategoryGroupingField[] {
        new zaltezaChoosedCategoryGroupingField("Category"),
        new zaltezaChoosedCategoryGroupingField("Level")
      });
        ret.GroupingFields.AddRange(new zaltezaChoosedCategoryGroupingField[] {
        new zaltezaChoosedCategoryGroupingField("Category"),
        new zaltezaChoosedCategoryGroupingField("Level")
      });
        return ret;
      }
    }
    /// <summary>
    /// Builds a row filter that matches the clicked cell's row on every grouping field and its
    /// column name on "Name". Example: grouping fields Category and Level give " AND
    /// &lt;Category&gt; AND &lt;Level&gt; AND &lt;Name&gt;", and the first " AND " is then cut off.
    /// </summary>
    public string GetDataGridCellFilter(DataGridViewCell oCell)
    {
      int ttc = Conversions.ToInteger(oCell.Value);
      var dataGridView = oCell.DataGridView;

      string ret = "";
      foreach (zaltezaChoosedCategoryGroupingField step in GroupingFields)
      {
        // For Id the value is written without quotes. A DBNull value becomes an "is null" test.
        if (step.FieldName == "Id")
        {
          string currentstep = " AND ";
          object equivalentId = dataGridView.Rows[oCell.RowIndex].Cells[step.FieldName].Value;
          if (equivalentId is System.DBNull)
            currentstep += "[" + step.FieldName + "] is null";
          else if (equivalentId is string)
          {
            string equivalentStringId = Conversions.ToString(equivalentId);
            currentstep += "[" + step.FieldName + "]=" + equivalentStringId;
          }

          ret += currentstep;
        }
        else
        {
          ret = ret + " AND " + MyDataSet.GetString4RowFilter(step.FieldName, dataGridView.Rows[oCell.RowIndex].Cells[step.FieldName].Value);
        }
      }

      ret = ret + " AND " + MyDataSet.GetString4RowFilter("Name", dataGridView.Columns[oCell.ColumnIndex].Name);
      // molto brutale: rimuove il primo ' AND ' all'inizio della frase
      ret = ret.Substring(5);
      return ret;
    }
    /// <summary>
    /// Creates the list if it is null, then appends without checking for duplicates.
    /// AddCategoryUnic checks for duplicates.
    /// </summary>
    public void AddCategory(int Id, string Name)
    {
      if ((this.Categories == null))
        this.Categories = new List<zaltezaChoosedCategory>();
      this.Categories.Add(new zaltezaChoosedCategory(Id, Name));
    }
    /// <summary>
    /// Removes only entries whose Id and Name both match; an Id with a different Name is kept.
    /// </summary>
    public void RemoveCategory(int Id, string Name)
    {
      if ((this.Categories is not null))
        this.Categories.RemoveAll(x => x.Name == Name && x.Id == Id);
    }
    /// <summary>
    /// Sorting the view by Name lets FindRows match each name exactly against that column. Every
    /// matching row is added, even one that is already chosen.
    /// </summary>
    public void AddCategories(Document doc, IEnumerable<string> categoryNames)
    {
      var table = MyCategories.GetModelCategoryTable(doc, false, false);
      foreach (string categoryName in categoryNames)
      {
        table.DefaultView.Sort = "Name";
        var rows = table.DefaultView.FindRows(categoryName);
        for (int i = 0; i < rows.Length; i++)
        {
          DataRowView row = rows[i];
          AddCategory(Conversions.ToInteger(row["Id"]), Conversions.ToString(row["Name"]));
        }
      }
    }
    /// <summary>
    /// Treats a category as a duplicate by Id alone, so the same Id with a new Name is not added.
    /// </summary>
    public void AddCategoryUnic(int Id, string Name)
    {
      var itemToCheck = new zaltezaChoosedCategory(Id, Name);
      if (!ContainsCategory(itemToCheck))
        Categories.Add(itemToCheck);
    }
    /// <summary>
    /// Creating the list when it is null lets AddCategoryUnic add to it right after this returns
    /// false.
    /// </summary>
    private bool ContainsCategory(zaltezaChoosedCategory item)
    {
      if ((this.Categories == null))
      {
        this.Categories = new List<zaltezaChoosedCategory>();
        return false;
      }
      foreach (zaltezaChoosedCategory x in this.Categories)
      {
        if (x.Id == item.Id)
          return true;
      }
      return false;
    }
    public void AddGroupingField(string Name)
    {
      if ((GroupingFields == null))
        GroupingFields = new List<zaltezaChoosedCategoryGroupingField>();
      GroupingFields.Add(new zaltezaChoosedCategoryGroupingField(Name));
    }

    public void Serialize()
    {
      string fileName = "_ChoosedCategories.xml";
      Serialize(fileName);
    }

    public void Serialize(string fileName)
    {
      AppDomainUtils.ApplicationData.SerializeXml(this, fileName);
    }
    /// <summary>
    /// Joins field names with commas in list order, e.g. "Category,Level". With no fields it
    /// returns an empty string, and the Substring drops the leading comma.
    /// </summary>
    public string GetGroupingFieldsSortString()
    {
      string sortFields = "";
      foreach (zaltezaChoosedCategoryGroupingField gfield in GroupingFields)
        sortFields = sortFields + "," + gfield.FieldName;
      if (sortFields != "")
        sortFields = sortFields.Substring(1);
      return sortFields;
    }
    public string[] GetGroupingFieldsFieldNames()
    {
      List<string> fields = new List<string>();
      foreach (zaltezaChoosedCategoryGroupingField gField in GroupingFields)
        fields.Add(gField.FieldName);
      return fields.ToArray();
    }
    /// <summary>
    /// Copies the grid's header texts into the captions of fields that have a matching column.
    /// SetMultilanguage does the reverse.
    /// </summary>
    public void SetCaptions4GroupingFieldsField(DataGridView oDataGridView)
    {
      foreach (zaltezaChoosedCategoryGroupingField gfield in GroupingFields)
      {
        if (oDataGridView.Columns.Contains(gfield.FieldName))
          gfield.Caption = oDataGridView.Columns[gfield.FieldName].HeaderText;
      }
    }

    /// <summary>
    /// The lists are new, but the category, field and filter objects are shared with the original.
    /// Changing a field's Caption in the clone also changes it in the original.
    /// </summary>
    public zaltezaChoosedCategories Clone()
    {
      var ret = new zaltezaChoosedCategories()
      {
        Categories = new List<zaltezaChoosedCategory>(this.Categories),
        GroupingFields = new List<zaltezaChoosedCategoryGroupingField>(this.GroupingFields),
        FilteringFields = new List<zaltezaChoosedCategoryGroupingField>(this.FilteringFields),
        dataFilters = new List<ElementFilterInfo>(this.dataFilters)
      };
      return ret;
    }
    public object CloneObject()
    {
      return this.Clone();
    }

    object ICloneable.Clone()
    {
      return this.CloneObject();
    }

    public void Translate()
    {
      foreach (zaltezaChoosedCategoryGroupingField field in GroupingFields)
        field.Caption = Translate(ref field.FieldName);
    }
    /// <summary>
    /// Looks up the key "globalCaption" plus the field name, e.g. "globalCaptionLevel". A non-empty
    /// result not starting with "$" is used; otherwise, or when the lookup result cannot be read,
    /// the field name itself is returned. fieldName is not changed.
    /// </summary>
    public static string Translate(ref string fieldName)
    {
      string captionLocalizationKey = Ac.Mui.Localization.GetString("globalCaption" + fieldName);
      try
      {
        if ((captionLocalizationKey.Length > 0) && (captionLocalizationKey.Substring(0, 1) != "$"))
          return captionLocalizationKey;
      }
      catch (Exception)
      {
      }
      return fieldName;
    }
    /// <summary>
    /// Only non-empty captions of fields with a matching column replace header texts; errors for
    /// single columns are ignored.
    /// </summary>
    public void SetMultilanguage(DataGridView dataGridView)
    {
      foreach (zaltezaChoosedCategoryGroupingField field in GroupingFields)
      {
        try
        {
          if (dataGridView.Columns.Contains(field.FieldName))
            if (!string.IsNullOrEmpty(field.Caption))
              dataGridView.Columns[field.FieldName].HeaderText = field.Caption;
        }
        catch (Exception)
        {
        }
      }
    }
  }
  /// <summary>
  /// Pairs a category Id with its display name. The parameterless constructor leaves Name null,
  /// while the Id-only one sets it to an empty string.
  /// </summary>
  public class zaltezaChoosedCategory
  {
    public int Id;
    public string Name;
    public zaltezaChoosedCategory() { }
    public zaltezaChoosedCategory(int Id) : this(Id, string.Empty)
    {
    }
    public zaltezaChoosedCategory(int Id, string Name)
    {
      this.Id = Id;
      this.Name = Name;
    }
  }
  public class zaltezaChoosedCategoryGroupingField
  {
    public string FieldName;
    public string Caption;
    public zaltezaChoosedCategoryGroupingField()
    {
    }
    /// <summary>
    /// The caption is computed once here, from the localization lookup at construction time.
    /// </summary>
    public zaltezaChoosedCategoryGroupingField(string FieldName)
    {
      this.FieldName = FieldName;
      this.Caption = zaltezaChoosedCategories.Translate(ref FieldName);
    }
  }
}
