namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    /// <summary>An item of a list box: what it stands for (Key) and the text shown; items with equal keys are equal.</summary>
    public class MyListBoxItem
    {
        public object Key { get; }
        public string Text { get; }

        public MyListBoxItem(object key, string text)
        {
            Key = key;
            Text = text;
        }

        public override string ToString() => Text;

        public override bool Equals(object obj) => obj is MyListBoxItem other && Equals(other.Key, Key);

        public override int GetHashCode() => Key?.GetHashCode() ?? 0;
    }
}
