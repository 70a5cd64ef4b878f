/*
 * The help key of the control the pointer rests on, such as "Walls_HeightBox".
 */
namespace LanmeNo.HelpWindow.Events
{
    public class UpdateToolTipHelpWindowPayload
    {
        public string HelpKey { get; set; }
    }
}
