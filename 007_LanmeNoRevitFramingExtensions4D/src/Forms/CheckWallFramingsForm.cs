/*
 * Opens one modeless grid of walls and colours each row by its framing state.
 * ShowModifyAssembliesModeless first loads a framing-configuration snapshot into the static
 * AllModelLinkInfo through GetAllLinkInfo. It then configures the static Runner with callbacks and
 * adjusts the form it builds. For each element, CollectAditionalInfo stores an
 * AditionalInfoWorWallFrame that DataGridView_CellFormatting later reads to choose a colour.
 * RefreshWallframingsForm reloads the snapshot and re-runs the form's adjust-view handler.
 * ColumnSizePeristance stores two column-size strings as XML.
 */
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.SideBar;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
  /// <summary>
  /// The runner and the snapshot are static, so the static refresh method can reach them, and only
  /// the last form opened is tracked.
  /// </summary>
  public class CheckWallFramingsForm
  {
    /// <summary>
    /// Assigned only in ShowModifyAssembliesModeless, and only when no form with ModelessFormName
    /// is already open.
    /// </summary>
    private static Runner runner;
    private SideBarBase sideBar;
    /// <summary>
    /// Source of the snapshot read into AllModelLinkInfo on open and on refresh; the initial lambda
    /// returns null for every document.
    /// </summary>
    public static WeakFunc<Document, FrameHostTypesMegaConfig> 
      GetAllLinkInfo = new WeakFunc<Document, FrameHostTypesMegaConfig>(x=>null, false);

    /// <summary>
    /// Read by IsWallLinked for every wall; it is reloaded before each open and each refresh so row
    /// colours follow the current configurations.
    /// </summary>
    private static FrameHostTypesMegaConfig AllModelLinkInfo;
    /// <summary>
    /// Used by FilterOutElements; while it is null the AllowElement call throws inside the try and
    /// every element gets false.
    /// </summary>
    public ISelectionFilter wallFilter = null;

    #region Visible
    /// <summary>
    /// Given to the form as its Name so FormUtilities can find it; the open check and the refresh
    /// both depend on this string.
    /// </summary>
    public static string ModelessFormName = "Modify2WallPlusCheckFramings";
    public static string FormTitle = Ac.Mui.Localization.GetString("cCheckWallFramings");
    #endregion
    #region Invisble, get categoty
    public static BuiltInCategory CategoryToShow = BuiltInCategory.OST_Walls;

    /// <summary>
    /// Resolves the wall category in the active document and opens the form; any exception on the
    /// way is shown to the user in a dialog.
    /// </summary>
    public void CheckWallFramings(UIApplication uiApp)
    {
      try
      {
        Category c = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(CategoryToShow);
        ShowModifyAssembliesModeless(c, FormTitle,uiApp);
      }
      catch (Exception ex)
      {
        Autodesk.Revit.UI.TaskDialog.Show(FormTitle, ex.Message);
      }
    }

    /// <summary>
    /// Safe to call whether or not the form is open. The snapshot is reloaded before the
    /// adjust-view click, because CollectAditionalInfo reads it while rows are rebuilt; that button
    /// is relabelled as refresh when the form is set up.
    /// </summary>
    public static void RefreshWallframingsForm(Document doc)
    {
      try
      {
        if (FormUtilities.IsFormOpen(ModelessFormName))
        {
          AllModelLinkInfo = GetAllLinkInfo.Execute(doc);
          runner.modifyFormBimTreeModless.buttonAdjustView_Click(null, null);
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// The snapshot and the task executor are set even when the form is already open; in that case
    /// the open form is activated and Cancelled is returned. Callbacks go on the runner before
    /// ModifyElementsModless so they are in place when rows are built.
    /// </summary>
    public Result ShowModifyAssembliesModeless(Category cat,string formTitle,UIApplication uiApp)
    {
      AllModelLinkInfo = GetAllLinkInfo.Execute(uiApp.ActiveUIDocument.Document);
      TaskExecutor.SetModellesTaskExecutor(Runner.EnqueueTask, "LanmeNo.Revit.Extentions.Modeless_Task_Executor");
      Form openFrom = FormUtilities.GetFormOpen(ModelessFormName);
      if (FormUtilities.IsFormOpen(ModelessFormName))
      {
        FormUtilities.ActivateForm(openFrom);
        return Result.Cancelled;
      }
      runner = new Runner(uiApp, formTitle);
      ElementInfoControlerModify2 elementInfoControlerModify4 = new ElementInfoControlerModify2();
      runner.enableMultipleCategories = false;
      runner.IncludeSharedParametersCreationMenuItem = false;
      runner.CollectAdditionalInfoForElement = new Action<ElementInfoCS>(CollectAditionalInfo);
      runner.FilterElementFunction = FilterOutElements;
      runner.CellFormatting += DataGridView_CellFormatting;
      runner.FormDefaultParameters = DefaultInitialParameters();
      // Only the single wall category id is passed, matching enableMultipleCategories being false.
      Result result = runner.ModifyElementsModless(elementInfoControlerModify4, "", new HashSet<long>() { cat.Id.IntOrLong() }, false);
      // The form may be absent after ModifyElementsModless, so all adjustments are guarded.
      if (runner.modifyFormBimTreeModless != null)
      {
        // Binds the controller to the browser before cmGrid_Opening calls SetChangeValueEnable on
        // it.
        cntrl.InitController(ref runner.modifyFormBimTreeModless.elementBrowser);
        runner.modifyFormBimTreeModless.elementBrowser.bidBrowser.cmGrid.Opening += cmGrid_Opening;
        // Without this name, IsFormOpen and RefreshWallframingsForm would not find the form.
        runner.modifyFormBimTreeModless.Name = ModelessFormName;
        runner.modifyFormBimTreeModless.elementBrowser.bidBrowser.buttonDrawTable.Visible = false;
        runner.modifyFormBimTreeModless.elementBrowser.bidBrowser.buttonExport2Excel.Visible = false;
        runner.modifyFormBimTreeModless.buttonAdjustView.Text = Ac.Mui.Localization.GetString("buttonRefreshData");
        runner.modifyFormBimTreeModless.buttonCancel.Text = TranslationUtilities.GetMessageText("buttonClose");
        runner.modifyFormBimTreeModless.elementBrowser.FormMultiConfigurationController._checkBoxUpdateParametersByFormulas.Visible = false;
        runner.modifyFormBimTreeModless.elementBrowser.FormMultiConfigurationController._tableLayoutPanelConfigurationControls.Visible = false;
        runner.modifyFormBimTreeModless.elementBrowser.bidBrowser.GridContextMenu.Items["menuItemDeleteRows"].Visible = false;
        // The fixed 1000 by 521 size applies only when MODIFY2_TEST.height is 0.
        if (MODIFY2_TEST.height == 0)
        {
          runner.modifyFormBimTreeModless.Height = 521;
          runner.modifyFormBimTreeModless.Width = 1000;
        }
        AddSideBar(runner.modifyFormBimTreeModless.elementBrowser);
        // Widths are set on Load, once the grid exists, giving every column 140.
        runner.modifyFormBimTreeModless.Load += delegate
        {
          DgvUtils.SetColumnWidths(runner.modifyFormBimTreeModless.elementBrowser.bidBrowser.dataGridView, 140);
        };
      }
      return result;
    }

    /// <summary>
    /// Runs before the grid's context menu shows and enables change-value commands for the selected
    /// columns and elements.
    /// </summary>
    public void cmGrid_Opening(object sender, CancelEventArgs e)
    {
      try
      {
        cntrl.SetChangeValueEnable(runner.modifyFormBimTreeModless.elementBrowser.GetSelectedColumns(), runner.modifyFormBimTreeModless.elementBrowser.GetSelectedElements());
      }
      catch
      {
      }
    }

    /// <summary>
    /// If creating the side bar throws, AddLegend is skipped and no legend appears.
    /// </summary>
    private void AddSideBar(ElementBrowserModify2 elementBrowserModify2)
    {
      try
      {
        sideBar = SideBarUtilities.AddSideBarToElementBrowser(elementBrowserModify2);
        AddLegend();
      }
      catch
      {
      }
    }

    /// <summary>
    /// Adds one legend entry per colour used by DataGridView_CellFormatting; only the two no-link
    /// and no-mark entries carry tooltips.
    /// </summary>
    private void AddLegend()
    {
      try
      {
        if (sideBar != null)
        {
          sideBar.flowLayoutPanelColorValues.Controls.Add(new ColorValue(LegendColors.Framed, LabelFramedElements, ""));
          sideBar.flowLayoutPanelColorValues.Controls.Add(new ColorValue(LegendColors.NotFramed, LabelNotFramedElements, ""));
          sideBar.flowLayoutPanelColorValues.Controls.Add(new ColorValue(LegendColors.NoLink, LabelNoLink, LabelNoLinkTooltip));
          sideBar.flowLayoutPanelColorValues.Controls.Add(new ColorValue(LegendColors.NoMarkValue, LabelNoMark, LabelNoTooltip));
        }
      }
      catch
      {
      }
    }

    #endregion

    #region Visable

    public string LabelFramedElements = Ac.Mui.Localization.GetString("labelFramedWalls");
    public string LabelNotFramedElements = Ac.Mui.Localization.GetString("labelNotFramedWalls");
    public string LabelNoLink = Ac.Mui.Localization.GetString("labelNoLinkWall");
    public string LabelNoLinkTooltip = Ac.Mui.Localization.GetString("toolTipNoLink");
    public string LabelNoMark = Ac.Mui.Localization.GetString("labelNoMarkValue");
    public string LabelNoTooltip = Ac.Mui.Localization.GetString("toolTipNoMark");
    private Modify2CommonCommandsCntroller cntrl = new Modify2CommonCommandsCntroller();

    /// <summary>
    /// isCoreFramed can be true only when the frame info's UID equals this wall's own UniqueId.
    /// Frame info that points at another element leaves it false. For example, a matching UID with
    /// one frame layer inside the core gives (true, isLinked).
    /// </summary>
    public void CollectAditionalInfo(ElementInfoCS e)
    {
      try
      {
        if (e!=null&&e.Element!=null)
        {
          string UID = "";
          var w = e.Element as HostObject;
          bool isLinked = IsWallLinked(w);
          bool isCoreFramed = false;
          if (TotalFrameUtils.HasFrameInfo(new FramingHost(w), out UID))
          {
            if (UID == e.Element.UniqueId)
            {
              isCoreFramed = IsWallCoreFramed(w);
            }
          }
          e.AdditionalData = new AditionalInfoWorWallFrame(isCoreFramed, isLinked);
        }
      }
      catch(Exception ex)
      {
      }
    }

    /// <summary>
    /// True when any frame taken from the element has a layer inside the core boundary; no frames,
    /// or an exception, gives false.
    /// </summary>
    private bool IsWallCoreFramed(HostObject w)
    {
      try
      {
        return TotalFrameUtils.GetTotalFramesFromElement(w).Any(x => x.LayerInfo.IsInCoreBoundary);
      }
      catch (Exception ex)
      {
      }
      return false;
    }

    /// <summary>
    /// Finds the wall's host-object type in the snapshot. The wall counts as linked when a layer
    /// with a framing type other than NONE names a configuration that exists, matched by GUID or
    /// else by name. For example, a layer with a blank GUID and ConfigurationName "X" is linked if
    /// a configuration named "X" exists.
    /// </summary>
    private bool IsWallLinked(Element wall)
    {
      try
      {
        var eName = HostObjectUtilities.GetHostObjectType(wall as HostObject);
        var found = CheckWallFramingsForm.AllModelLinkInfo.FindInConfig(eName);
        if (found != null)
        {
          // The whitespace check stops a blank layer GUID from matching a configuration whose GUID
          // is also blank.
          if (found.LayerInfo.Any(x=> x.FramingLayerType != Frame.Layers.FrameLayerType.None &&
            (CheckWallFramingsForm.AllModelLinkInfo.AllFramingConfigurations.Any(y=>!string.IsNullOrWhiteSpace(y.Guid)&& y.Guid == x.ConfigurationGUID ) || 
            CheckWallFramingsForm.AllModelLinkInfo.AllFramingConfigurations.Any(y => y.Name == x.ConfigurationName))))
          {
            return true;
          }
        }
      }
      catch (Exception ex)
      {
      }
      return false;
    }
    
    public bool FilterOutElements(Element e)
    {
      try
      {
        return wallFilter.AllowElement(e);
      }
      catch (Exception ex)
      {
      }
      return false;
    }

    
    #endregion
    /// <summary>
    /// Data ReadOnly handling
    /// </summary>
    private static void DataGridView_CellFormatting(object sender,
      DataGridViewCellFormattingEventArgs e)
    {
      try
      {
        var dataGridView = (DataGridView)sender;
        try
        {
          // A cell becomes read-only when its column is not in the row's HID parameter set or the
          // element itself is read-only. Columns that are already read-only are left unchanged.
          if (!((HashSet<string>)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value).Contains(dataGridView.Columns[e.ColumnIndex].Name)
            || ((ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHid"].Value).ReadOnly)
          {
            if (!dataGridView.Columns[e.ColumnIndex].ReadOnly)
            {
              e.CellStyle.BackColor = GlobalColorValues.ReadOnlyAndType;
              dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
            }
          }
          // This colour replaces the read-only colour set above, though the cell stays read-only.
          // A missing link takes precedence: IsLinked false with IsCoreFramed true still shows
          // NoLink.
          if (((ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHID"].Value).AdditionalData != null)
          {
            var data = ((ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHID"].Value).AdditionalData as AditionalInfoWorWallFrame;
            if (data != null)
            {
              if (!data.IsLinked)
              {
                e.CellStyle.BackColor = LegendColors.NoLink;
              }
              else if (data.IsCoreFramed)
              {
                e.CellStyle.BackColor = LegendColors.Framed;
              }
              else
              {
                e.CellStyle.BackColor = LegendColors.NotFramed;
              }
            }
          }

          // The mark column is matched by the localized label of ALL_MODEL_MARK. Because this
          // check runs last, a blank or whitespace mark overrides the framing colour in that cell
          // only.
          if (dataGridView.Columns[e.ColumnIndex].Name == LabelUtils.GetLabelFor(BuiltInParameter.ALL_MODEL_MARK))
          {
            var elmMark = (ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHID"].Value;
            if (String.IsNullOrWhiteSpace(elmMark.Mark))
            {
              e.CellStyle.BackColor = LegendColors.NoMarkValue;
            }
          }
        }
        catch (Exception ex)
        {
        }
      }
      catch(Exception ex)
      {
      }
    }


    /// <summary>
    /// The type and mark columns are shown at first; the mark column is what the no-mark colouring
    /// checks.
    /// </summary>
    private List<ParameterInfo> DefaultInitialParameters()
    {
      return new List<ParameterInfo>() { ParameterInfo.GetTypeParameterInfo(), ParameterInfo.GetMarkParameterInfo() };
    }
  }

  /// <summary>
  /// XML-persisted column sizes with the defaults "75" and "300*".
  /// </summary>
  public class ColumnSizePeristance
  {
    public ColumnSizePeristance()
    {
    }

    private string _CreateViewColumnSize = "75";

    public string CreateViewColumnSize
    {
      get { return _CreateViewColumnSize; }
      set { _CreateViewColumnSize = value; }
    }

    private string _ViewNameColumnSize = "300*";

    public string ViewNameColumnSize
    {
      get { return _ViewNameColumnSize; }
      set { _ViewNameColumnSize = value; }
    }

    /// <summary>
    /// Returns null when reading fails or the XML does not deserialize to this type.
    /// </summary>
    public static ColumnSizePeristance Get(string fileName)
    {
      try
      {
        return AppDomainUtils.ApplicationData.DeserializeXml(typeof(ColumnSizePeristance), fileName) as ColumnSizePeristance;
      }
      catch 
      {
      }
      return null;
    }

    /// <summary>
    /// Writes this instance to the named file; any error is ignored.
    /// </summary>
    public void Pesisit(string fileName)
    {
      try
      {
        AppDomainUtils.ApplicationData.SerializeXml(this, fileName);
      }
      catch
      {
      }
    }
  }
}
