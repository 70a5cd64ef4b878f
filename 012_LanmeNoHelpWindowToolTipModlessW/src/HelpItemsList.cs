/*
 * The help entries together with the sync time and offline flag, stored as Help.xml for the
 * offline copy.
 */
using System;
using System.Collections.Generic;

namespace LanmeNo.HelpWindow.ToolTipModlessWindow
{
    public class HelpItemsList
    {
        public DateTime? LastSyncDate { get; set; }
        public bool IsOfflineMode { get; set; }
        public List<HelpItem> Items { get; set; }
    }
}
