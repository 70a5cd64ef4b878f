/*
 * Two groups of rows shown side by side; the edits of either column reach the listeners of this row
 * with the edited row as sender.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.RP
{
    public class RuleParametersTwoColumnsGroup : RuleParameterExtended
    {
        public RuleParametersTwoColumnsGroup(string captionOne, string captionTwo)
        {
            ColumnOne = new RuleParameterGroup("ColumnOne", captionOne);
            ColumnTwo = new RuleParameterGroup("ColumnTwo", captionTwo);
            ColumnOne.PropertyChanged += RaisePropertyChanged;
            ColumnTwo.PropertyChanged += RaisePropertyChanged;
        }

        public RuleParameterGroup ColumnOne { get; }

        public RuleParameterGroup ColumnTwo { get; }
    }
}
