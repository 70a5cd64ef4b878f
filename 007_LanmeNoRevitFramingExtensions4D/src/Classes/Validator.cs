/*
 * Validation helpers for rule parameter input that return a localized error message, or null when
 * the value is acceptable. Each one reads the value through the parameter with a fallback number,
 * and getting that fallback back counts as non-numeric input. The public methods swallow
 * exceptions, so a read that throws yields null.
 */
using System;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes
{
  public static class Validator
  {
    
    /// <summary>
    /// Accepts zero and any positive number; a negative value gets the positive-number message.
    /// </summary>
    public static string ValidateDoubleValuePossitive(Document doc, RuleParameterExtended rp)
    {
      string error = null;
      try
      {
        ValidateDoubleValuePossitive(doc, rp, out error);
      }
      catch { }
      return error;
    }

    public static string ValidateDouble(Document doc, RuleParameterExtended rp)
    {
      string error = null;
      try
      {
        ValidateDouble(doc, rp, out error);
      }
      catch { }
      return error;
    }

    /// <summary>
    /// Also returns the parsed value. The first matching rule sets the error, so a non-numeric
    /// entry is never also reported as negative, even though the fallback itself is below zero.
    /// </summary>
    private static double ValidateDoubleValuePossitive(Document doc, RuleParameterExtended rp, out string error)
    {
      error = null;
      double defaultValue = -9912399d;
      double value = rp.GetValueDoubleFromDoubleForValidation(doc, defaultValue);
      if (LanmeNo.Utilities.DoubleUtilities.IsDoublesEqual(value, defaultValue))
      {
        error = Ac.Mui.Localization.GetString("messageEnterNumericValue");
      }
      else if (value<0)
      {
        error = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
      }
      return value;
    }

    private static double ValidateDouble(Document doc, RuleParameterExtended rp, out string error)
    {
      error = null;
      double defaultValue = -9912399d;
      double value = rp.GetValueDoubleFromDoubleForValidation(doc, defaultValue);
      if (LanmeNo.Utilities.DoubleUtilities.IsDoublesEqual(value, defaultValue))
      {
        error = Ac.Mui.Localization.GetString("messageEnterNumericValue");
      }
      return value;
    }

    /// <summary>
    /// Reads the angle in radians and rejects non-numeric and negative input. The upper bound is
    /// checked last: any value at or above π/2, which is 90° in radians, gets the between-0-and-90
    /// message. The accepted range is therefore 0 inclusive to 90° exclusive.
    /// </summary>
    public static string ValidateAngle(Document doc, RuleParameterExtended rp)
    {
      string error = null;
      try
      {
        double defaultValue = -9912399d;
        double value = rp.GetAngleValueDoubleFromDoubleOfFractional(doc, defaultValue);
        if (LanmeNo.Utilities.DoubleUtilities.IsDoublesEqual(value, defaultValue))
        {
          error = Ac.Mui.Localization.GetString("messageEnterNumericValue");
        }
        else if (value < 0)
        {
          error = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
        }
        if (DoubleUtilities.IsMoreOrEqual(value, Math.PI / 2))
        {
          error = Localization.GetString("messageValueMustBeBetween0And90Degree");
        }
      }
      catch { }
      return error;
    }
  }
}
