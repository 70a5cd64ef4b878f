/*
 * Opens the table formatting form as a dialog over a grid's data. Two entry points pass a task
 * executor looked up by a fixed name; DrawTableModal passes none.
 */
using AppDomainBasedStatic = LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.DrawDataTable;
using Autodesk.Revit.UI;
using System;
using System.Windows.Forms;
namespace LanmeNo.Revit.Extentions.BidInterface
{
    public class BidInterface
    {

        public static void DrawTable(DataGridView dgData, UIApplication uiApp , bool initTransaction4Modless)
        {
            TableDataFormatForm frm = new TableDataFormatForm(dgData, uiApp, AppDomainBasedStatic.TaskExecutor.GetModellesTaskExecutor("LanmeNo.Revit.Extentions.Modeless_Task_Executor"));
            // Forwards the caller's flag to the form before it is shown.
            frm.initTransaction4Modless = initTransaction4Modless;
            frm.ShowDialog();
        }
        public static void DrawTable(DataGridView dgData, UIApplication uiApp, string caption)
        {
            // Same executor lookup as the first overload, plus a caption; the transaction flag is
            // left at its default.
            TableDataFormatForm frm = new TableDataFormatForm(dgData, uiApp, caption, AppDomainBasedStatic.TaskExecutor.GetModellesTaskExecutor("LanmeNo.Revit.Extentions.Modeless_Task_Executor"));
            frm.ShowDialog();
        }
        public static void DrawTableModal(DataGridView dgData, UIApplication uiApp, string caption)
        {
            // The cast gives null a type so the constructor taking Action<Action> is chosen; the
            // form gets no executor.
            TableDataFormatForm frm = new TableDataFormatForm(dgData, uiApp, caption, (Action<Action>)null);
            frm.ShowDialog();
        }
    }

}
