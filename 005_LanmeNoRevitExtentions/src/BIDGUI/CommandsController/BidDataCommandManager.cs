using System.Collections.Generic;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.BIDGUI.CommandsController
{
    /// <summary>The grid menu's commands by their menu name.</summary>
    public class BidDataCommandManager
    {
        public Dictionary<string, ToolStripItem> Commands = new Dictionary<string, ToolStripItem>();
    }
}
