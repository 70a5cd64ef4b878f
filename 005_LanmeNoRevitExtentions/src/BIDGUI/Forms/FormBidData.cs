/*
 * The bid data window: a dialog holding one UcBidData, whose OK and Cancel close it with their
 * result. Other windows (the insert dialog) read its grid through bidData.
 */
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.BIDGUI.UserControls;

namespace LanmeNo.Revit.Extentions.BIDGUI.Forms
{
    public class FormBidData : Form
    {
        public UcBidData bidData;

        public FormBidData()
        {
            bidData = new UcBidData { Dock = DockStyle.Fill, Name = "bidData" };
            bidData.OKClick += (s, e) => { DialogResult = DialogResult.OK; Close(); };
            bidData.CancelClick += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            Controls.Add(bidData);
            Width = 900;
            Height = 600;
        }
    }
}
