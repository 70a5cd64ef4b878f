using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.SideBar
{
    /// <summary>
    /// The side bar SideBarUtilities puts beside a browser's grid: a column of legend entries
    /// (ColorValue) that the hosting form adds to flowLayoutPanelColorValues.
    /// </summary>
    public class SideBarBase : UserControl
    {
        public FlowLayoutPanel flowLayoutPanelColorValues;

        public SideBarBase()
        {
            flowLayoutPanelColorValues = new FlowLayoutPanel
            {
                Name = "flowLayoutPanelColorValues",
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true,
            };
            Controls.Add(flowLayoutPanelColorValues);
            Name = "SideBarBase";
        }
    }
}
