/*
 * One help entry: its Content HTML is shown when Key matches the lookup key, ignoring case.
 */
namespace LanmeNo.HelpWindow.ToolTipModlessWindow
{
    public class HelpItem
    {
        public string ProductName { get; set; }
        public string Key { get; set; }
        public string AreaName { get; set; }
        public string Content { get; set; }
    }
}
