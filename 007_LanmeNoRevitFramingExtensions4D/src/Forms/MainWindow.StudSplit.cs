/*
 * The configuration window's stud-split entry point, a piece of its own: it names the stud split
 * (StudSplitSettings, SplitStudSettingsVm and DefaultFrameInfoWPF's stud-split constructor).
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Forms;

public partial class MainWindow
{
    /// <summary>
    /// Stud-split entry point. It takes no beam cache and loads no mark config. splitStudSettingsVm
    /// is whatever the DefaultFrameInfoWPF constructor returns through its own out parameter.
    /// </summary>
    public void Init(
        StudSplitSettings splitSettings,
        TotalFrame frame,
        Document doc,
        int mode,
        FormShowReason formShowReason,
        string tabCaption,
        out SplitStudSettingsVm splitStudSettingsVm)
    {
        this.ProjectDocument = doc;
        this.WPF = new DefaultFrameInfoWPF(splitSettings, frame, doc, mode, this,
            this._ft, formShowReason, tabCaption, out splitStudSettingsVm);
        this.DataContext = this.WPF.TreeTabs;
        this.HideTreeViewAndSetFirstSelected();
    }
}
