// Stands in for Elsehemy's SuperToolTip component: a WinForms ToolTip that gives the cells of one grid their tooltips.
// It shows the body text as the cell's plain tooltip; the rich layout (fonts, footer picture) is not drawn.
using System.ComponentModel;
using System.Windows.Forms;

namespace Elsehemy
{
    public class SuperToolTip : ToolTip
    {
        private DataGridView _dataGridView;

        public SuperToolTip(IContainer container)
            : base(container)
        {
        }

        public void SetDG(DataGridView dataGridView)
        {
            _dataGridView = dataGridView;
            _dataGridView.ShowCellToolTips = true;
        }

        public void SetSuperStuff(DataGridViewCell cell, SuperToolTipInfoWrapper wrapper)
        {
            cell.ToolTipText = wrapper.UseSuperToolTip && wrapper.SuperToolTipInfo != null ? wrapper.SuperToolTipInfo.BodyText : string.Empty;
        }
    }
}
