// Stands in for Elsehemy's SuperToolTipInfo: the content of one super tooltip.
using System.Drawing;

namespace Elsehemy
{
    public class SuperToolTipInfo
    {
        public string BodyText { get; set; }

        public Font BodyFont { get; set; }

        public Image FooterImage { get; set; }

        public bool ShowFooter { get; set; }
    }
}
