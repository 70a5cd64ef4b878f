/*
 * Wraps an IParamInfo for the column factory, deriving a display name and holding a notifying
 * ValueChanged flag.
 */
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels
{
    public class ParamInfoViewModel : BindableBase
    {
        private bool _valueChanged;

        public IParamInfo Pi { get; set; }
        public string Name { get; set; }

        public bool ValueChanged
        {
            get { return _valueChanged; }
            set { SetProperty(ref _valueChanged, value); }
        }

        public ParamInfoViewModel(IParamInfo pi)
        {
            Pi = pi;
            // Custom-source names get a trailing asterisk, so Width becomes Width*. A blank custom
            // name becomes empty.
            Name = pi.Source.IsCustom() ?
                    string.IsNullOrWhiteSpace(pi.Name) ? "" : $"{pi.Name}*" : pi.Name;
        }
    }
}
