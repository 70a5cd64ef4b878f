using System;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.VB
{
    public partial class InsertElementsControler
    {
        /// <summary>
        /// The family types the dialog offers, when its caller limits them; null offers every type of
        /// the project, with its model group types.
        /// </summary>
        public FamilySymbolsData SelectedFamilySymbolsData;

        /// <summary>Which of the selected elements the smart-hanger rules take; every element by default.</summary>
        public Predicate<Element> AllowElementFilter = (Element x) => true;
    }
}
