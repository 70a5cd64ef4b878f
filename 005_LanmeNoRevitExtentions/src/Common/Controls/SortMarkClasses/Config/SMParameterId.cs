namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>Names a parameter a sort-mark configuration sorts or marks by; two ids with the same name are equal.</summary>
    public class SMParameterId
    {
        public string InternalName;

        public SMParameterId() { }

        public SMParameterId(string internalName)
        {
            InternalName = internalName;
        }

        public override bool Equals(object obj) => obj is SMParameterId other && other.InternalName == InternalName;

        public override int GetHashCode() => InternalName?.GetHashCode() ?? 0;
    }
}
