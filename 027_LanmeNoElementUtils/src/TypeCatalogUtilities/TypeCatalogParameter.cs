/*
 * Represents one type-catalog header column, Name##Type##Units, built either by parsing that text
 * or from a Revit family parameter. TxtEntry is the text written to and read from the header. Its
 * getter rebuilds it from Name, ParameterTypeDesription and UnitsDescription when it is empty or
 * no longer contains the units. FormCatalogParameters turns family parameters into entries and
 * skips any that fail to convert.
 */
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.UnitUtilities.HelperUtilities;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.TypeCatalogUtilities
{
    public class TypeCatalogParameter
    {
        /// <summary>
        /// Not null only when created from Document
        /// </summary>
        public FamilyParameter FP { get; set; } = null;

        private string _txtEntry;
        public string TxtEntry
        {
            get
            {
                // A stored entry that lacks the current units, e.g. Width##length##mm after units
                // become m, is discarded and rebuilt below.
                if (!string.IsNullOrWhiteSpace(_txtEntry) && !string.IsNullOrWhiteSpace(UnitsDescription) && !_txtEntry.Contains(UnitsDescription))
                {
                    _txtEntry = null;
                }
                if (string.IsNullOrWhiteSpace(_txtEntry))
                {
                    // Name Width, type length and units mm give Width##length##mm; without units
                    // the text ends in ##.
                    _txtEntry = $"{Name}##{ParameterTypeDesription}##";
                    if (!string.IsNullOrWhiteSpace(UnitsDescription))
                    {
                        _txtEntry += $"{UnitsDescription}";
                    }
                }
                return _txtEntry;
            }
            set { _txtEntry = value; }
        }

        /// <summary>
        /// Parameter Name - Range 
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Parameter Type - Text, Number, Length, Area, Volume, Angle, YesNo etc...
        /// </summary>
        public string ParameterTypeDesription { get; set; }
        /// <summary>
        /// Parameter Display Unit Symbol - #.#, <none>, m, mm, m^3, deg, FtIn etc ...
        /// </summary>
        public string UnitsDescription { get; set; }

        public TypeCatalogParameter()
        {

        }

        /// <summary>
        /// Returns TxtEntry, so the object prints as its header text.
        /// </summary>
        public override string ToString()
        {
            return TxtEntry;
        }

        /// <summary>
        /// Keeps the given text as TxtEntry. Fewer than three ##-separated parts returns null.
        /// Units are set only when there are exactly three parts, so Width##length## gives empty
        /// units.
        /// </summary>
        public static TypeCatalogParameter Create(string parameterText)
        {
            TypeCatalogParameter result = null;
            try
            {
                if (parameterText.Contains("##"))
                {
                    string[] results = parameterText.Split(new string[] { "##" }, StringSplitOptions.None);
                    if (results != null && results.Length > 2)
                    {
                        result = new TypeCatalogParameter();
                        result.TxtEntry = parameterText;
                        result.Name = results[0];
                        result.ParameterTypeDesription = results[1];
                        if (results.Length == 3)
                        {
                            result.UnitsDescription = results[2];
                        }
                    }
                }
            }
            catch
            {

            }
            return result;
        }

        public static List<TypeCatalogParameter> FormCatalogParameters(List<FamilyParameter> familyParameters)
        {
            List<TypeCatalogParameter> result = new List<TypeCatalogParameter>();
            if (familyParameters != null && familyParameters.Count > 0)
            {
                foreach (FamilyParameter fp in familyParameters)
                {
                    TypeCatalogParameter parameter = TypeCatalogParameter.Create(fp);
                    if (parameter != null)
                    {
                        result.Add(parameter);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Takes name and type description from the definition, and units only when
        /// MyUnit.HasDisplayUnitType accepts its data type. Any exception returns null, which
        /// FormCatalogParameters skips.
        /// </summary>
        private static TypeCatalogParameter Create(FamilyParameter fP)
        {
            try
            {
                TypeCatalogParameter result = new TypeCatalogParameter();
                result.FP = fP;
                result.Name = fP.Definition.Name;

                result.ParameterTypeDesription = TypeCatalogUtils.ParameterTypeDescription(fP.Definition);

                Autodesk.Revit.DB.ForgeTypeId dataType = fP.Definition.GetDataType();
                if (MyUnit.HasDisplayUnitType(dataType))
                {
                    result.UnitsDescription = TypeCatalogUtils.ParameterUnitsDescription(fP);
                }

                return result;
            }
            catch
            {
            }
            return null; ;
        }
    }
}
