// Stands in for Revit's Autodesk.Revit.DB.FamilySymbol: a type of a loadable family.
namespace Autodesk.Revit.DB
{
    public class FamilySymbol : ElementType
    {
        public Family Family { get; set; }

        public override string FamilyName { get => Family?.Name ?? base.FamilyName; set => base.FamilyName = value; }

        public bool IsActive { get; private set; }

        /// <summary>
        /// Needs no open transaction, unlike Revit's Activate, which throws outside one.
        /// </summary>
        public void Activate() => IsActive = true;

        protected override ElementType MemberwiseCopy()
        {
            FamilySymbol copy = (FamilySymbol)base.MemberwiseCopy();
            copy.Family = Family;
            return copy;
        }
    }
}
