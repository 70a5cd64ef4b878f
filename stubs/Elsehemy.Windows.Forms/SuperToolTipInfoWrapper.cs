// Stands in for Elsehemy's SuperToolTipInfoWrapper: whether a control uses the super tooltip, and with what content.
namespace Elsehemy
{
    public class SuperToolTipInfoWrapper
    {
        public SuperToolTipInfo SuperToolTipInfo { get; set; }

        public bool UseSuperToolTip { get; set; }
    }
}
