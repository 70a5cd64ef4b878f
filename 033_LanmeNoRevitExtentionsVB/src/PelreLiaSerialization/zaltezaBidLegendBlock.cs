/*
 * Keeps a bid-legend state in three sub-blocks (grouping, family, quantity) of element-id lists
 * and stores it as XML in a text parameter of a Legend view. init reads that parameter from the
 * active Legend view, or creates the shared parameter when it is absent. SaveData writes the state
 * back to the parameter. CheckDuplicateView compares the family ids against the elements of a
 * view. DeleteArrayedElements deletes arrayed elements of a sub-block that are not also selected,
 * then empties the arrayed list.
 */
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System;
using System.Data;
using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities;

using LanmeNo;

namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization
{
  public class zaltezaBidLegendBlock
  {
    public zaltezaBidLegendSubBlock Grouping;
    public zaltezaBidLegendSubBlock Family;
    public zaltezaBidLegendSubBlock Quantity;
    /// <summary>
    /// Leaves all three sub-blocks null, so callers must check them before use.
    /// </summary>
    public zaltezaBidLegendBlock()
    {
    }

    /// <summary>
    /// With init true, each sub-block gets empty Selected and Arrayed lists; with false, the
    /// sub-blocks stay null.
    /// </summary>
    public zaltezaBidLegendBlock(bool init)
    {
      if ((init))
      {
        this.Grouping = new zaltezaBidLegendSubBlock(init);
        this.Family = new zaltezaBidLegendSubBlock(init);
        this.Quantity = new zaltezaBidLegendSubBlock(init);
      }
    }

    /// <summary>
    /// Returns true only when Family has at least one selected id and none of those ids matches a
    /// UniqueId in the view's element table. A null or empty Family gives false. Example: Selected
    /// {A, B} against a view holding C and D leaves no row flagged, so the result is true.
    /// </summary>
    public bool CheckDuplicateView(View objView)
    {

      bool CheckDuplicateViewRet = default;
      if (((Family != null)) && ((Family.Selected != null)) && ((Family.Selected.Count > 0)))
      {
        System.Data.DataTable dataTable = MyBid.GetViewEelments(objView);
        // The added column starts as null on every row, so only rows flagged in the loop pass the
        // later "Selected = true" filter.
        dataTable.Columns.Add("Selected", typeof(bool));
        DataView dataView = dataTable.DefaultView;
        foreach (var selected in Family.Selected)
        {
          dataView.RowFilter = "UniqueId='" + selected.UID + "'";
          // A row is flagged only when exactly one row has that UniqueId.
          if ((dataView.Count == 1))
            dataView[0]["Selected"] = true;
        }
        dataView.RowFilter = "Selected = true";
        if ((dataView.Count == 0))
        {
          CheckDuplicateViewRet = true;
          return CheckDuplicateViewRet;
        }
      }

      return CheckDuplicateViewRet;
    }
    /// <summary>
    /// Works in two passes so the Arrayed list is not changed while it is being read. Example:
    /// Arrayed {A, B, C} with Selected {B} unhides B if it is hidden in the active view, deletes A
    /// and C, and leaves Arrayed empty.
    /// </summary>
    public void DeleteArrayedElements(Autodesk.Revit.UI.UIApplication uiApp, zaltezaBidLegendSubBlock oSubBlock)
    {
      if ((oSubBlock.Arrayed != null))
      {
        //only removes arrayed Ids, that are not in selected (keeps selected ids)
        var toRemove             = new System.Collections.Generic.List<string>();
        foreach (var zaltezaFamily   in oSubBlock.Arrayed)
        {
          bool willRemove        = true;
          foreach (var slc       in oSubBlock.Selected       ) 
          {
            if (slc.UID == zaltezaFamily.UID)
            {
              willRemove         = false;
              // Failures while looking up or unhiding a kept element are ignored, so one bad id
              // does not stop the rest.
              try 
              {
                var el           = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, slc.UID);
                if (el.IsHidden(uiApp.ActiveUIDocument.Document.ActiveView) ) {
                  ViewUtils.UnHideElement(uiApp.ActiveUIDocument.Document.ActiveView, el);
                }
              }
              catch (Exception)
              {
              }
              break;
            }
          }

          if (willRemove) 
          {
            toRemove.Add(zaltezaFamily.UID);
          }
        }
        foreach (var id in toRemove)
        {
          var elem                 = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, id);
          // Ids that no longer resolve to an element are skipped, and any deletion error is
          // swallowed.
          if (elem is not null) 
          {
            try
            {
              // elements that was not set properly (deep inside revit database) can occur after drag united, retuned from Undo
              if (elem.Category is not null)
              {
                DocumentUtils.DeleteElement(uiApp.ActiveUIDocument.Document, elem);
              }
            } 
            catch (Exception)
            {
            }
          }
        }
      }
      // Runs even when nothing was deleted, so after the call the arrayed list is always empty if
      // it exists.
      oSubBlock.Arrayed?.Clear();
    }
    /// <summary>
    /// Always returns a block. It is a fresh empty block unless the active view is a Legend with a
    /// non-blank string value in the parameter that deserializes without error.
    /// </summary>
    public static zaltezaBidLegendBlock init(Autodesk.Revit.UI.UIApplication uiApp)
    {
      var ret = new zaltezaBidLegendBlock(true);
      if (uiApp.ActiveUIDocument.Document.ActiveView.ViewType == Autodesk.Revit.DB.ViewType.Legend)
      {
        var param = ParameterUtilsAc.GetParameter(uiApp.ActiveUIDocument.Document.ActiveView, AnalyzeQuantities.BidLegendBlock);
        // When the parameter is missing, a shared text parameter bound to the Views category is
        // created. The returned block stays empty in that case.
        if (param is null)
        {
          //fare qui il parametro di progetto
          var NameCategorySets = new Dictionary<string, LanmeNo.Revit.Extentions.Utilities.SharedParameters.Definition>();
          var cat = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_Views);
          var cs  =  uiApp.Application.Create.NewCategorySet();
                     cs.Insert(cat);
          NameCategorySets.Add(AnalyzeQuantities.BidLegendBlock, new LanmeNo.Revit.Extentions.Utilities.SharedParameters.Definition(AnalyzeQuantities.BidLegendBlock, SpecTypeId.String.Text, cs, false));
          // Revit only lets a SubTransaction start inside an open Transaction, so the caller must
          // have one running. If it does not start, no parameter is created.
          using var t            = new Autodesk.Revit.DB.SubTransaction(uiApp.ActiveUIDocument.Document);
          if (t.Start() == TransactionStatus.Started)
          {
            LanmeNo.Revit.Extentions.Utilities.SharedParameters.CreateSharedParametersNew(uiApp.ActiveUIDocument.Document, "T4R_SharedParameters.txt", "AnalyzeQuanties", NameCategorySets, false, true, false, false, false, false);
            t.Commit();
          }
        }
        else if (param.StorageType == StorageType.String)
        {
          string s = param.AsString();
          // Null or whitespace-only values keep the fresh block.
          if (! (s is null))
            if (!(s.Trim() == ""))
            {
              try
              {
                // A value that fails to deserialize is ignored and the fresh block is returned.
                ret = (LanmeNo.Revit.Extentions.VB.PelreLiaSerialization.zaltezaBidLegendBlock)(LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(s, ret.GetType(), true));
              }
              catch
              {
              }
            }
        }
      }
      return ret;
    }
    /// <summary>
    /// Writes the XML form of this block only when the view has the parameter with string storage;
    /// otherwise it does nothing. Setting a parameter in Revit needs an open transaction.
    /// </summary>
    public void SaveData(View oView)
    {
      Autodesk.Revit.DB.Parameter param = ParameterUtilsAc.GetParameter(oView, AnalyzeQuantities.BidLegendBlock);
      if (param is object && param.StorageType == StorageType.String)
      {
        string serializedData = LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(this);
        param.Set(serializedData);
      }
    }
  }
}
