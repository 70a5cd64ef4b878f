/*
 * A titled group of rows shown as one block of a configuration page. Its rows' edits reach the
 * listeners of the group (and so of the collection holding it) with the edited row as sender.
 */
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.RP
{
    public class RuleParameterGroup : RuleParameterExtended
    {
        public RuleParameterGroup(string name, string caption)
        {
            Name = name;
            Caption = caption;
            GroupParameters = new ObservableCollectionEx<RuleParameterExtended>();
            GroupParameters.SetPropertyChangedEventHandler(RaisePropertyChanged);
        }

        public ObservableCollectionEx<RuleParameterExtended> GroupParameters { get; }

        public void Add(RuleParameterExtended parameter) => GroupParameters.Add(parameter);
    }
}
