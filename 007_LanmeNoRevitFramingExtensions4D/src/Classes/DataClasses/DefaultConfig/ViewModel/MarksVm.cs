/*
 * A plain settings view model whose auto-properties simply hold what callers assign, with the rule
 * parameters kept in an observable list so bound views follow changes to it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public class MarksVm : IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string TAG { get; set; }
        public string GroupName { get; set; }
        public string DisplayName { get; set; }
        public bool IsVisible { get; set; }

        /// <summary>
        /// Starts as StudType.INVALID until a caller assigns a stud type.
        /// </summary>
        public StudType StudsType { get; set; } = StudType.INVALID;

        #region Rule Parameres

        /// <summary>
        /// Starts as an empty collection rather than null, so callers can add parameters at once;
        /// adding or removing items raises CollectionChanged for bound lists.
        /// </summary>
        public ObservableCollection<RuleParameter> RuleParameters { get; set; } = new ObservableCollection<RuleParameter>();


        #endregion
    }
}
