/*
 * Validates a rule parameter's length entry: it returns the converted value and sets a localized
 * error when the entry is non-numeric or negative.
 */
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
  public static class RulePameterextendedValidator
  {
    public static double ValidateDouble(RuleParameterExtended rp, Document doc, out string error)
    {
      error = null;
      // The conversion receives this sentinel, and a result equal to it is reported as
      // non-numeric; zero passes both checks and is returned with no error.
      double notSpecialDouble = -9.912399E+06;
      double lenghtValueDoubleConvertedFromString = rp.GetLenghtValueDoubleFromDoubleOfFractional(doc, notSpecialDouble);
      if (DoubleUtilities.IsDoublesEqual(lenghtValueDoubleConvertedFromString, notSpecialDouble))
        error = Ac.Mui.Localization.GetString("messageEnterNumericValue");
      else if (lenghtValueDoubleConvertedFromString < 0)
        error = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
      return lenghtValueDoubleConvertedFromString;
    }
  }
}
