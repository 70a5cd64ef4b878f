using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// Joins the sort-mark dialog to the configurations kept for its category: offers them in the
    /// dialog and, when the dialog is left with OK or Yes, keeps the chosen one as it was edited.
    /// </summary>
    public class SMMultiConfigPresenter
    {
        private readonly FormSortMark _form;
        private readonly SMConfigRepository _repository;

        public SMMultiConfigPresenter(FormSortMark form, SMConfigRepository repository)
        {
            _form = form;
            _repository = repository;
            form.ShowConfigurations(repository.Configurations);
            form.FormClosed += Form_FormClosed;
        }

        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_form.DialogResult == DialogResult.OK || _form.DialogResult == DialogResult.Yes)
            {
                if (string.IsNullOrEmpty(_form.SelectedConfiguration.Item.ConfigurationsDirectory))
                {
                    _form.SelectedConfiguration.Item.ConfigurationsDirectory = _repository.GetPath();
                }
                _form.SelectedConfiguration.Item.Persist();
            }
        }
    }
}
