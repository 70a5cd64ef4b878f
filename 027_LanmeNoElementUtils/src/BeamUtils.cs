/*
 * Reads and writes section sizes of Revit structural framing, turns location-line points into
 * points on a beam's faces, builds top lines and centre lines, and places beams over openings and
 * curtain walls. Height and width come from ordered chains of candidate parameter names, on the
 * instance and on its type, and the first parameter found wins even when its value is zero. The
 * point methods chain three steps: GetH/GetB supply the sizes, the justification coefficient
 * methods supply fractions of them, and RecalculatePointForBeamLocation turns those into an offset
 * along the cross-section vectors. The opening workflow in Insert(UIApplication, …) picks a type
 * with _FindOptimalBeam or FindOptimalBeamSet, then calls _CreateBeam, _RotateBeam and _MoveBeam
 * for each opening. Most readers catch every exception and return 0, null or false, so callers
 * cannot tell a failure from a real zero.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils.CreateElementUtils;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.ElementUtils
{
  public static partial class BeamUtils
  {
    /// <summary>
    /// Candidate height names for GetBeamHParameter, which passes the whole list to
    /// ParameterUtilsAc.GetParameter. The names are the same four that GetBeamH(this Element) and
    /// SetBeamH try one by one, in the same order. The list is public, static and mutable, so
    /// anything added here changes the lookup for every caller in the process.
    /// </summary>
    public static List<string> beamHParameters = new(new string[] 
    { "h", "d", "H", "D"
    });
    /// <summary>
    /// Candidate width names for GetBeamBParameter. The list holds four names, but the extension
    /// GetBeamB(this Element) and SetBeamB try only "b" and "bf", so GetBeamBParameter can return
    /// an uppercase "B" or "BF" parameter that those two never read or write.
    /// </summary>
    public static List<string> beamBParameters = new(new string[]
    { "b", "bf", "B", "BF"
    });
    /// <summary>
    /// Turns off automatic joins at both ends of a framing member. DisallowJoin already swallows
    /// its own errors, so the outer catch only matters if the call itself fails. A member that
    /// rejects end 0 still gets end 1 tried.
    /// </summary>
    public static void DisallowJoins(FamilyInstance fi)
    {
      try
      {
        // In the StructuralFramingUtils end-index convention, 0 is the start of the location curve
        // and 1 is the end.
        DisallowJoin(fi, 0);
        DisallowJoin(fi, 1);
      }
      catch
      { }
    }
    /// <summary>
    /// Disallows the join at one end (0 or 1), and only when Revit reports that a join is currently
    /// allowed there. An element that is not framing, or an invalid end index, makes the Revit call
    /// throw; that exception is swallowed, so the caller gets no signal.
    /// </summary>
    public static void DisallowJoin(FamilyInstance fi, int end)
    {
      try
      {
        // Checking first avoids calling DisallowJoinAtEnd on an end that is already disallowed.
        if (StructuralFramingUtils.IsJoinAllowedAtEnd(fi, end))
        {
          StructuralFramingUtils.DisallowJoinAtEnd(fi, end);
        }
      }
      catch
      { }
    }
    /// <summary>
    /// Получает значение b_true у балки
    /// </summary>
    /// <param name="oBeam"></param>
    /// <returns></returns>
    public static double GetBeam_b_true(this Element oBeam)
    {
      // Returns the "b_True" value through GetBeamParameter_b_true. It returns 0 when the beam is
      // null, when no such parameter exists on the instance or its type, or when anything throws,
      // so 0 also stands for "not found".
      try
      {
        if (oBeam != null)
        {
          Parameter b_true = GetBeamParameter_b_true(oBeam);

          if (b_true != null)
          {
            // AsDouble gives the value in Revit internal units, which for lengths means feet.
            return b_true.AsDouble();
          }
        }
      }
      catch (System.Exception)
      {

      }

      return 0;
    }

    /// <summary>
    /// Looks up "b_True" on the instance first and on its type only when the instance has none. An
    /// instance value therefore overrides the type value. Any exception during either lookup turns
    /// the result into null.
    /// </summary>
    public static Parameter GetBeamParameter_b_true(Element oBeam)
    {
      Parameter b_true = null;
      try
      {
        if (oBeam != null)
        {
          b_true = ParameterUtilsAc.GetParameter(oBeam, "b_True");
          if (b_true == null)
          {
            // CollectorUtils.GetObjectType supplies the element's type. When it gives null, the
            // method returns null.
            ElementType etb1 = CollectorUtils.GetObjectType(oBeam);

            if (etb1 != null)
            {
              b_true = ParameterUtilsAc.GetParameter(etb1, "b_True");
            }
          }
        }
      }
      catch (System.Exception)
      {
        b_true = null;
      }
      return b_true;
    }

    /// <summary>
    /// Accepts an element as a beam only when every test passes: it has a LocationCurve, its
    /// category is Structural Framing, and its StructuralType is Beam, Brace or Column.
    /// Point-placed columns fail the LocationCurve test, while curve-driven columns pass. The
    /// argument must not be null, because beam.Location is read before any null check.
    /// </summary>
    public static bool isBeam(this FamilyInstance beam)
    {
      if (beam.Location == null)
        return false;

      if (!(beam.Location is LocationCurve))
        return false;

      if (beam.Category == null)
        return false;
      // IntOrLong turns the category id into a number so it can be compared with the enum value
      // cast to long.
      if (beam.Category.Id.IntOrLong() != (long)BuiltInCategory.OST_StructuralFraming)
        return false;

      // The repeated casts are no-ops, because the parameter is already a FamilyInstance.
      if ((beam as FamilyInstance).StructuralType != StructuralType.Beam
        && (beam as FamilyInstance).StructuralType != StructuralType.Brace
        && (beam as FamilyInstance).StructuralType != StructuralType.Column
        )
        return false;

      return true;
    }

    /// <summary>
    /// Treats a type as an I-section only when all three hold: its "Profile" string equals "IBeam"
    /// exactly (case-sensitive), and the "FM tf" and "tw" values on the symbol both differ from
    /// zero. A null beam gets past the null-conditional in the first lookup but throws on
    /// beam.Symbol in the next, and the catch turns that into false.
    /// </summary>
    public static bool IsIBeam(FamilyInstance beam)
    {
      try
      {
        string profile = ParameterUtilsAc.GetParameterValueString(beam?.Symbol, "Profile");

        double tf = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(beam.Symbol, "FM tf");
        double tw = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(beam.Symbol, "tw");

        // IsDoublesEqual is a tolerance comparison. A flange or web read as zero, which is also
        // what a missing parameter gives, rules the profile out.
        return profile == "IBeam" && !tf.IsDoublesEqual(0) && !tw.IsDoublesEqual(0);
      }
      catch
      { }
      return false;
    }
    /// <summary>
    /// A looser test than IsIBeam: it compares only the "Profile" string, ignoring case, so "IBEAM"
    /// or "ibeam" also pass. A null profile string makes ToLower throw, and the catch returns
    /// false.
    /// </summary>
    public static bool IsIBeamByProfile(FamilyInstance beam)
    {
      try
      {
        string profile = ParameterUtilsAc.GetParameterValueString(beam?.Symbol, "Profile").ToLower();
        return profile == "ibeam";
      }
      catch
      { }
      return false;
    }
    /// <summary>
    /// Angle between the location curves of two members, as AngleUtils.CurveAngle computes it. Both
    /// members need a location curve that LocationUtils can read.
    /// </summary>
    public static double Angle(this FamilyInstance oBeam1, FamilyInstance oBeam2)
    {
      var c1 = LocationUtils.GetLocationCurveCurve(oBeam1);
      var c2 = LocationUtils.GetLocationCurveCurve(oBeam2);
      return AngleUtils.CurveAngle(c1, c2);
    }
    /// <summary>
    /// Instance-first height lookup. It tries "h", "d", "H", "D" on the instance, then the same
    /// four on the type, and returns the first parameter found even if its value is 0. No custom
    /// names, extrusion parameters or "height" variants are tried here; those live in the private
    /// overload that GetH uses, so the two can return different values for the same beam.
    /// </summary>
    public static double GetBeamH(this Element oBeam)
    {
      try
      {
        Parameter h = null;

        if (oBeam != null)
        {
          h = ParameterUtilsAc.GetParameter(oBeam, "h");
          if (h != null)
          {
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "d");
          if (h != null)
          {
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "H");
          if (h != null)
          {
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "D");
          if (h != null)
          {
            return h.AsDouble();
          }
          //Найдем параметры у типоразмера
          ElementType orBeamType = CollectorUtils.GetObjectType(oBeam);
          // The type is reached only when none of the four names exists on the instance.
          if (orBeamType != null)
          {
            h = ParameterUtilsAc.GetParameter(orBeamType, "h");
            if (h != null)
            {
              return h.AsDouble();
            }

            h = ParameterUtilsAc.GetParameter(orBeamType, "d");
            if (h != null)
            {
              return h.AsDouble();
            }

            h = ParameterUtilsAc.GetParameter(orBeamType, "H");
            if (h != null)
            {
              return h.AsDouble();
            }
            h = ParameterUtilsAc.GetParameter(orBeamType, "D");
            if (h != null)
            {
              return h.AsDouble();
            }
          }
        }
      }
      catch (System.Exception)
      {

      }

      return 0;
    }

    /// <summary>
    /// Type-first height lookup that also reports which Parameter supplied the value and whether it
    /// came from the type. The type is searched in this order: the name stored in "FM SC Height
    /// Parameter Name" (also tried on the instance at that point), then h, d, H, D, the
    /// ELEM_EXTRUSION_END_PARAM built-in, "height" and "Height". The instance is then searched with
    /// a longer list. The hParameter out value lets callers write back to exactly the parameter
    /// that was read.
    /// </summary>
    private static double GetBeamH(Element oBeam, out Parameter hParameter, out bool isFromTypeParameter)
    {
      // Starts as true and is cleared once the type chain is exhausted. A null beam or a total
      // miss therefore leaves it in whatever state the chain reached.
      isFromTypeParameter = true;
      hParameter = null;
      try
      {
        Parameter h = null;

        if (oBeam != null)
        {
          // An empty name means the family gives no custom height parameter. In that case the
          // whitespace guards skip the custom-name lookups.
          string maybeHParameterName = "";
          try
          {
            // The custom name is read from the instance or the type, and its ToString is used as a
            // parameter name. A failure here only loses the custom name and does not stop the
            // search.
            var pv = ParameterUtilsAc.GetParameterValueInstaceOrType(oBeam, "FM SC Height Parameter Name");
            if (pv != null)
            {
              maybeHParameterName = pv.ToString();
            }
          }
          catch { }

          //Найдем параметры у типоразмера
          ElementType orBeamType = CollectorUtils.GetObjectType(oBeam);
          // When the type cannot be resolved, the whole type chain is skipped and the search
          // begins with the instance chain.
          if (orBeamType != null)
          {
            if (!string.IsNullOrWhiteSpace(maybeHParameterName))
            {
              h = ParameterUtilsAc.GetParameter(orBeamType, maybeHParameterName);
            }
            if (h != null)
            {
              hParameter = h;
              return h.AsDouble();
            }
            //так как мы не знаем в каком парамтере хранится это значение, здесь будем искать его в экземпляре
            if (h == null)
            {
              // This instance lookup runs before the generic type names. A custom-named instance
              // parameter therefore beats a type "h", but a generic instance "h" does not.
              h = ParameterUtilsAc.GetParameter(oBeam, maybeHParameterName);
              if (h != null)
              {
                hParameter = h;
                return h.AsDouble();
              }
            }

            // The generic names follow the order of the public beamHParameters list.
            h = ParameterUtilsAc.GetParameter(orBeamType, "h");
            if (h != null)
            {
              hParameter = h;
              return h.AsDouble();
            }

            h = ParameterUtilsAc.GetParameter(orBeamType, "d");
            if (h != null)
            {
              hParameter = h;
              return h.AsDouble();
            }

            h = ParameterUtilsAc.GetParameter(orBeamType, "H");
            if (h != null)
            {
              hParameter = h;
              return h.AsDouble();
            }
            h = ParameterUtilsAc.GetParameter(orBeamType, "D");
            if (h != null)
            {
              hParameter = h;
              return h.AsDouble();
            }

            //Extrusion End - выращивание-выдавливание выращивания-выдавливания
            h = ParameterUtilsAc.GetParameter(orBeamType, BuiltInParameter.ELEM_EXTRUSION_END_PARAM);
            // The extrusion-end parameter covers extrusion-based families that expose no named
            // size parameter.
            if (h != null)
            {
              hParameter = h;
              return h.AsDouble();
            }



            h = ParameterUtilsAc.GetParameter(orBeamType, "height");
            if (h != null)
            {
              hParameter = h;
              return h.AsDouble();
            }

            h = ParameterUtilsAc.GetParameter(orBeamType, "Height");
            if (h != null)
            {
              hParameter = h;
              return h.AsDouble();
            }
          }

          // Every hit below comes from the instance, except the extrusion-end lookup, which reads
          // the type and sets the flag back to true.
          isFromTypeParameter = false;

          if (!string.IsNullOrWhiteSpace(maybeHParameterName))
          {
            h = ParameterUtilsAc.GetParameter(oBeam, maybeHParameterName);
            if (h != null)
            {
              hParameter = h;
              return h.AsDouble();
            }
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "h");
          if (h != null)
          {
            hParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "d");
          if (h != null)
          {
            hParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "H");
          if (h != null)
          {
            hParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "D");
          if (h != null)
          {
            hParameter = h;
            return h.AsDouble();
          }

          //Extrusion End - выращивание-выдавливание выращивания-выдавливания
          h = ParameterUtilsAc.GetParameter(orBeamType, BuiltInParameter.ELEM_EXTRUSION_END_PARAM);
          // Still read from orBeamType, so this is the one instance-stage hit reported as a type
          // parameter.
          if (h != null)
          {
            isFromTypeParameter = true;
            hParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "height");
          if (h != null)
          {
            hParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "Height");
          if (h != null)
          {
            hParameter = h;
            return h.AsDouble();
          }

          // German spellings are tried only at the instance stage. The width overload does the
          // same.
          h = ParameterUtilsAc.GetParameter(oBeam, "höhe");
          if (h != null)
          {
            hParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "Höhe");
          if (h != null)
          {
            hParameter = h;
            return h.AsDouble();
          }

          // LabelUtils.GetLabelFor returns the built-in parameter's display label in the running
          // Revit language. This lets a same-named user parameter on the instance be found in
          // localized setups.
          string labelExtrusionHistoryParameter = LabelUtils.GetLabelFor(BuiltInParameter.ELEM_EXTRUSION_END_PARAM);
          h = ParameterUtilsAc.GetParameter(oBeam, labelExtrusionHistoryParameter);
          if (h != null)
          {
            hParameter = h;
            return h.AsDouble();
          }
        }
      }
      catch (System.Exception)
      {

      }
      // Reached when nothing matched or something threw. hParameter is then null and the result is
      // 0, so callers such as RecalculateBeamPoint treat the section as unknown.
      return 0;
    }

    /// <summary>
    /// Instance-first width lookup limited to "b" and "bf", first on the instance and then on the
    /// type. Unlike the type-first overload, it ignores custom names, "B", "width" variants and the
    /// extrusion parameter. RecalculateBeamPointToBottomFace and GetBeamBTransformed use this
    /// variant.
    /// </summary>
    public static double GetBeamB(this Element oBeam)
    {

      try
      {
        if (oBeam != null)
        {
          // The local is named h but holds a width parameter here.
          Parameter h = ParameterUtilsAc.GetParameter(oBeam, "b");
          if (h != null)
          {
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "bf");
          if (h != null)
          {
            return h.AsDouble();
          }
          //Найдем параметры у типоразмера
          ElementType orBeamType = CollectorUtils.GetObjectType(oBeam);
          // The type is consulted only after both instance names miss.
          if (orBeamType != null)
          {
            h = ParameterUtilsAc.GetParameter(orBeamType, "b");
            if (h != null)
            {
              return h.AsDouble();
            }

            h = ParameterUtilsAc.GetParameter(orBeamType, "bf");
            if (h != null)
            {
              return h.AsDouble();
            }
          }
        }
      }
      catch (System.Exception)
      {

      }
      return 0;
    }

    /// <summary>
    /// Reads only the "bf" value, instance first and then type. It returns 0 when neither has it,
    /// even if a plain "b" exists.
    /// </summary>
    public static double GetBeamBf(Element oBeam)
    {

      try
      {
        if (oBeam != null)
        {
          Parameter h = ParameterUtilsAc.GetParameter(oBeam, "bf");
          if (h != null)
          {
            return h.AsDouble();
          }
          //Найдем параметры у типоразмера
          ElementType orBeamType = CollectorUtils.GetObjectType(oBeam);
          if (orBeamType != null)
          {
            h = ParameterUtilsAc.GetParameter(orBeamType, "bf");
            if (h != null)
            {
              return h.AsDouble();
            }
          }
        }
      }
      catch (System.Exception)
      {

      }
      return 0;
    }

    /// <summary>
    /// Type-first width lookup that mirrors the private height overload. Type stage: the custom
    /// name from "FM SC Width Parameter Name" (also tried on the instance), then b, bf, B,
    /// ELEM_EXTRUSION_ACCEPT, "width" and "Width". Instance stage: the custom name, b, bf, the
    /// type's ELEM_EXTRUSION_ACCEPT, width, Width, breite, Breite and finally the built-in
    /// parameter's localized label. Unlike the type stage, the instance stage has no "B" step.
    /// </summary>
    public static double GetBeamB(Element oBeam, out Parameter bParameter, out bool isFromTypeParameter)
    {
      isFromTypeParameter = true;
      bParameter = null;
      try
      {
        Parameter h = null;

        if (oBeam != null)
        {
          string maybeBParameterName = "";
          try
          {
            // A failure while reading the custom name leaves it empty, so the search continues
            // with the fixed names.
            var pv = ParameterUtilsAc.GetParameterValueInstaceOrType(oBeam, "FM SC Width Parameter Name");
            if (pv != null)
            {
              maybeBParameterName = pv.ToString();
            }
          }
          catch { }
          //Найдем параметры у типоразмера
          ElementType orBeamType = CollectorUtils.GetObjectType(oBeam);
          if (orBeamType != null)
          {
            if (!string.IsNullOrWhiteSpace(maybeBParameterName))
            {
              h = ParameterUtilsAc.GetParameter(orBeamType, maybeBParameterName);
            }
            if (h != null)
            {
              bParameter = h;
              return h.AsDouble();
            }
            //так как мы не знаем в каком парамтере хранится это значение, здесь будем искать его в экземпляре
            if (h == null)
            {
              // Runs even when no custom name was given. In that case it looks up the empty name
              // on the instance.
              h = ParameterUtilsAc.GetParameter(oBeam, maybeBParameterName);
              if (h != null)
              {
                bParameter = h;
                return h.AsDouble();
              }
            }
            h = ParameterUtilsAc.GetParameter(orBeamType, "b");
            if (h != null)
            {
              bParameter = h;
              return h.AsDouble();
            }
            h = ParameterUtilsAc.GetParameter(orBeamType, "bf");
            if (h != null)
            {
              bParameter = h;
              return h.AsDouble();
            }

            // Uppercase "B" is tried only on the type.
            h = ParameterUtilsAc.GetParameter(orBeamType, "B");
            if (h != null)
            {
              bParameter = h;
              return h.AsDouble();
            }
            // The built-in parameter is the width counterpart of the extrusion-end step in the
            // height chain.
            h = ParameterUtilsAc.GetParameter(orBeamType, BuiltInParameter.ELEM_EXTRUSION_ACCEPT);
            if (h != null)
            {
              bParameter = h;
              return h.AsDouble();
            }

            h = ParameterUtilsAc.GetParameter(orBeamType, "width");
            if (h != null)
            {
              bParameter = h;
              return h.AsDouble();
            }

            h = ParameterUtilsAc.GetParameter(orBeamType, "Width");
            if (h != null)
            {
              bParameter = h;
              return h.AsDouble();
            }
          }

          // From here the out parameter refers to the instance, except for the
          // ELEM_EXTRUSION_ACCEPT step, which reads the type.
          isFromTypeParameter = false;
          if (!string.IsNullOrWhiteSpace(maybeBParameterName))
          {
            h = ParameterUtilsAc.GetParameter(oBeam, maybeBParameterName);
            if (h != null)
            {
              bParameter = h;
              return h.AsDouble();
            }
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "b");
          if (h != null)
          {
            bParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "bf");
          if (h != null)
          {
            bParameter = h;
            return h.AsDouble();
          }

          // The lookup goes to orBeamType, so isFromTypeParameter is set back to true below.
          h = ParameterUtilsAc.GetParameter(orBeamType, BuiltInParameter.ELEM_EXTRUSION_ACCEPT);
          if (h != null)
          {
            isFromTypeParameter = true;
            bParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "width");
          if (h != null)
          {
            bParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "Width");
          if (h != null)
          {
            bParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "breite");
          if (h != null)
          {
            bParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "Breite");
          if (h != null)
          {
            bParameter = h;
            return h.AsDouble();
          }

          // The localized label of ELEM_EXTRUSION_ACCEPT is the last name tried on the instance.
          string labelExtrusionHistoryParameter = LabelUtils.GetLabelFor(BuiltInParameter.ELEM_EXTRUSION_ACCEPT);
          h = ParameterUtilsAc.GetParameter(oBeam, labelExtrusionHistoryParameter);
          if (h != null)
          {
            bParameter = h;
            return h.AsDouble();
          }
        }
      }
      catch (System.Exception)
      {

      }
      return 0;
    }

    /// <summary>
    /// Thickness lookup that tries "tw", "t" and "tf" on the type, then the same three on the
    /// instance. Because "tw" comes first, a type that has both a web and a flange thickness
    /// returns the "tw" value. bParameter receives the matching Parameter, or null when nothing
    /// matches.
    /// </summary>
    public static double GetBeamTF(Element oBeam, out Parameter bParameter)
    {
      bParameter = null;
      try
      {
        Parameter h = null;
        if (oBeam != null)
        {


          //Найдем параметры у типоразмера
          ElementType orBeamType = CollectorUtils.GetObjectType(oBeam);
          if (orBeamType != null)
          {
            // The type is searched before the instance, the opposite of the instance-first
            // GetBeamH/GetBeamB extensions.
            h = ParameterUtilsAc.GetParameter(orBeamType, "tw");
            if (h != null)
            {
              bParameter = h;
              return h.AsDouble();
            }
            h = ParameterUtilsAc.GetParameter(orBeamType, "t");
            if (h != null)
            {
              bParameter = h;
              return h.AsDouble();
            }
            h = ParameterUtilsAc.GetParameter(orBeamType, "tf");
            if (h != null)
            {
              bParameter = h;
              return h.AsDouble();
            }
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "tw");
          if (h != null)
          {
            bParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "t");
          if (h != null)
          {
            bParameter = h;
            return h.AsDouble();
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "tf");
          if (h != null)
          {
            bParameter = h;
            return h.AsDouble();
          }
        }
      }
      catch (System.Exception)
      {

      }
      return 0;
    }

    /// <summary>
    /// A single lookup over beamHParameters; which match wins when several exist depends on
    /// ParameterUtilsAc.GetParameter.
    /// </summary>
    public static Parameter GetBeamHParameter(Element oBeam)
    {
      return ParameterUtilsAc.GetParameter(oBeam, beamHParameters);
    }

    /// <summary>
    /// A single lookup over beamBParameters. It can match "B" or "BF", which SetBeamB never writes.
    /// </summary>
    public static Parameter GetBeamBParameter(Element oBeam)
    {
      return ParameterUtilsAc.GetParameter(oBeam, beamBParameters);
    }

    /// <summary>
    /// Writes a height in internal units to the first of "h", "d", "H", "D" found on the instance,
    /// then on the type. This is the same order GetBeamH(this Element) reads, so the value read
    /// back comes from the same parameter. Writing to a type parameter resizes every instance of
    /// that type. The caller must hold an open transaction, and read-only or failed sets are
    /// swallowed without notice.
    /// </summary>
    public static void SetBeamH(Element oBeam, double valueAPI)
    {

      try
      {
        Parameter h = null;

        if (oBeam != null)
        {
          // Returning after the first write keeps a second candidate name from also being changed.
          h = ParameterUtilsAc.GetParameter(oBeam, "h");
          if (h != null)
          {
            h.Set(valueAPI);
            return;
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "d");
          if (h != null)
          {
            h.Set(valueAPI);
            return;
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "H");
          if (h != null)
          {
            h.Set(valueAPI);
            return;
          }

          h = ParameterUtilsAc.GetParameter(oBeam, "D");
          if (h != null)
          {
            h.Set(valueAPI);
            return;
          }

          //Найдем параметры у типоразмера
          ElementType orBeamType = CollectorUtils.GetObjectType(oBeam);
          // The type is modified only when none of the four names exists on the instance.
          if (orBeamType != null)
          {
            h = ParameterUtilsAc.GetParameter(orBeamType, "h");
            if (h != null)
            {
              h.Set(valueAPI);
              return;
            }

            h = ParameterUtilsAc.GetParameter(orBeamType, "d");
            if (h != null)
            {
              h.Set(valueAPI);
              return;
            }

            h = ParameterUtilsAc.GetParameter(orBeamType, "H");
            if (h != null)
            {
              h.Set(valueAPI);
              return;
            }
            h = ParameterUtilsAc.GetParameter(orBeamType, "D");
            if (h != null)
            {
              h.Set(valueAPI);
              return;
            }
          }
        }
      }
      catch (System.Exception)
      {

      }
      return;
    }

    /// <summary>
    /// Width setter with the same pattern as SetBeamH, over "b" then "bf", instance first. It
    /// matches the read order of GetBeamB(this Element), so a width set here is what that extension
    /// reads back.
    /// </summary>
    public static void SetBeamB(Element oBeam, double valueAPI)
    {

      try
      {
        Parameter b = null;

        if (oBeam != null)
        {
          // The local is named b but follows the same single-write rule as SetBeamH.
          b = ParameterUtilsAc.GetParameter(oBeam, "b");
          if (b != null)
          {
            b.Set(valueAPI);
            return;
          }
          b = ParameterUtilsAc.GetParameter(oBeam, "bf");
          if (b != null)
          {
            b.Set(valueAPI);
            return;
          }
          //Найдем параметры у типоразмера
          ElementType orBeamType = CollectorUtils.GetObjectType(oBeam);
          if (orBeamType != null)
          {
            b = ParameterUtilsAc.GetParameter(orBeamType, "b");
            if (b != null)
            {
              b.Set(valueAPI);
              return;
            }

            b = ParameterUtilsAc.GetParameter(orBeamType, "bf");
            if (b != null)
            {
              b.Set(valueAPI);
              return;
            }
          }
        }
      }
      catch (System.Exception)
      {

      }
      return;
    }

    /// <summary>
    /// Moves a location-line point onto the face chosen by the justification coefficients: the top
    /// coefficient for depth and the side coefficient for width. Sizes come from the type-first
    /// GetH/GetB. Cross-section vectors come from VectorUtils.GetVectorsOfElementCrossSection.
    /// </summary>
    public static XYZ RecalculateBeamPoint(Element element, XYZ point)
    {
      try
      {
        {
          XYZ vectorX = null;
          XYZ vectorY = null;
          VectorUtils.GetVectorsOfElementCrossSection(element, out vectorX, out vectorY);
          // Without both section vectors there is no direction to move along, so the input point
          // is returned unchanged.
          if (vectorX == null || vectorY == null)
          {
            return point;
          }
          // GetH/GetB search the type before the instance, which can differ from the
          // instance-first GetBeamH/GetBeamB used by RecalculateBeamPointToBottomFace.
          double valueH = GetH(element);
          double valueB = GetB(element);

          // Sizes under 0.001 internal units (feet) count as unknown, since the lookups return 0
          // on a miss, and the point is returned unmoved instead of being shifted by a meaningless
          // amount.
          if (valueH < 0.001 || valueB < 0.001)
          {
            return point;
          }
          double valueHCoeff = GetBeamTopZDirectionMoveCoef(element);
          double valueBCoeff = GetBeamSideMoveCoef(element);
          // Returns null only through the catch below. The unchanged-point returns above are not
          // errors.
          return RecalculatePointForBeamLocation(element, point, vectorX, vectorY, valueH, valueB, valueHCoeff, valueBCoeff);
        }
      }
      catch (System.Exception)
      {

      }
      // A null result means an exception. The early returns give back the input point instead.
      return null;
    }

    /// <summary>
    /// Same steps as RecalculateBeamPoint, except the depth coefficient comes from
    /// GetBeamTopZDirectionMoveCoefToCenter. That coefficient is half a depth lower, so the point
    /// lands on the section centre instead of the top.
    /// </summary>
    public static XYZ RecalculateBeamPointOnCenter(Element element, XYZ point)
    {
      try
      {
        {
          XYZ vectorX = null;
          XYZ vectorY = null;
          VectorUtils.GetVectorsOfElementCrossSection(element, out vectorX, out vectorY);
          if (vectorX == null || vectorY == null)
          {
            return point;
          }
          double valueH = GetH(element);
          double valueB = GetB(element);

          if (valueH < 0.001 || valueB < 0.001)
          {
            return point;
          }
          // The ToCenter coefficient is always exactly 0.5 below the top coefficient, so the shift
          // is h/2 less than in RecalculateBeamPoint.
          double valueHCoeff = GetBeamTopZDirectionMoveCoefToCenter(element);
          double valueBCoeff = GetBeamSideMoveCoef(element);
          return RecalculatePointForBeamLocation(element, point, vectorX, vectorY, valueH, valueB, valueHCoeff, valueBCoeff);
        }
      }
      catch (System.Exception)
      {

      }
      return null;
    }

    /// <summary>
    /// Centres the point through RecalculateBeamPointOnCenter, which recomputes its own section
    /// vectors from the element, then moves half a section size along the given vectorY. Only the
    /// null check uses the vectorX argument.
    /// </summary>
    public static XYZ RecalculateBeamPoint(Element element, XYZ point, XYZ vectorX, XYZ vectorY)
    {
      try
      {
        {
          if (vectorX == null || vectorY == null)
          {
            return point;
          }
          double valueH = GetH(element);
          double valueB = GetB(element);

          // Both sizes must be known, although only one of them is used for the final half-size
          // move.
          if (valueH < 0.001 || valueB < 0.001)
          {
            return point;
          }

          //сдвигаем по центру
          var pointOnCenter = RecalculateBeamPointOnCenter(element, point);

          //далее сдвигаем к нужной грани

          //Находим какую сторону сдвигать
          var valueDelta = valueH;
          // If vectorY is parallel to the facing orientation in either sense, the move is across
          // the width, so half of B is used; otherwise it uses half of H. Example: H = 1, B = 0.5,
          // vectorY along facing → the point moves 0.25 from the centre.
          if (vectorY.IsVectorsEqualAnySide(VectorUtils.GetFacingOrientation(element)))
          {
            valueDelta = valueB;
          }

          //возвращаем с учетом сдвига
          return pointOnCenter + vectorY * valueDelta / 2;
        }
      }
      catch (System.Exception)
      {

      }
      return null;
    }

    /// <summary>
    /// Moves the point to the bottom face. The coefficient is exactly 1 below the top coefficient,
    /// so the shift is one full depth lower than RecalculateBeamPoint. Sizes come from the
    /// instance-first GetBeamH/GetBeamB extensions, not the type-first GetH/GetB the other two
    /// variants use.
    /// </summary>
    public static XYZ RecalculateBeamPointToBottomFace(Element element, XYZ point)
    {
      try
      {
        {
          XYZ vectorX = null;
          XYZ vectorY = null;
          VectorUtils.GetVectorsOfElementCrossSection(element, out vectorX, out vectorY);
          if (vectorX == null || vectorY == null)
          {
            return point;
          }
          // The instance-first readers try fewer names, so an extrusion-based family with no
          // "h"/"b" names gets 0 here and the point comes back unmoved.
          double valueH = GetBeamH(element);
          double valueB = GetBeamB(element);

          if (valueH < 0.001 || valueB < 0.001)
          {
            return point;
          }

          var valueHCoeff = GetBeamBottomZDirectionMoveCoef(element);
          var valueBCoeff = GetBeamSideMoveCoef(element);

          return RecalculatePointForBeamLocation(element, point, vectorX, vectorY, valueH, valueB, valueHCoeff, valueBCoeff);
        }
      }
      catch (System.Exception)
      {

      }
      return null;
    }

    /// <summary>
    /// По умолчанию курсор балки глаково определяется по центру грани, перпендикулярной курсору
    /// Для поиска конечных точек по верху, по низу, сбоку балки нужно их сдвигать
    /// </summary>
    /// <param name="element"></param>
    /// <param name="point"></param>
    /// <param name="vectorX"></param>
    /// <param name="vectorY"></param>
    /// <param name="h">грань балки направленная вверх вниз</param>
    /// <param name="b">грань балки направленная влево вправо</param>
    /// <param name="coeffh">коэффициент для смещения по верч.</param>
    /// <param name="coeffb">коэффициент для смещения по гор.</param>
    /// <returns></returns>
    private static XYZ RecalculatePointForBeamLocation(Element element, XYZ point, XYZ vectorX, XYZ vectorY, double h, double b, double coeffh, double coeffb, bool setAngleToZero = false)
    {
      // Rotates the in-section offset (depth shift h·coeffh, side shift b·coeffb minus the y
      // offset) by the negated bend-direction angle, adds the rotated z offset, and moves the
      // point by the results along the normalised vectorX and vectorY. Example: angle 0, h = 1,
      // coeffh = 0.5, b = 0.4, coeffb = 0, offsets 0 → valueZ = 0, valueX = 0.5, so the point
      // moves 0.5 along vectorY and not at all along vectorX.
      double angleC = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE) * -1;

      // No caller in this class passes setAngleToZero. With it set, the cross-section rotation is
      // ignored and the offsets stay axis-aligned.
      if (setAngleToZero)
        angleC = 0;

      // Both offsets are read with a NotNullable getter, so elements without these parameters get
      // 0 and only the size terms remain.
      double valueA = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, BuiltInParameter.Z_OFFSET_VALUE);
      double valueC = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, BuiltInParameter.Y_OFFSET_VALUE);

      int valueJustificationZ = ParameterUtilsAc.GetParameterValueAsInteger(element, BuiltInParameter.Z_JUSTIFICATION, 0);

      // valueZ goes along vectorX and valueX along vectorY. These are the two rows of a 2D
      // rotation of (depth shift, side shift − y offset) by angleC.
      var valueZ = ((b * coeffb) - valueC) * Math.Cos(angleC) + h * coeffh * Math.Sin(angleC);
      var valueX = h * coeffh * Math.Cos(angleC) - ((b * coeffb) - valueC) * Math.Sin(angleC);
      // The z offset acts along the depth direction before rotation, which is why it adds with sin
      // to valueZ and with cos to valueX.
      if (!valueA.IsDoublesEqual(0))
      {
        valueZ += valueA * Math.Sin(angleC);
        valueX += valueA * Math.Cos(angleC);
      }

      // Normalising makes the offsets plain lengths, whatever the magnitude of the vectors the
      // caller passes in.
      vectorX = vectorX.Normalize();
      vectorY = vectorY.Normalize();
      // point is not modified. A new XYZ is returned.
      return point + vectorX * valueZ + vectorY * valueX;
    }

    /// <summary>
    /// Depth fraction to move from the location line to the top face. Z_JUSTIFICATION 1 or 2 gives
    /// 0.5, 0 gives 0, any other value gives 1, so for h = 2 the move is 1, 0 or 2 respectively.
    /// Elements without a Y_JUSTIFICATION parameter get 0 and are not moved in depth.
    /// </summary>
    public static double GetBeamTopZDirectionMoveCoef(Element e)
    {
      double valueHCoeff = 0;
      // Y_JUSTIFICATION works as a "has framing justification parameters" check, even though the
      // value then read is Z_JUSTIFICATION.
      if (ParameterUtilsAc.GetParameter(e, BuiltInParameter.Y_JUSTIFICATION) != null)
      {
        int valueJustificationZ = ParameterUtilsAc.GetParameterValueAsInteger(e, BuiltInParameter.Z_JUSTIFICATION, 0);
        if (valueJustificationZ == 1 || valueJustificationZ == 2)
        {
          valueHCoeff = 0.5;
        }
        else if (valueJustificationZ == 0)
        {
          valueHCoeff = 0;
        }
        else
          valueHCoeff = 1;
      }
      return valueHCoeff;
    }
    /// <summary>
    /// Depth fraction to reach the section centre. Each branch is 0.5 below the matching branch of
    /// GetBeamTopZDirectionMoveCoef (1 or 2 → 0, 0 → −0.5, else → 0.5). The results therefore
    /// differ by exactly h/2.
    /// </summary>
    public static double GetBeamTopZDirectionMoveCoefToCenter(Element e)
    {
      double valueHCoeff = 0;
      if (ParameterUtilsAc.GetParameter(e, BuiltInParameter.Y_JUSTIFICATION) != null)
      {
        int valueJustificationZ = ParameterUtilsAc.GetParameterValueAsInteger(e, BuiltInParameter.Z_JUSTIFICATION, 0);
        if (valueJustificationZ == 1 || valueJustificationZ == 2)
        {
          valueHCoeff = 0;
        }
        else if (valueJustificationZ == 0)
        {
          valueHCoeff = -0.5;
        }
        else
          valueHCoeff = 0.5;
      }
      return valueHCoeff;
    }

    /// <summary>
    /// Depth fraction to reach the bottom face. Each branch is 1 below the top coefficient (1 or 2
    /// → −0.5, 0 → −1, else → 0). Unlike the other coefficient methods it has no Y_JUSTIFICATION
    /// check, so an element without these parameters reads Z_JUSTIFICATION as its default 0 and
    /// gets −1.
    /// </summary>
    private static double GetBeamBottomZDirectionMoveCoef(Element e)
    {
      double valueHCoeff = 0;

      // The third argument is the fallback used when the parameter cannot be read as an integer.
      int valueJustificationZ = ParameterUtilsAc.GetParameterValueAsInteger(e, BuiltInParameter.Z_JUSTIFICATION, 0);
      if (valueJustificationZ == 1 || valueJustificationZ == 2)
      {
        valueHCoeff = -0.5;
      }
      else if (valueJustificationZ == 0)
      {
        valueHCoeff = -1;
      }
      else
        valueHCoeff = 0;

      return valueHCoeff;
    }

    /// <summary>
    /// Width fraction for the side move, read from Y_JUSTIFICATION: 1 or 2 gives 0, 3 gives −0.5,
    /// anything else (including 0) gives 0.5. For b = 0.4 that is a move of 0, −0.2 or 0.2 along
    /// the side vector, before the rotation in RecalculatePointForBeamLocation.
    /// </summary>
    public static double GetBeamSideMoveCoef(Element e)
    {
      double valueHCoeff = 0;
      if (ParameterUtilsAc.GetParameter(e, BuiltInParameter.Y_JUSTIFICATION) != null)
      {
        // The local keeps its Z name but holds the Y justification value.
        int valueJustificationZ = ParameterUtilsAc.GetParameterValueAsInteger(e, BuiltInParameter.Y_JUSTIFICATION, 0);
        if (valueJustificationZ == 1 || valueJustificationZ == 2)
        {
          valueHCoeff = 0;
        }
        else if (valueJustificationZ == 3)
        {
          valueHCoeff = -0.5;
        }
        else
          valueHCoeff = 0.5;
      }
      return valueHCoeff;
    }
    /// <summary>
    /// Выдает верхнюю линию балки
    /// </summary>
    /// <param name="beam"></param>
    /// <returns></returns>
    public static Line GetTopBoundLine(Autodesk.Revit.ApplicationServices.Application oApplication, FamilyInstance beam)
    {
      // Only a straight location line produces a result. Missing locations, point locations and
      // arcs return null, as do failures in the catch.
      try
      {
        if (beam.Location == null)
        {
          return null;
        }

        Location l = beam.Location;
        if (l is not LocationCurve)
        {
          return null;
        }

        LocationCurve lc = l as LocationCurve;
        if (lc.Curve is not Line)
        {
          return null;
        }

        Line oBaseLine = lc.Curve as Line;

        // Both ends are raised by the same valueZ, so the top line stays parallel to the location
        // line.
        XYZ p1 = oBaseLine.GetEndPoint(0);
        XYZ p2 = oBaseLine.GetEndPoint(1);

        double valueZ = 0;
        // Uses the instance-first GetBeamH, which does not try custom, extrusion or "height"
        // names.
        var beamH = GetBeamH(beam);
        // get_Parameter returns null when the parameter is absent. AsInteger then throws, and the
        // method ends in the catch with null.
        int justification = beam.get_Parameter(BuiltInParameter.BEAM_V_JUSTIFICATION).AsInteger();

        switch (justification)
        {
          case 0://CoordinateJustification_Bottom = 0
            valueZ = 0;
            break;
          case 1://CoordinateJustification_Center = 1
            valueZ = beamH / 2;
            break;
          case 2://CoordinateJustification_Top = 2
            valueZ = beamH;
            break;
          // The top elevation is divided by the cosine of the slope to turn a vertical distance
          // into one along the sloped section. Example: slope 30°, value 1 → 1 / 0.866 ≈ 1.155.
          // Slopes under 0.001 rad skip the division.
          case 3://CoordinateJustification_Custom = 3
            var valueC = beam.get_Parameter(BuiltInParameter.STRUCTURAL_ELEVATION_AT_TOP);
            if (valueC != null)
            {
              valueZ = valueC.AsDouble();
              // Below 0.001 rad the cosine is treated as 1.
              double angle = beam.GetAngleWithHorizontalPlain();
              if (System.Math.Abs(angle) > 0.001)
                valueZ /= System.Math.Cos(angle);
            }
            break;

        }


        Line oLine = LineUtils.NewLineBound(new XYZ(p1.X, p1.Y, p1.Z + valueZ), new XYZ(p2.X, p2.Y, p2.Z + valueZ));


        //если балка с наклоном, проверим срезы балки с возможными фундаментами,на которые балка налягает.
        //если они есть и они выше одной из точек, рассчитаем нижнюю точку линии для безопасного осмотра доступных элементов
        if (System.Math.Abs(ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(beam, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE)) > 0.001)
        {
          // When the section is rotated, a vertical unbounded line through the top line's midpoint
          // is intersected with the beam, and the nearest hit sets a vertical shift of the whole
          // line. Example: midpoint Z 10, nearest hit Z 9.6 → dist 0.4, so both ends drop by
          // 0.401.
          XYZ xyMiddle = oLine.GetLineMiddle();

          var oAxisZ = LineUtils.NewLineUnbound(xyMiddle, new XYZ(0, 0, 1));
          List<Face> intersectingFaces = null;

          // Hits are sorted by distance from the midpoint. FirstOrDefault is null when the beam
          // geometry is not hit at all.
          var intersectionPoints = IntersectionUtils.GetIntersections(oAxisZ, beam, ref intersectingFaces)
                                                      .Select(point => new { point, dist = xyMiddle.DistanceTo(point) })
                                                      .OrderBy(b => b.dist)
                                                      .Select(b => new { b.dist, b.point })
                                                      .FirstOrDefault();

          XYZ p11 = null;
          XYZ p22 = null;

          // A hit below the midpoint lowers the line by the distance plus 0.001.
          if (intersectionPoints != null && intersectionPoints.point != null && xyMiddle.Z - intersectionPoints.point.Z > 0)
          {
            p11 = new XYZ(oLine.GetEndPoint(0).X, oLine.GetEndPoint(0).Y, oLine.GetEndPoint(0).Z - (intersectionPoints.dist + 0.001));
            p22 = new XYZ(oLine.GetEndPoint(1).X, oLine.GetEndPoint(1).Y, oLine.GetEndPoint(1).Z - (intersectionPoints.dist + 0.001));
          }
          else if (intersectionPoints != null)
          {
            // A hit at or above the midpoint raises the line by the same amount instead.
            p11 = new XYZ(oLine.GetEndPoint(0).X, oLine.GetEndPoint(0).Y, oLine.GetEndPoint(0).Z + (intersectionPoints.dist + 0.001));
            p22 = new XYZ(oLine.GetEndPoint(1).X, oLine.GetEndPoint(1).Y, oLine.GetEndPoint(1).Z + (intersectionPoints.dist + 0.001));
          }
          else
          {
            // With no hit, the line is only nudged up by 0.001.
            p11 = new XYZ(oLine.GetEndPoint(0).X, oLine.GetEndPoint(0).Y, oLine.GetEndPoint(0).Z + 0.001);
            p22 = new XYZ(oLine.GetEndPoint(1).X, oLine.GetEndPoint(1).Y, oLine.GetEndPoint(1).Z + 0.001);
          }
          // The replacement line keeps the X and Y of the unrotated top line.
          oLine = LineUtils.NewLineBound(p11, p22);
        }
        return oLine;

      }
      catch (System.Exception)
      {
      }
      return null;
    }

    /// <summary>
    /// Fills Width and Height from framing section parameters in three stages. First the instance's
    /// STRUCTURAL_SECTION_WIDTH/DEPTH, falling back to the COMMON variants when missing or zero.
    /// Then the same pair on the symbol while a value is still below 0.001. Last, the name lists of
    /// GetWidthByName/GetHeightByName, but only when the final Parameter reference is null. The ref
    /// values are overwritten only when a double parameter is found, so the caller's initial values
    /// survive otherwise.
    /// </summary>
    public static void GetWidthAndHeight(FamilyInstance oFamilyInstance, ref double Width, ref double Height)
    {

      // The instance is read before the symbol here, unlike the type-first GetH/GetB.
      Parameter oParameterWidth = ParameterUtilsAc.GetParameter(oFamilyInstance, BuiltInParameter.STRUCTURAL_SECTION_WIDTH);
      Parameter oParameterHeight = ParameterUtilsAc.GetParameter(oFamilyInstance, BuiltInParameter.STRUCTURAL_SECTION_DEPTH);

      // A zero value is treated like a missing parameter, so a section that reports 0 for depth
      // still gets its common height.
      if (oParameterWidth == null || (oParameterWidth != null && oParameterWidth.AsDouble().IsDoublesEqual(0)))
      {
        oParameterWidth = ParameterUtilsAc.GetParameter(oFamilyInstance, BuiltInParameter.STRUCTURAL_SECTION_COMMON_WIDTH);
      }
      if (oParameterHeight == null || (oParameterHeight != null && oParameterHeight.AsDouble().IsDoublesEqual(0)))
      {
        oParameterHeight = ParameterUtilsAc.GetParameter(oFamilyInstance, BuiltInParameter.STRUCTURAL_SECTION_COMMON_HEIGHT);
      }

      if (oParameterWidth != null && oParameterWidth.StorageType == StorageType.Double)
      {
        Width = oParameterWidth.AsDouble();
      }

      if (oParameterHeight != null && oParameterHeight.StorageType == StorageType.Double)
      {
        Height = oParameterHeight.AsDouble();
      }

      // The symbol stage runs only for sizes still under 0.001. Sizes already found on the
      // instance are kept.
      if (oFamilyInstance.Symbol != null)
      {
        if (Math.Abs(Width) < 0.001)
        {
          oParameterWidth = ParameterUtilsAc.GetParameter(oFamilyInstance.Symbol, BuiltInParameter.STRUCTURAL_SECTION_WIDTH);
          if (oParameterWidth == null || (oParameterWidth != null && oParameterWidth.AsDouble().IsDoublesEqual(0)))
          {
            oParameterWidth = ParameterUtilsAc.GetParameter(oFamilyInstance.Symbol, BuiltInParameter.STRUCTURAL_SECTION_COMMON_WIDTH);
          }

          if (oParameterWidth != null && oParameterWidth.StorageType == StorageType.Double)
          {
            Width = oParameterWidth.AsDouble();
          }
        }

        if (Math.Abs(Height) < 0.001)
        {
          oParameterHeight = ParameterUtilsAc.GetParameter(oFamilyInstance.Symbol, BuiltInParameter.STRUCTURAL_SECTION_DEPTH);
          if (oParameterHeight == null || (oParameterHeight != null && oParameterHeight.AsDouble().IsDoublesEqual(0)))
          {
            oParameterHeight = ParameterUtilsAc.GetParameter(oFamilyInstance.Symbol, BuiltInParameter.STRUCTURAL_SECTION_COMMON_HEIGHT);
          }

          if (oParameterHeight != null && oParameterHeight.StorageType == StorageType.Double)
          {
            Height = oParameterHeight.AsDouble();
          }
        }
      }


      // The name-based fallback depends on the parameter reference, not on the value. A parameter
      // that exists but holds 0 never reaches it.
      if (oParameterWidth == null)
      {
        Width = GetWidthByName(oFamilyInstance);
      }

      if (oParameterHeight == null)
      {
        Height = GetHeightByName(oFamilyInstance);
      }
    }

    /// <summary>
    /// Splits the mlWidth resource string on ';' into candidate names and returns the first
    /// double-typed parameter, searching the instance over all names before the symbol. It returns
    /// 0 when nothing matches.
    /// </summary>
    public static double GetWidthByName(FamilyInstance oFamilyInstance)
    {
      // The resource is split again on each call, so edits to the resource change the candidates
      // without code changes.
      string[] mlWidthList = Properties.Resources.mlWidth.Split(';');
      foreach (var ml in mlWidthList)
      {
        var oParameter = ParameterUtilsAc.GetParameter(oFamilyInstance, ml);
        if (oParameter != null && oParameter.StorageType == StorageType.Double)
        {
          return oParameter.AsDouble();
        }
      }

      // The symbol pass starts only after every name has failed on the instance, so an instance
      // match under a later name beats a symbol match under an earlier one.
      foreach (var ml in mlWidthList)
      {
        var oParameter = ParameterUtilsAc.GetParameter(oFamilyInstance.Symbol, ml);
        if (oParameter != null && oParameter.StorageType == StorageType.Double)
        {
          return oParameter.AsDouble();
        }
      }

      return 0;
    }

    /// <summary>
    /// Height counterpart of GetWidthByName, using the mlHeight resource with the same
    /// instance-then-symbol order and the same 0 on a miss.
    /// </summary>
    public static double GetHeightByName(FamilyInstance oFamilyInstance)
    {
      string[] mlHeightList = Properties.Resources.mlHeight.Split(';');
      foreach (var ml in mlHeightList)
      {
        var oParameter = ParameterUtilsAc.GetParameter(oFamilyInstance, ml);
        if (oParameter != null && oParameter.StorageType == StorageType.Double)
        {
          return oParameter.AsDouble();
        }
      }

      foreach (var ml in mlHeightList)
      {
        var oParameter = ParameterUtilsAc.GetParameter(oFamilyInstance.Symbol, ml);
        if (oParameter != null && oParameter.StorageType == StorageType.Double)
        {
          return oParameter.AsDouble();
        }
      }

      return 0;
    }

    /// <summary>
    /// Returns the instance-first B when GetBeamTransformedWay gives true, and H otherwise. For a
    /// member whose section is turned or which is a column or brace, the height reading therefore
    /// stands in for the width.
    /// </summary>
    public static double GetBeamBTransformed(this Element oBeam)
    {
      double retValue = 0;
      // Evaluated outside the try. It catches its own errors, so the swap decision always comes
      // back, with true as the default.
      bool isTransformWayFromBtoH = GetBeamTransformedWay(oBeam);
      try
      {
        if (isTransformWayFromBtoH)
        {

          retValue = GetBeamB(oBeam);
        }
        else
        {
          retValue = GetBeamH(oBeam);
        }
      }
      catch (System.Exception)
      {
      }
      return retValue;
    }

    /// <summary>
    /// Если это балка, поставленная на 90 градусов иначе также H это
    /// B является параметром нах высоту балки
    /// H - ширина
    /// </summary>
    /// <param name="oBeam"></param>
    /// <returns></returns>
    public static double GetBeamHTransformed(Element oBeam)
    {
      // Mirror of GetBeamBTransformed: H when the way is true, B when false, so the two methods
      // always return different parameters of the same pair.
      double retValue = 0;
      bool isTransformWayFromBtoH = GetBeamTransformedWay(oBeam);
      try
      {
        if (isTransformWayFromBtoH)
        {
          retValue = GetBeamH(oBeam);
        }
        else
        {
          retValue = GetBeamB(oBeam);
        }
      }
      catch (System.Exception)
      {
      }
      return retValue;
    }

    /// <summary>
    /// Starts from true and inverts once for column or bracing usage, and once more when the
    /// bend-direction angle is more than 15° away from both 0 and π. Example: beam at 90° → false;
    /// column at 90° → inverted twice → true; beam at 170° → |π − 170°| = 10°, inside the window,
    /// so it stays true.
    /// </summary>
    public static bool GetBeamTransformedWay(Element oBeam)
    {
      bool isTransformWayFromBtoH = true;
      try
      {
        FamilyInstance beam = oBeam as FamilyInstance;
        if (beam != null)
        {


          // Columns and braces carry their section turned relative to beams, so their default is
          // reversed before the angle test.
          if (beam.StructuralUsage == StructuralInstanceUsage.Column
          || beam.StructuralUsage == StructuralInstanceUsage.Bracing
            )
          {
            isTransformWayFromBtoH = !isTransformWayFromBtoH;
          }

          // Unboxing a null parameter value to double throws. The catch then returns the result
          // after the usage step only.
          double valueRotate = (double)ParameterUtilsAc.GetParameterValue(beam, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);

          // 15° in radians is π/12 ≈ 0.2618. Angles within that of 0 or of π count as unturned.
          if (!(Math.Abs(valueRotate) <= ((15 * Math.PI) / 180))
            &&
            !(Math.Abs(Math.PI - valueRotate) <= ((15 * Math.PI) / 180))
            )
          {
            isTransformWayFromBtoH = !isTransformWayFromBtoH;
          }
        }
      }
      catch (System.Exception)
      {
      }
      return isTransformWayFromBtoH;
    }

    /// <summary>
    /// Проверка, есть ли коллинеарность между линией высматривания и линией балки, на которую мы налетели потенциально
    /// </summary>
    /// <param name="oLine"></param>
    /// <param name="beam"></param>
    /// <returns></returns>
    public static bool CheckLocationLineColinearityWithBeamLocationLine(Line oLine, Element beam)
    {
      // Gives true when the beam has no straight location line to compare, so point-less or
      // arc-located elements count as collinear. Otherwise it gives IsCollinearCurves between the
      // two lines. Any exception gives false.
      bool isFirstIntersectionFaceColinear = false;
      try
      {
        // Vertical point-placed instances get a synthetic line from GetLocationCurveForBeam, so
        // they are tested too.
        var line = GetLocationCurveForBeam(beam);

        if (line != null)
        {
          isFirstIntersectionFaceColinear = oLine.IsCollinearCurves(line);
        }
        else
        {
          isFirstIntersectionFaceColinear = true;
        }
      }
      catch
      { }
      return isFirstIntersectionFaceColinear;
    }

    public static Line GetLocationCurveForBeam(Element beam)
    {
      Line bm = null;
      try
      { // Line or Curve 

        if (beam.Location != null)
        {
          if (beam.Location is LocationCurve)
          {
            bm = (beam.Location as LocationCurve).Curve as Line;
          }
          else if (beam is FamilyInstance && beam.Location is LocationPoint)
          {
            //В случае балки поставленной вертикально, искуственно предположим, что такая линия верх или низ существует
            var inst = beam as FamilyInstance;
            if (inst != null)
            {
              Transform newTransform = inst.GetTransform();
              if (newTransform != null)
              {
                var p1 = (beam.Location as LocationPoint).Point;
                // The length 3 only needs to exceed the line tolerance. Callers use the direction
                // and the start point, not the end.
                var p2 = newTransform.BasisZ * 3 + p1;
                bm = LineUtils.NewLineBound(p1, p2);
              }
            }
          }
        }
      }
      catch
      { }
      return bm;
    }

    public static XYZ GetBeamLocationLineVector(Element beam)
    {
      // Direction of the line from GetLocationCurveForBeam, so it depends on the same
      // straight-line or point-location rules.
      return GetLocationCurveForBeam(beam).GetVectorOfCurve();
    }

    public static XYZ GetBeamLocationLineVectorPositive(Element beam)
    {
      // Same line, with the direction normalised to the positive sense by the extension.
      // GetSideVectors relies on this so the height vector keeps a consistent sign.
      return GetLocationCurveForBeam(beam).GetVectorOfCurveByToPositiveDirection();
    }

    /// <summary>
    /// Appends the two faces of the beam nearest to the line's ends, with their intersection
    /// points, to the caller's lists; it never clears them. Both lists must already exist, or the
    /// Add calls throw into the silent catch. The transform from the first method is stored with
    /// each face so callers can map face geometry into model space. The fallback route stores a
    /// null transform.
    /// </summary>
    public static void GetOuterIntersectionDataFromBeam(UIApplication _uiApp, Element beam, Line oLine, ref List<XYZ> outerIntersectionPoints, ref List<Tuple<Face, Transform>> outerFaces)
    {
      try
      {
        Transform trans = null;

        List<Face> intersectingFaces = null;
        // The EPP method returns points and fills intersectingFaces and trans by reference. At
        // least two points are needed to form an entry–exit pair.
        List<XYZ> intersectionFaces = IntersectionUtils.FindIntersectionsMethodEPP(oLine, beam, ref intersectingFaces, _uiApp.ActiveUIDocument.Document.Application, ref trans);
        if (intersectionFaces != null && intersectionFaces.Count > 1)
        {
          List<Tuple<Face, XYZ>> faceXyzTupleList = new List<Tuple<Face, XYZ>>();
          for (int i = 0; i < intersectionFaces.Count; i++)
          {
            // Faces and points are paired by index, which assumes the helper fills both lists in
            // the same order.
            faceXyzTupleList.Add(new Tuple<Face, XYZ>(intersectingFaces[i], intersectionFaces[i]));
          }
          // Results are added only when exactly two nearest faces come back. Any other count
          // leaves the caller's lists unchanged.
          faceXyzTupleList = FaceUtils.FindNearestFacesToLineEndPoints(oLine, faceXyzTupleList);
          if (faceXyzTupleList != null && faceXyzTupleList.Count == 2)
          {
            {
              outerFaces.Add(new Tuple<Face, Transform>(faceXyzTupleList[0].Item1, trans));
              outerIntersectionPoints.Add(faceXyzTupleList[0].Item2);
            }
            {
              outerFaces.Add(new Tuple<Face, Transform>(faceXyzTupleList[1].Item1, trans));
              outerIntersectionPoints.Add(faceXyzTupleList[1].Item2);
            }
          }
        }
        else
        {
          //если не нашлись пересечения, поищем другим способом
          List<Face> facesAll = FaceUtils.GetFacesAll(beam);
          // The fallback intersects the line with every face of the beam when the first method
          // finds fewer than two hits.
          if (facesAll != null && facesAll.Count > 1)
          {
            List<Tuple<Face, XYZ>> tup = IntersectionUtils.GetIntersectingFaces(oLine, facesAll);
            if (tup != null && tup.Count > 1)
            {
              tup = FaceUtils.FindNearestFacesToLineEndPoints(oLine, tup);
              if (tup != null && tup.Count == 2)
              {
                // Face order matches FindNearestFacesToLineEndPoints, so index 0 and 1 end up in
                // the same positions in both output lists.
                outerFaces.Add(new Tuple<Face, Transform>(tup[0].Item1, null));
                outerIntersectionPoints.Add(tup[0].Item2);
                outerFaces.Add(new Tuple<Face, Transform>(tup[1].Item1, null));
                outerIntersectionPoints.Add(tup[1].Item2);
              }
            }
          }
        }
      }
      catch
      { }
    }

    /// <summary>
    /// Получить значение толщины стенки балки
    /// </summary>
    /// <param name="beam"></param>
    /// <returns></returns>
    public static double GetTF(Element beam)
    {
      // Wraps GetBeamTF and discards the Parameter. A null beam gives 0 without calling it.
      if (beam != null)
      {
        Parameter oTw;
        return GetBeamTF(beam, out oTw);        
      }
      return 0;
    }

    /// <summary>
    /// Получить значение ширины балки
    /// </summary>
    /// <param name="beam"></param>
    /// <returns></returns>
    /// <summary>Sets how far the member reaches past the start of its location line (Revit's start extension).</summary>
    public static void SetStartExtension(this FamilyInstance beam, double extension)
    {
        // Writes START_EXTENSION in internal units, and does nothing for a null beam, a missing
        // parameter or a read-only one. The caller must have a transaction open for the Set to
        // succeed.
        Parameter p = beam?.get_Parameter(BuiltInParameter.START_EXTENSION);
        if (p != null && !p.IsReadOnly)
            p.Set(extension);
    }

    /// <summary>Sets how far the member reaches past the end of its location line (Revit's end extension).</summary>
    public static void SetEndExtension(this FamilyInstance beam, double extension)
    {
        // END_EXTENSION counterpart of SetStartExtension, with the same silent no-op cases.
        Parameter p = beam?.get_Parameter(BuiltInParameter.END_EXTENSION);
        if (p != null && !p.IsReadOnly)
            p.Set(extension);
    }

    /// <summary>
    /// Value of the type-first width chain, with the parameter and origin flag discarded. A null
    /// element gives 0.
    /// </summary>
    public static double GetB(this Element beam)
    {
      if (beam != null)
      {
        Parameter h;
        // ищем вначале у типоразмера 
        //потому что у типоразмера есть конкретика, а у экземпляра может лежать что попало
        return GetBeamB(beam, out h, out bool IsFromTypeParameter);
      }
      return 0;
    }

    /// <summary>
    /// Получить значение ширины балки 
    /// </summary>
    /// <param name="beam"></param>
    /// <param name="isFromTypeParameter">параметр взят из типоразмера</param>
    /// <returns></returns>
    public static double GetB(Element beam, out bool isFromTypeParameter)
    {
      // Preset to true so a null beam reports a type origin, as the overload itself does before
      // searching.
      isFromTypeParameter = true;
      if (beam != null)
      {
        Parameter b;
        return GetBeamB(beam, out b, out isFromTypeParameter);
      }
      return 0;
    }
    /// <summary>
    /// Получить значение высоты балки
    /// </summary>
    /// <param name="beam"></param>
    /// <returns></returns>
    public static double GetH(this Element beam)
    {
      // Value of the type-first height chain. RecalculateBeamPoint and GetCenterline1 rely on it,
      // so its name order decides their offsets.
      if (beam != null)
      {
        Parameter h;
        // ищем вначале у типоразмера 
        //потому что у типоразмера есть конкретика, а у экземпляра может лежать что попало
        return GetBeamH(beam, out h, out bool IsFromTypeParameter);
      }
      return 0;
    }
    /// <summary>
    /// Получить значение высоты балки 
    /// </summary>
    /// <param name="beam"></param>
    /// <param name="isFromTypeParameter">параметр взят из типоразмера</param>
    /// <returns></returns>
    public static double GetH(Element beam, out bool isFromTypeParameter)
    {
      // A null beam returns 0 with the flag left true, the same as a beam whose lookups all fail
      // before the instance stage.
      isFromTypeParameter = true;
      if (beam != null)
      {
        Parameter h;
        return GetBeamH(beam, out h, out isFromTypeParameter);
      }
      return 0;
    }

    /// <summary>
    /// Returns the Parameter the type-first width chain read from. Setting it can change a type
    /// parameter and so affect every instance of that type.
    /// </summary>
    public static Parameter GetBParameter(Element beam)
    {
      Parameter b = null;
      if (beam != null)
      {
        // ищем вначале у типоразмера 
        //потому что у типоразмера есть конкретика, а у экземпляра может лежать что попало
        GetBeamB(beam, out b, out bool IsFromTypeParameter);
      }
      return b;
    }

    /// <summary>
    /// Height counterpart of GetBParameter. It is null when the chain finds nothing, even though
    /// GetH returns 0 in that case.
    /// </summary>
    public static Parameter GetHParameter(Element beam)
    {
      Parameter h = null;
      if (beam != null)
      {
        // ищем вначале у типоразмера 
        //потому что у типоразмера есть конкретика, а у экземпляра может лежать что попало
        GetBeamH(beam, out h, out bool IsFromTypeParameter);
      }
      return h;
    }

    /// <summary>
    /// Leaves the beam in the flipped-facing state. It returns true when already flipped, the
    /// result of flipFacing when a flip was needed, and false when the beam cannot flip or anything
    /// throws. The rightDir argument is not read.
    /// </summary>
    public static bool FlipFacingIfNeeded(FamilyInstance beam, XYZ rightDir = null)
    {
      bool isFlipSucceed = false;
      try
      {
        // CanFlipFacing is checked first because flipFacing throws on families that do not allow
        // it.
        if (beam != null && beam.CanFlipFacing)
        {
          isFlipSucceed = true;
          // A beam already flipped is left alone, so repeated calls are idempotent.
          if (!beam.FacingFlipped)
          {
            isFlipSucceed = beam.flipFacing();
          }
        }
      }
      catch
      { }
      return isFlipSucceed;
    }

    /// <summary>
    /// Leaves the beam unflipped. It returns true only when a flip was actually done, so an already
    /// unflipped beam returns false, unlike FlipFacingIfNeeded, which returns true when nothing
    /// needed doing.
    /// </summary>
    public static bool UnFlipFacingIfNeeded(FamilyInstance beam)
    {
      bool isFlipSucceed = false;
      try
      {
        if (beam != null && beam.CanFlipFacing)
        {
          if (beam.FacingFlipped)
          {
            isFlipSucceed = beam.flipFacing();
          }
        }
      }
      catch
      { }
      return isFlipSucceed;
    }

    /// <summary>
    /// Toggles the facing once on every call, whatever its current state. It returns false when
    /// flipping is not allowed or throws.
    /// </summary>
    public static bool FlipFacing(FamilyInstance beam)
    {
      bool isFlipSucceed = false;
      try
      {
        if (beam != null && beam.CanFlipFacing)
        {
          isFlipSucceed = beam.flipFacing();
        }
      }
      catch
      { }
      return isFlipSucceed;
    }

    /// <summary>
    /// Places one beam of the chosen type above a point-placed opening. Z = opening point Z +
    /// opening height + beam height − level elevation. Example: Z 3, height 7, beam H 0.5, level at
    /// 0 → 10.5. The element must have a LocationPoint and a level, because neither is
    /// null-checked.
    /// </summary>
    public static FamilyInstance _CreateBeam(UIApplication uiApp, FamilyInstance element, FamilySymbol optimalBeam)
    {
      double elementWidth = 0;
      double elementHeight = 0;
      // Only the height is used. The width is read because the helper fills both values.
      BeamUtils.GetWidthAndHeight(element, ref elementWidth, ref elementHeight);

      LocationPoint lp = element.Location as LocationPoint;
      Level level = LevelUtils.Level(element);
      // The level elevation is subtracted so the Z value passed on is relative to the level the
      // instance is created on.
      XYZ insertionPoint = new XYZ(lp.Point.X, lp.Point.Y, lp.Point.Z + elementHeight + BeamUtils.GetBeamH(optimalBeam) - level.Elevation);

      // The new instance is created as a structural Beam. Rotation and sideways placement follow
      // in _RotateBeam and _MoveBeam.
      return CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, insertionPoint, optimalBeam, level, Autodesk.Revit.DB.Structure.StructuralType.Beam);
    }

    /// <summary>
    /// Places one beam at the midpoint of a curtain wall's straight location line. Its height is
    /// mid Z + "Unconnected Height" + beam H + base offset − level elevation. The wall must have
    /// that named parameter and a straight location line.
    /// </summary>
    public static FamilyInstance CreateCurtainBeam(UIApplication uiApp, Wall curtainWall, FamilySymbol optimalCurtainBeam)
    {
      double elementHeight = 0;
      // A missing "Unconnected Height" parameter throws here, because AsDouble is called directly
      // on the lookup result.
      elementHeight = ParameterUtilsAc.GetParameter(curtainWall, "Unconnected Height").AsDouble();
      double curtainWallOffset = curtainWall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();

      XYZ centerXYZ = ((curtainWall.Location as LocationCurve).Curve as Line).GetLineMiddle();
      Level level = LevelUtils.Level(curtainWall);
      // The base offset is added because the wall's location line sits at the level, not at the
      // wall's actual base.
      centerXYZ = new XYZ(centerXYZ.X, centerXYZ.Y, centerXYZ.Z + elementHeight + BeamUtils.GetBeamH(optimalCurtainBeam) + curtainWallOffset - level.Elevation);

      return CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, centerXYZ, optimalCurtainBeam, level, Autodesk.Revit.DB.Structure.StructuralType.Beam);
    }

    /// <summary>
    /// Turns a beam so its facing matches direction, measured as a counterclockwise angle about
    /// world Z. The first rotation is about the beam's own location line; if the facing still
    /// misses, a second rotation about a vertical axis through the start point finishes it. Angles
    /// below 0.001 or equal to 2π count as already aligned.
    /// </summary>
    public static void RotateBeamByVector(FamilyInstance fi, XYZ direction)
    {
      if (fi != null)
      {
        // Regeneration makes FacingOrientation reflect pending edits before the angle is measured.
        DocumentRefreshUtils.RegenerateDocument(fi.Document);

        // AngleOnPlaneTo gives a value in [0, 2π) measured in the plane normal to BasisZ, so only
        // the horizontal part of the facing matters.
        double angleCur = (fi.FacingOrientation).AngleOnPlaneTo(direction, XYZ.BasisZ);
        if (angleCur > 0.001 && !angleCur.IsDoublesEqual(2 * Math.PI))
        {
          // The cast requires a straight location line. An arc gives null, and the rotation call
          // would then fail.
          Line line = LocationUtils.GetLocationCurveCurve(fi) as Line;
          ElementTransformUtils.RotateElement(fi.Document, fi.Id, line, angleCur);
          DocumentRefreshUtils.RegenerateDocument(fi.Document);

          // Measured again after regenerating, because rotating about a sloped location line may
          // leave a horizontal mismatch.
          angleCur = (fi.FacingOrientation).AngleOnPlaneTo(direction, XYZ.BasisZ);
          if (angleCur > 0.001 && !angleCur.IsDoublesEqual(2 * Math.PI))
          {
            // Unbound vertical axis through the start point of the updated location curve.
            line = LineUtils.NewLineUnbound(LocationUtils.GetLocationCurveCurve(fi).GetEndPoint(0), XYZ.BasisZ);
            ElementTransformUtils.RotateElement(fi.Document, fi.Id, line, angleCur);
            DocumentRefreshUtils.RegenerateDocument(fi.Document);
          }
        }
      }
    }

    /// <summary>
    /// Rotates the beam about a vertical axis through the opening's location point, by an angle
    /// picked from the sign of the opening's facing X. With positive X the angle between the
    /// facings is taken and π added; otherwise the angle to the facing with X negated, then
    /// reversed, is used. Example: opening facing (1,0,0), beam facing (1,0,0) → 0 + π = π.
    /// </summary>
    public static void _RotateBeam(UIApplication uiApp, FamilyInstance element, FamilyInstance beam)
    {
      LocationPoint lpElement = element.Location as LocationPoint;

      double angleBetween = 0;
      // AngleTo is unsigned in [0, π], so the sign test on X decides between the two formulas.
      if (element.FacingOrientation.X > 0)
      {
        angleBetween = beam.FacingOrientation.AngleTo(element.FacingOrientation);
        angleBetween += Math.PI;
      }
      else
      {
        // Negating X and then the whole vector gives (fx, −fy, 0), a reflection across the X axis.
        XYZ elementHand = new XYZ(-element.FacingOrientation.X, element.FacingOrientation.Y, 0);
        angleBetween = beam.FacingOrientation.AngleTo(-elementHand);
      }

      // The axis runs from the point one unit straight down, so its direction is −Z.
      Line line = LineUtils.NewLineBound(lpElement.Point, lpElement.Point - new XYZ(0, 0, 1));
      TransformationUtils.RotateElement(uiApp.ActiveUIDocument.Document, beam.Id, line, angleBetween);
    }
    /// <summary>
    /// Shifts the beam along the host wall's orientation from the wall centre to the centre of its
    /// first structure layer, plus offdist. Nothing happens unless the host is a wall with a
    /// compound structure that contains a Structure layer. Example: layers 0.2 finish, 0.5
    /// structure, 0.1 → total 0.8, distance to core centre 0.2 + 0.25 = 0.45, shift 0.4 − 0.45 =
    /// −0.05 plus offdist.
    /// </summary>
    static public void _MoveBeam(UIApplication uiApp, FamilyInstance element, FamilyInstance beam, double offdist)
    {
      Wall wall = element.Host as Wall;
      bool isCoreFound = false;
      if (wall != null)
      {
        CompoundStructure compoundStructure = wall.WallType.GetCompoundStructure();

        if (compoundStructure != null)
        {
          IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
          if (layers != null)
          {
            // This first pass only detects whether any Structure layer exists.
            foreach (CompoundStructureLayer layer in layers)
            {
              if (layer.Function == MaterialFunctionAssignment.Structure)
              {
                isCoreFound = true;
              }
            }

            if (isCoreFound)
            {
              double wallWidth = 0;
              double calcDist = 0;
              bool isd = false;
              // Every layer adds to the total width, but only layers up to the first Structure
              // layer add to calcDist.
              foreach (CompoundStructureLayer layer in layers)
              {
                wallWidth = wallWidth + layer.Width;

                // isd stops accumulation after the first Structure layer, so a second core layer
                // does not count.
                if (!isd)
                {
                  if (layer.Function == MaterialFunctionAssignment.Structure)
                  {

                    // Half of the core width puts calcDist at the core's centre, measured from the
                    // first layer in GetLayers order.
                    calcDist = calcDist + (layer.Width / 2);
                    isd = true;
                  }
                  else
                  {
                    calcDist = calcDist + layer.Width;
                  }
                }
              }

              double offDoublw = 0;
              // Half the wall width minus the distance to the core centre is the offset from the
              // wall centre to the core centre.
              offDoublw = (wallWidth / 2) - calcDist;
              // The move adds offdist, so the pair placement in Insert can push each beam off the
              // core centre by its own amount.
              TransformationUtils.MoveElement(beam, wall.Orientation.Normalize() * (offDoublw + offdist), true);
            }
          }
        }
      }
    }

    /// <summary>
    /// Curtain-wall version of _RotateBeam. It uses the wall's Orientation instead of an opening's
    /// facing and pivots about a vertical axis through the midpoint of the wall line.
    /// </summary>
    public static void RotateCurtainBeam(UIApplication uiApp, Wall curtainWall, FamilyInstance beam)
    {
      Line wallLine = ((curtainWall.Location as LocationCurve).Curve as Line);
      XYZ point = wallLine.GetLineMiddle();
      double angleBetween = 0;
      // Uses the same X-sign split and π addition as _RotateBeam.
      if (curtainWall.Orientation.X > 0)
      {
        angleBetween = beam.FacingOrientation.AngleTo(curtainWall.Orientation);
        angleBetween += Math.PI;
      }
      else
      {
        XYZ elementHand = new XYZ(-curtainWall.Orientation.X, curtainWall.Orientation.Y, 0);
        angleBetween = beam.FacingOrientation.AngleTo(-elementHand);
      }

      Line line = LineUtils.NewLineBound(point, point - new XYZ(0, 0, 1));
      TransformationUtils.RotateElement(uiApp.ActiveUIDocument.Document, beam.Id, line, angleBetween);
    }

    /// <summary>
    /// Places lintel beams. Windows, doors and generic models that are family instances get one or
    /// two beams; curtain walls get one. With fixType the given symbols are the only candidates;
    /// otherwise every symbol of each given symbol's family is a candidate, so two symbols of one
    /// family add its types twice. quantity must parse as a 16-bit integer or Convert throws. For
    /// openings, only 1 and 2 do anything.
    /// </summary>
    public static void Insert(UIApplication uiApp, HashSet<Element> relatedElements, HashSet<FamilySymbol> family, string quantity, string SortOptimization, bool fixType)
    {
      List<FamilySymbol> beams = new List<FamilySymbol>();
      // Convert.ToInt16 accepts only numeric text in the short range. Other text throws
      // FormatException out of the method.
      int quantityInt = System.Convert.ToInt16(quantity);

      if (fixType)
      {
        foreach (var type in family)
        {
          beams.Add(type);
        }

      }
      else
      {
        // ElementInfoUtils.Symbols supplies the family's types. Null or empty results add nothing.
        foreach (var f in family)
        {
          List<FamilySymbol> symbolsOfFamily = ElementInfoUtils.Symbols(f.Family);
          if (!CollectionUtils.IsNullOrEmptyIList(symbolsOfFamily))
          {
            beams.AddRange(symbolsOfFamily);
          }
        }
      }
      foreach (Element element in relatedElements)
      {
        // element.Category is read without a null check, so every related element must have a
        // category.
        if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows || element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors || element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_GenericModel)
        {
          if (element is FamilyInstance)
          {
            FamilyInstance f = element as FamilyInstance;
            FamilySymbol optimalBeam = null;
            FamilySymbol[] optimalBeamArr = new FamilySymbol[2];
            // For quantities other than 1 and 2 both stay empty, and the creation blocks below are
            // skipped.
            if (quantityInt == 1)
            {
              optimalBeam = _FindOptimalBeam(uiApp, f, beams, SortOptimization);
            }
            else if (quantityInt == 2)
            {
              optimalBeamArr = FindOptimalBeamSet(uiApp, f, beams, SortOptimization);
            }

            //#Create beam, or pair beams
            if (quantityInt == 1)
            {
              // The single-beam path starts no transaction of its own, so the caller must already
              // be inside one. The pair path starts its own, so it must run outside a caller's
              // transaction, because Revit does not nest Transactions.
              var newBeam = _CreateBeam(uiApp, f, optimalBeam);
              long fid = f.Id.IntOrLong();
              // The opening's id is stored in the beam's "HostID" parameter, but only when the
              // family defines one.
              Parameter hostIdParameter = ParameterUtilsAc.GetParameter(newBeam, "HostID");
              if (hostIdParameter != null)
              {
                hostIdParameter.Set(fid);

              }
              // Rotation comes before the move so the move uses the beam's final facing. _MoveBeam
              // itself moves along the wall's orientation.
              _RotateBeam(uiApp, f, newBeam);
              _MoveBeam(uiApp, f, newBeam, 0);
            }
            else if (quantityInt == 2)
            {
              FamilyInstance newBeam1;
              FamilyInstance newBeam2;
              // Without a first type there is nothing to place. The continue happens before the
              // transaction starts.
              if (optimalBeamArr[0] == null)
              {
                continue;
              }
              using Transaction transaction = new Transaction(uiApp.ActiveUIDocument.Document, "Insert");
              // A continue after Start leaves without Commit. The using then disposes the started
              // transaction, and Revit rolls it back, so that opening gets no beams.
              transaction.Start();
              // Only one type found: it is placed like the single-beam path, but inside this
              // transaction.
              if (optimalBeamArr[1] == null)
              {
                newBeam1 = _CreateBeam(uiApp, f, optimalBeamArr[0]);
                long hostID = f.Id.IntOrLong();
                Parameter h1p = ParameterUtilsAc.GetParameter(newBeam1, "HostID");
                if (h1p != null)
                {
                  h1p.Set(hostID);

                }
                _RotateBeam(uiApp, f, newBeam1);
                _MoveBeam(uiApp, f, newBeam1, 0);
              }
              else
              {
                // Placing a pair needs a wall host with a compound structure and layers, because
                // the core width sets the spacing.
                Wall wall = f.Host as Wall;
                double core = 0;

                if (wall == null)
                {
                  continue;
                }
                CompoundStructure compoundStructure = wall.WallType.GetCompoundStructure();

                if (compoundStructure == null)
                {
                  continue;
                }
                IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();

                if (layers == null)
                {
                  continue;
                }

                // core is the width of the first Structure layer. It stays 0 if the wall has none.
                foreach (CompoundStructureLayer layer in layers)
                {
                  if (layer.Function == MaterialFunctionAssignment.Structure)
                  {
                    core = layer.Width;
                    break;
                  }
                }

                // Both beams are created at the same point and separated only by the moves below.
                newBeam1 = _CreateBeam(uiApp, f, optimalBeamArr[0]);
                newBeam2 = _CreateBeam(uiApp, f, optimalBeamArr[1]);

                long fid = f.Id.IntOrLong();

                Parameter h1p = ParameterUtilsAc.GetParameter(newBeam1, "HostID");
                if (h1p != null)
                {
                  h1p.Set(fid);
                }
                Parameter h2p = ParameterUtilsAc.GetParameter(newBeam2, "HostID");
                if (h2p != null)
                {
                  h2p.Set(fid);
                }

                _RotateBeam(uiApp, f, newBeam1);
                _RotateBeam(uiApp, f, newBeam2);

                // b is read directly from the types. A type without "b" throws here, inside the
                // open transaction.
                var b1 = ParameterUtilsAc.GetParameter(optimalBeamArr[0], "b").AsDouble();
                var b2 = ParameterUtilsAc.GetParameter(optimalBeamArr[1], "b").AsDouble();
                var sumb = b1 + b2;
                var delta = core - sumb;

                // Equal widths: the beams sit at ±b/2 from the core centre, so their faces meet
                // there. Example b = 0.3 → +0.15 and −0.15.
                if (b1 == b2)
                {
                  _MoveBeam(uiApp, f, newBeam1, b1 / 2);
                  _MoveBeam(uiApp, f, newBeam2, -b1 / 2);
                }
                else if (b1 < b2)
                {
                  // Example core 0.6, b1 0.2, b2 0.4: beam 1 at 0.3 + 0.1 = 0.4, beam 2 at 0.3 −
                  // 0.2 = 0.1 from the core centre.
                  _MoveBeam(uiApp, f, newBeam1, core / 2 + b1 / 2);
                  _MoveBeam(uiApp, f, newBeam2, core / 2 - b2 / 2);
                }
                else if (b1 > b2)
                {
                  // delta = core − (b1 + b2). Example core 0.6, b1 0.4, b2 0.2 → delta 0, so beam
                  // 1 at 0.1 and beam 2 at 0.4.
                  _MoveBeam(uiApp, f, newBeam1, core / 2 - b1 / 2 - delta);
                  _MoveBeam(uiApp, f, newBeam2, core / 2 + b2 / 2 - delta);
                }
              }
              // Commit is reached only when none of the wall checks took a continue.
              transaction.Commit();
            }
          }
        }
        else
        {
          // Elements outside the three opening categories are handled only when they are curtain
          // walls. Everything else is skipped.
          FamilySymbol fs = null;
          if (element is Wall)
          {
            Wall curtainWall = element as Wall;

            if (curtainWall.WallType.Kind == WallKind.Curtain)
            {
              // The chosen type can be null when no type is long enough, and it is passed on
              // unchecked.
              fs = FindCurtainOptimalBeam(uiApp, curtainWall, beams, SortOptimization);
              FamilyInstance cb = CreateCurtainBeam(uiApp, curtainWall, fs);
              RotateCurtainBeam(uiApp, curtainWall, cb);
            }
          }
        }
      }
    }

    /// <summary>
    /// Picks the level with FindLevelByLc, then delegates. A null level makes the delegate return
    /// null.
    /// </summary>
    public static FamilyInstance Insert(Document doc, Curve curve, FamilySymbol BeamType, bool NonStructural = false)
    {
      Level level = FindLevelByLc(doc, curve);
      return Insert(doc, curve, BeamType, level, NonStructural);
    }

    /// <summary>
    /// Walks the document's levels in list order and keeps the last one whose elevation is not
    /// above the curve's lower end. It returns the first level when all are above, and null when
    /// there are none. Example: levels at 0, 10, 20 and a low end at 12 → 0, then 10, then 20 &gt;
    /// 12 stops the loop → level 10. The result is only the level just below if GetDocumentLevels
    /// lists levels in ascending elevation.
    /// </summary>
    public static Level FindLevelByLc(Document doc, Curve lc)
    {
      Level level = null;
      var levelsList = LevelUtils.GetDocumentLevels(doc);
      // The lower end is used so a sloped curve is hosted on the level below its lowest point.
      var valueMinHigh = Math.Min(lc.GetEndPoint(0).Z, lc.GetEndPoint(1).Z);

      foreach (var lev in levelsList)
      {
        //поэтому идем через round
        if (Math.Round(lev.ProjectElevation, 5) > Math.Round(valueMinHigh, 5) && level != null)
        {
          // The level != null test means the first level is always taken, even when it lies above
          // the curve.
          break;
        }
        level = lev;
      }
      return level;
    }

    /// <summary>
    /// Creates a framing instance along curve on the given level. Structural vertical curves keep
    /// their curve. Other structural curves are laid flat at the level, and their end heights come
    /// back through the end elevation parameters. Non-structural instances are flattened too, and
    /// only the start's offset is written to INSTANCE_ELEVATION_PARAM. Returns null for a null
    /// level or a failed creation. Needs an open transaction.
    /// </summary>
    public static FamilyInstance Insert(Document doc, Curve curve, FamilySymbol beamSymbol, Level oBeamLevel, bool NonStructural = false)
    {
      if (oBeamLevel == null)
      {
        return null;
      }

      FamilyInstance beam = null;

      if (!NonStructural)
      {
        // Vertical curves keep their real geometry, because flattening would collapse both ends
        // onto one point.
        if (curve.IsCurveVertical())
        {
          // Created at the curve start, then given the real curve through its LocationCurve below.
          beam = CreateFamilyInstanceUtils.NewFamilyInstance(doc, curve.GetEndPoint(0), beamSymbol, oBeamLevel, Autodesk.Revit.DB.Structure.StructuralType.Beam);
          if (beam == null)
          {
            return null;
          }

          // The reference level is reassigned only when it differs, because setting it to its
          // current value is unnecessary.
          Parameter levelParamater = ParameterUtilsAc.GetParameter(beam, BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);
          if (!levelParamater.IsReadOnly)
          {
            if (levelParamater.AsElementId().IntOrLong() != oBeamLevel.Id.IntOrLong())
            {
              ParameterUtilsAc.SetParameterValue(levelParamater, oBeamLevel.Id);
            }
          }

          // Assigning LocationCurve.Curve replaces the placement geometry. It is skipped when the
          // instance has no curve location.
          LocationCurve lcBeam = LocationUtils.GetLocationCurve(beam);

          if (lcBeam != null)
          {
            lcBeam.Curve = curve;
          }

          Parameter oFirstZParameter = ParameterUtilsAc.GetParameter(beam, BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION);
          Parameter oSecondZParameter = ParameterUtilsAc.GetParameter(beam, BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION);

          // End elevations are offsets from the level. Example: level at 10, curve ends at Z 12
          // and 14 → 2 and 4.
          oFirstZParameter.Set(curve.GetEndPoint(0).Z - oBeamLevel.ProjectElevation);
          oSecondZParameter.Set(curve.GetEndPoint(1).Z - oBeamLevel.ProjectElevation);
        }
        else
        {
          // The location line is rebuilt at the level's elevation, so the slope comes only from
          // the end offsets set below.
          XYZ start = new XYZ(curve.GetEndPoint(0).X, curve.GetEndPoint(0).Y, oBeamLevel.ProjectElevation);
          XYZ end = new XYZ(curve.GetEndPoint(1).X, curve.GetEndPoint(1).Y, oBeamLevel.ProjectElevation);
          Line lc = LineUtils.NewLine(start, end);

          // Creation uses the point overload and gets its line afterwards, as in the vertical
          // branch.
          beam = CreateFamilyInstanceUtils.NewFamilyInstance(doc, curve.GetEndPoint(0), beamSymbol, oBeamLevel, Autodesk.Revit.DB.Structure.StructuralType.Beam);
          if (beam == null)
          {
            return null;
          }

          Parameter levelParamater = ParameterUtilsAc.GetParameter(beam, BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);
          if (!levelParamater.IsReadOnly)
          {
            if (levelParamater.AsElementId().IntOrLong() != oBeamLevel.Id.IntOrLong())
            {
              ParameterUtilsAc.SetParameterValue(levelParamater, oBeamLevel.Id);
            }
          }

          LocationCurve lcBeam = LocationUtils.GetLocationCurve(beam);

          if (lcBeam != null)
          {
            lcBeam.Curve = lc;
          }

          Parameter oFirstZParameter = ParameterUtilsAc.GetParameter(beam, BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION);
          Parameter oSecondZParameter = ParameterUtilsAc.GetParameter(beam, BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION);

          // Null-safe here, unlike the vertical branch, so families without end elevation
          // parameters keep the flat line.
          oFirstZParameter?.Set(curve.GetEndPoint(0).Z - oBeamLevel.ProjectElevation);
          if (oSecondZParameter != null)
          {
            oSecondZParameter.Set(curve.GetEndPoint(1).Z - oBeamLevel.ProjectElevation);
          }
        }
      }
      else
      {
        // Flattened endpoints at the level elevation, as in the structural sloped branch.
        XYZ start0 = new XYZ(curve.GetEndPoint(0).X, curve.GetEndPoint(0).Y, oBeamLevel.ProjectElevation);
        XYZ end1 = new XYZ(curve.GetEndPoint(1).X, curve.GetEndPoint(1).Y, oBeamLevel.ProjectElevation);
        Line lc = LineUtils.NewLine(start0, end1);

        // Unlike the structural branches, the instance is created directly from the curve, then
        // its location is replaced with the flat line.
        beam = CreateFamilyInstanceUtils.NewFamilyInstance(doc, curve, beamSymbol, oBeamLevel, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);

        if (beam == null)
        {
          return null;
        }

        Parameter levelParamater = ParameterUtilsAc.GetParameter(beam, BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);
        if (!levelParamater.IsReadOnly)
        {
          if (levelParamater.AsElementId().IntOrLong() != oBeamLevel.Id.IntOrLong())
          {
            ParameterUtilsAc.SetParameterValue(levelParamater, oBeamLevel.Id);
          }
        }

        LocationCurve lcBeam = LocationUtils.GetLocationCurve(beam);

        if (lcBeam != null)
        {
          lcBeam.Curve = lc;
        }

        // Only the start point's height becomes the elevation offset. The end's Z is not carried
        // into this instance.
        Parameter oFirstZParameter = ParameterUtilsAc.GetParameter(beam, BuiltInParameter.INSTANCE_ELEVATION_PARAM);

        oFirstZParameter.Set(curve.GetEndPoint(0).Z - oBeamLevel.ProjectElevation);
      }
      return beam;
    }

    /// <summary>
    /// Picks the curtain-beam type with the smallest non-negative slack, where slack = type
    /// "Length" − wall "Length" − 2 × "MinSupport". Example: wall 10, types (11, 0.4) → 0.2 and
    /// (12, 0.5) → 1.0, so the first wins. Returns null when no type is long enough.
    /// SortOptimization is not read.
    /// </summary>
    public static FamilySymbol FindCurtainOptimalBeam(UIApplication uiApp, Wall curtainWall, List<FamilySymbol> list, string SortOptimization)
    {
      FamilySymbol optimalBeam = null;
      // Every type must have "Length" and "MinSupport" parameters, and the wall must have
      // "Length", since AsDouble is called directly.
      double elementLength = ParameterUtilsAc.GetParameter(curtainWall, "Length").AsDouble();

      double minimal = Double.MaxValue;
      foreach (FamilySymbol symbol in list)
      {
        double beamLength = ParameterUtilsAc.GetParameter(symbol, "Length").AsDouble();
        double beamSupport = ParameterUtilsAc.GetParameter(symbol, "MinSupport").AsDouble();
        double delta = beamLength - elementLength - 2 * beamSupport;
        // Strict < keeps the earliest of equally good types.
        if (delta >= 0 && delta < minimal)
        {
          minimal = delta;
          optimalBeam = symbol;
        }
      }

      return optimalBeam;
    }

    /// <summary>
    /// Picks one type for an opening. core is the width of the host wall's first Structure layer (0
    /// without a wall). The required length is the opening width plus 2 × "MinSupport". Mode "W"
    /// chases the width closest to core, with ties broken by the smaller length slack. Mode "L"
    /// chases the smallest length slack. Any other mode string returns null.
    /// </summary>
    public static FamilySymbol _FindOptimalBeam(UIApplication uiApp, FamilyInstance element, List<FamilySymbol> list, string SortOptimization)
    {
      Wall curtainWall = element.Host as Wall;
      double core = 0;

      if (curtainWall != null)
      {
        CompoundStructure compoundStructure = curtainWall.WallType.GetCompoundStructure();

        if (compoundStructure != null)
        {
          IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();

          if (layers != null)
          {
            foreach (CompoundStructureLayer layer in layers)
            {
              if (layer.Function == MaterialFunctionAssignment.Structure)
              {
                core = layer.Width;
                break;
              }
            }
          }
        }
      }

      double elementWidth = 0;
      double elementHeight = 0;
      // Only the width matters for the length check. The height is discarded.
      BeamUtils.GetWidthAndHeight(element, ref elementWidth, ref elementHeight);

      //ищем оптимальную балку
      //рассчитываемые значения
      double minimal = Double.MaxValue;
      // minimalWidth tracks the best |core − b| seen so far, and minimal the best length slack.
      double minimalWidth = Double.MaxValue;
      FamilySymbol optimalBeam = null;
      foreach (FamilySymbol symbol in list)
      {
        // The "b", "Length" and "MinSupport" parameters must exist on every candidate, or AsDouble
        // throws out of the method.
        double beamWidth = ParameterUtilsAc.GetParameter(symbol, "b").AsDouble();
        double beamLength = ParameterUtilsAc.GetParameter(symbol, "Length").AsDouble();
        double beamSupport = ParameterUtilsAc.GetParameter(symbol, "MinSupport").AsDouble();
        // Example: type Length 5, opening width 4, MinSupport 0.3 → 5 − 4 − 0.6 = 0.4, which fits.
        double deltaLength = beamLength - elementWidth - 2 * beamSupport;
        double deltaWidth = core - beamWidth;

        if (SortOptimization == "W")
        {
          // "W": a type must fit in length. It wins when its width mismatch is smaller, or equal
          // with a smaller slack. Example: core 0.6 → b 0.5 beats b 0.8 (0.1 against 0.2).
          if (deltaLength >= 0 && (Math.Abs(deltaWidth) < minimalWidth || (Math.Abs(deltaWidth) == minimalWidth && deltaLength < minimal)))
          {
            minimalWidth = Math.Abs(deltaWidth);
            minimal = deltaLength;
            optimalBeam = symbol;
          }
        }
        else if (SortOptimization == "L")
        {
          // "L": minimal drops for every shorter fit, but the type is taken only if its width
          // mismatch is not worse than the best so far. A shorter type with a worse width can
          // therefore lower the bar without being chosen.
          if (deltaLength >= 0 && deltaLength < minimal)
          {
            minimal = deltaLength;
            if (Math.Abs(deltaWidth) <= minimalWidth)
            {
              minimalWidth = Math.Abs(deltaWidth);
              optimalBeam = symbol;
            }
          }
        }
      }
      return optimalBeam;
    }

    /// <summary>
    /// Picks a pair of types to fill a wall core side by side, returning a two-slot array. Both
    /// slots stay null when the host is not a wall or has no compound structure or layers. If no
    /// pair qualifies, slot 0 gets the single _FindOptimalBeam choice and slot 1 stays null. Pairs
    /// run over all ordered index pairs, so a type can pair with itself and (A, B) is visited as
    /// well as (B, A).
    /// </summary>
    public static FamilySymbol[] FindOptimalBeamSet(UIApplication uiApp, FamilyInstance element, List<FamilySymbol> list, string SortOptimization)
    {
      Wall curtainWall = element.Host as Wall;
      double core = 0;
      FamilySymbol[] arrBeamType = new FamilySymbol[2];

      if (curtainWall != null)
      {
        CompoundStructure compoundStructure = curtainWall.WallType.GetCompoundStructure();

        if (compoundStructure != null)
        {
          IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();

          if (layers != null)
          {
            foreach (CompoundStructureLayer layer in layers)
            {
              if (layer.Function == MaterialFunctionAssignment.Structure)
              {
                core = layer.Width;
                break;
              }
            }

            double elementWidth = 0;
            double elementHeight = 0;
            // The opening width sets the required length.
            BeamUtils.GetWidthAndHeight(element, ref elementWidth, ref elementHeight);



            FamilySymbol optimalBeam1 = null;
            FamilySymbol optimalBeam2 = null;
            // Collects distinct width mismatches. Since each new value is added before Min is
            // taken, the Min test means "this is the smallest mismatch seen so far".
            HashSet<double> deltaWidthArr = new HashSet<double>();

            //рассчитываемые значения
            double minimal = Double.MaxValue;
            // In mode "L" this ends up holding a type length, and in mode "W" a pair's combined
            // width.
            double commonWidth = 0;
            // ищем решение по минимальной длине
            if (SortOptimization == "L")
            {
              // "L" first pass: stores the Length of the type with the smallest non-negative
              // slack, which the second pass then requires of both types.
              foreach (FamilySymbol symbol in list)
              {
                double beamLength = ParameterUtilsAc.GetParameter(symbol, "Length").AsDouble();
                double beamSupport = ParameterUtilsAc.GetParameter(symbol, "MinSupport").AsDouble();
                double deltaLength = beamLength - elementWidth - 2 * beamSupport;
                if (deltaLength >= 0 && deltaLength < minimal)
                {
                  minimal = deltaLength;
                  commonWidth = beamLength;
                }
              }
            }
            // по ширине
            else if (SortOptimization == "W")
            {
              // "W" first pass: over all ordered pairs, records the combined width of the pair
              // whose |core − b_i − b_j| is the smallest so far. Later ties overwrite earlier
              // ones. Example: core 0.6 with widths 0.2, 0.3, 0.4 → pairs summing to 0.6 give 0,
              // so commonWidth becomes 0.6.
              for (int i = 0; i < list.Count(); i++)
              {
                double beamWidthI = ParameterUtilsAc.GetParameter(list.ElementAt(i), "b").AsDouble();

                for (int j = 0; j < list.Count(); j++)
                {
                  double beamWidthJ = ParameterUtilsAc.GetParameter(list.ElementAt(j), "b").AsDouble();

                  //По ширине
                  double delta = core - beamWidthI - beamWidthJ;

                  // Mismatches are stored as absolute values, so a pair wider than the core counts
                  // the same as one narrower by the same amount.
                  deltaWidthArr.Add(Math.Abs(delta));

                  if (deltaWidthArr.Min() >= Math.Abs(delta))
                  {
                    commonWidth = beamWidthI + beamWidthJ;
                  }
                }
              }
            }
            //далее второй проход
            if (SortOptimization == "L")
            {
              //Находим все элементы с длинной = найденной длине
              for (int i = 0; i < list.Count(); i++)
              {
                // Second pass, mode "L". Here "d" is read as the height, so every type must have
                // "b", "d", "Length" and "MinSupport".
                double beamWidthI = ParameterUtilsAc.GetParameter(list.ElementAt(i), "b").AsDouble();
                double beamHeightI = ParameterUtilsAc.GetParameter(list.ElementAt(i), "d").AsDouble();
                double beamLengthI = ParameterUtilsAc.GetParameter(list.ElementAt(i), "Length").AsDouble();
                double beamSupportI = ParameterUtilsAc.GetParameter(list.ElementAt(i), "MinSupport").AsDouble();

                // Exact equality with the stored length. The matching types share the shortest
                // adequate length.
                if (beamLengthI == commonWidth)
                {
                  for (int j = 0; j < list.Count(); j++)
                  {
                    double beamWidthJ = ParameterUtilsAc.GetParameter(list.ElementAt(j), "b").AsDouble();
                    double beamHeightJ = ParameterUtilsAc.GetParameter(list.ElementAt(j), "d").AsDouble();
                    double beamLengthJ = ParameterUtilsAc.GetParameter(list.ElementAt(j), "Length").AsDouble();
                    double beamSupportJ = ParameterUtilsAc.GetParameter(list.ElementAt(j), "MinSupport").AsDouble();

                    // Only pairs that fit inside the core (deltaWidth ≥ 0) qualify. A pair wider
                    // than the core is rejected here, unlike in the "W" first pass.
                    double deltaWidth = core - beamWidthI - beamWidthJ;

                    //Еще раз проходим
                    if (beamLengthJ == commonWidth && deltaWidth >= 0)
                    {
                      // In mode "L" the set starts empty, so the first fitting pair always passes
                      // the Min test.
                      deltaWidthArr.Add(Math.Abs(deltaWidth));

                      // Both types must share support and depth, so the pair sits level. The last
                      // pair whose gap is smallest so far wins.
                      if (beamSupportI == beamSupportJ && beamHeightJ == beamHeightI && deltaWidthArr.Min() >= deltaWidth)
                      {
                        optimalBeam1 = list.ElementAt(i);
                        optimalBeam2 = list.ElementAt(j);
                        arrBeamType[0] = optimalBeam1;
                        arrBeamType[1] = optimalBeam2;
                      }
                    }
                  }
                }
              }
            }
            else if (SortOptimization == "W")
            {
              // Second pass, mode "W": among pairs whose combined width equals the first-pass
              // value and which share length, support and depth, it takes the one with the
              // smallest non-negative length slack.
              for (int i = 0; i < list.Count(); i++)
              {
                double beamWidthI = ParameterUtilsAc.GetParameter(list.ElementAt(i), "b").AsDouble();
                double beamHeightI = ParameterUtilsAc.GetParameter(list.ElementAt(i), "d").AsDouble();
                double beamLengthI = ParameterUtilsAc.GetParameter(list.ElementAt(i), "Length").AsDouble();
                double beamSupportI = ParameterUtilsAc.GetParameter(list.ElementAt(i), "MinSupport").AsDouble();

                for (int j = 0; j < list.Count(); j++)
                {
                  double beamWidthJ = ParameterUtilsAc.GetParameter(list.ElementAt(j), "b").AsDouble();
                  double beamHeightJ = ParameterUtilsAc.GetParameter(list.ElementAt(j), "d").AsDouble();
                  double beamLengthJ = ParameterUtilsAc.GetParameter(list.ElementAt(j), "Length").AsDouble();
                  double beamSupportJ = ParameterUtilsAc.GetParameter(list.ElementAt(j), "MinSupport").AsDouble();

                  // The combined width is compared exactly, so a sum that differs only by rounding
                  // from the first pass is not matched.
                  if (beamWidthI + beamWidthJ == commonWidth && beamLengthI == beamLengthJ && beamSupportI == beamSupportJ && beamHeightI == beamHeightJ)
                  {
                    // Both types share a length and support, so one slack value describes the
                    // pair.
                    double deltaLength = beamLengthI - elementWidth - 2 * beamSupportI;
                    if (deltaLength >= 0 && deltaLength < minimal)
                    {
                      minimal = deltaLength;
                      optimalBeam1 = list.ElementAt(i);
                      optimalBeam2 = list.ElementAt(j);

                      arrBeamType[0] = optimalBeam1;
                      arrBeamType[1] = optimalBeam2;
                    }
                  }
                }
              }
            }

            // Fallback when no pair qualified. Only slot 0 is filled, and Insert treats a missing
            // slot 1 as a single-beam case.
            if (optimalBeam1 == null && optimalBeam2 == null)
            {
              FamilySymbol optimalBeam = _FindOptimalBeam(uiApp, element, list, SortOptimization);

              arrBeamType[0] = optimalBeam;
            }
          }
        }
      }
      return arrBeamType;
    }

    /// <summary>
    /// Получить элементы грани элемента, по расчетам который будем длину балки, цену рассчитывать
    /// </summary>
    /// <param name="appCreate"></param>
    /// <param name="oMainBeam"></param>
    /// <returns></returns>
    public static List<Line> GetBeamEdges(Autodesk.Revit.Creation.Application appCreate, FamilyInstance oMainBeam)
    {
      // Collects edge lines of the beam and then recurses into each subcomponent that is a family
      // instance, so nested subcomponents contribute their edges as well.
      var retLinesEdge = GetBeamEdgesSingleElement(appCreate, oMainBeam);

      List<Element> suboutput = new List<Element>();
      // The list is passed by ref and filled by SubComponentsUtils.GetAllSubcomonents.
      SubComponentsUtils.GetAllSubcomonents(oMainBeam, ref suboutput);

      foreach (var el in suboutput)
      {
        if (el is FamilyInstance)
        {
          retLinesEdge.AddRange(GetBeamEdges(appCreate, el as FamilyInstance));
        }
      }

      return retLinesEdge;
    }

    /// <summary>
    /// Получить грань, которую считаем по данным elementType
    /// </summary>
    /// <param name="appCreate"></param>
    /// <param name="oMainBeam"></param>
    /// <returns></returns>
    public static List<Line> GetBeamEdgesSingleElement(Autodesk.Revit.Creation.Application appCreate, FamilyInstance oMainBeam)
    {
      // Turns every edge of the solids in the element's geometry, at the top level and one
      // GeometryInstance level down, into a Line through the first two tessellation points. A
      // curved edge is reduced to its first tessellated segment. Edges too short to make a line
      // are skipped.
      List<Line> retLinesEdge = new List<Line>();
      //свойства нас не интересуют, поэтому fullOptions нам не нужны 
      var oMainGeometryElement = GeometryObjectUtils.GetGeometryElement(oMainBeam, appCreate, null, true, false);
      // Without geometry the result is an empty list, not null.
      if (oMainGeometryElement != null)
      {
        foreach (GeometryObject oGeomObj in oMainGeometryElement)
        {
          if (oGeomObj != null)
          {
            Solid oFaceUseBindSolid = oGeomObj as Solid;
            if (oFaceUseBindSolid != null)
            {
              if (oFaceUseBindSolid.Edges != null)
              {
                // Edges are reached with the EdgeArray forward iterator. Non-Edge entries are
                // ignored.
                EdgeArrayIterator ei = oFaceUseBindSolid.Edges.ForwardIterator();
                while (ei.MoveNext())
                {
                  if (ei.Current is Edge)
                  {
                    IList<XYZ> points = (ei.Current as Edge).Tessellate();
                    Line oEdge = null;

                    try
                    {
                      // NewLine fails on points closer than Revit's short-curve tolerance. The
                      // catch skips that edge only.
                      oEdge = LineUtils.NewLine(points[0], points[1]);
                    }
                    catch (System.Exception)
                    {
                      continue;
                    }
                    retLinesEdge.Add(oEdge);
                  }
                }
              }
            }


            if (oGeomObj is GeometryInstance)
            {
              // The instance geometry is expanded one level. Deeper nested instances inside it are
              // not expanded.
              GeometryElement ge = GeometryObjectUtils.GetInstanceGeometryElementFromGeometryInstance(oGeomObj);
              if (ge != null)
                foreach (GeometryObject oGeomObj2 in ge)
                {
                  if (oGeomObj2 != null)
                  {
                    Solid oFaceUseBindSolid2 = oGeomObj2 as Solid;
                    if (oFaceUseBindSolid2 != null)
                    {
                      if (oFaceUseBindSolid2.Edges != null)
                      {
                        EdgeArrayIterator ei = oFaceUseBindSolid2.Edges.ForwardIterator();
                        while (ei.MoveNext())
                        {
                          if (ei.Current is Edge)
                          {
                            IList<XYZ> points = (ei.Current as Edge).Tessellate();
                            Line oEdge = null;

                            try
                            {
                              oEdge = LineUtils.NewLine(points[0], points[1]);
                            }
                            catch (System.Exception)
                            {
                              continue;
                            }
                            retLinesEdge.Add(oEdge);
                          }
                        }
                      }
                    }
                  }
                }
            }
          }

        }
      }

      return retLinesEdge;
    }

    /// <summary>
    /// Reports whether the line overlaps any face of any solid in the beam's geometry, including
    /// solids one GeometryInstance level down. It returns at the first face whose Intersect gives
    /// Overlap, and false when an argument is null or nothing overlaps.
    /// </summary>
    public static bool FindIntersection(Autodesk.Revit.Creation.Application appCreate, Line oMainLine, FamilyInstance oBeam)
    {
      if (oMainLine != null && oBeam != null && appCreate != null)
      {
        var oBeamGeometryElement = GeometryObjectUtils.GetGeometryElement(oBeam, appCreate, null, true, false);
        if (oBeamGeometryElement != null)
        {
          foreach (GeometryObject oGeomObj in oBeamGeometryElement)
          {
            if (oGeomObj != null)
            {
              Solid oFaceUseBindSolid = oGeomObj as Solid;
              if (oFaceUseBindSolid != null)
              {
                if (oFaceUseBindSolid.Faces != null)
                {
                  FaceArrayIterator fi = oFaceUseBindSolid.Faces.ForwardIterator();
                  while (fi.MoveNext())
                  {
                    // Face.Intersect(Curve) returns Overlap when the curve meets the face. Other
                    // results such as Disjoint do not count.
                    if (fi.Current is Face && (fi.Current as Face).Intersect(oMainLine) == SetComparisonResult.Overlap)
                    {
                      return true;
                    }
                  }


                }
              }
              // Same search over the solids inside a GeometryInstance, one level deep.
              if (oGeomObj is GeometryInstance)
              {
                GeometryElement ge = GeometryObjectUtils.GetInstanceGeometryElementFromGeometryInstance(oGeomObj);
                if (ge != null)
                  foreach (GeometryObject oGeomObj2 in ge)
                  {
                    if (oGeomObj2 != null)
                    {
                      Solid oFaceUseBindSolid2 = oGeomObj2 as Solid;
                      if (oFaceUseBindSolid2 != null)
                      {
                        if (oFaceUseBindSolid2.Faces != null)
                        {
                          FaceArrayIterator fi = oFaceUseBindSolid2.Faces.ForwardIterator();
                          while (fi.MoveNext())
                          {
                            if (fi.Current is Face && (fi.Current as Face).Intersect(oMainLine) == SetComparisonResult.Overlap)
                            {
                              return true;
                            }
                          }


                        }
                      }
                    }
                  }
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Lists loadable framing types. With onlyLineBased, only Structural Framing types whose family
    /// placement is CurveBased, CurveDrivenStructural or CurveBasedDetail are kept. Otherwise
    /// Structural Framing and Structural Connections types with WorkPlaneBased placement are kept.
    /// allowGenericModel applies the same placement rule to Generic Model types. A failure mid-way
    /// keeps what was collected so far, and the list is still sorted.
    /// </summary>
    public static List<FamilySymbol> GetValidBeamTypes(Document doc, bool allowGenericModel = false, bool onlyLineBased = true, bool orderByName = true)
    {
      List<FamilySymbol> ret = new List<FamilySymbol>();

      try
      {
        if (doc != null)
        {
          //Фильтр
          FilteredElementCollector collector = new FilteredElementCollector(doc);

          // The category set and the placement rule change together, so the non-line-based mode
          // also adds connection types.
          ElementMulticategoryFilter multFilter = null;
          if (onlyLineBased)
          {
            multFilter = new ElementMulticategoryFilter(new List<BuiltInCategory>() {
             BuiltInCategory.OST_StructuralFraming});
          }
          else
          {
            multFilter = new ElementMulticategoryFilter(new List<BuiltInCategory>() {
              BuiltInCategory.OST_StructuralFraming,
               BuiltInCategory.OST_StructConnections
            });
          }
          // WhereElementIsElementType returns types only. The cast to FamilySymbol drops system
          // types.
          foreach (Element e in collector.WherePasses(multFilter).WhereElementIsElementType())
          {
            //Извлекаем FamilySymbol
            FamilySymbol symbol = e as FamilySymbol;

            //Если есть элемент
            if (symbol != null)
            {
              FamilyPlacementType placementType = symbol.Family.FamilyPlacementType;

              if (onlyLineBased)
              {
                if (placementType == FamilyPlacementType.CurveBased || placementType == FamilyPlacementType.CurveDrivenStructural || placementType == FamilyPlacementType.CurveBasedDetail)
                {
                  ret.Add(symbol);
                }
              }
              else
              {
                if (placementType == FamilyPlacementType.WorkPlaneBased)
                {
                  ret.Add(symbol);
                }
              }
            }
          }

          // A separate collector is needed because a FilteredElementCollector cannot be
          // re-filtered after it has been iterated.
          if (allowGenericModel)
          {
            FilteredElementCollector collector2 = new FilteredElementCollector(doc);
            foreach (Element e in collector2.OfCategory(BuiltInCategory.OST_GenericModel).WhereElementIsElementType())
            {
              //Извлекаем FamilySymbol
              FamilySymbol symbol = e as FamilySymbol;

              //Если есть элемент
              if (symbol != null)
              {
                FamilyPlacementType placementType = symbol.Family.FamilyPlacementType;

                if (onlyLineBased)
                {
                  if (placementType == FamilyPlacementType.CurveBased || placementType == FamilyPlacementType.CurveDrivenStructural || placementType == FamilyPlacementType.CurveBasedDetail)
                  {
                    ret.Add(symbol);
                  }
                }
                else
                {
                  if (placementType == FamilyPlacementType.WorkPlaneBased)
                  {
                    ret.Add(symbol);
                  }
                }
              }
            }
          }
        }
      }
      catch
      {
      }

      if (!CollectionUtils.IsNullOrEmpty(ret) && orderByName)
      {
        // Sorted by family name, then type name, with an alphanumeric comparer, so for example
        // "B10" comes after "B9".
        ret = ret.OrderBy(x => x.Family.Name, new LanmeNo.Utilities.Comparers.AlphanumComparatorFast<string>()).ThenBy(x => x.Name, new LanmeNo.Utilities.Comparers.AlphanumComparatorFast<string>()).ToList();
      }

      return ret;
    }

    /// <summary>
    /// Sets the extension flag at one end (0 or 1) through the instance's ExtensionUtility.
    /// Families without one get nothing, and API exceptions are swallowed.
    /// </summary>
    public static void SetExtended(FamilyInstance chord, int endPoint, bool extendced)
    {
      try
      {
        if (chord != null)
        {
          if (chord.ExtensionUtility != null)
          {
            chord.ExtensionUtility.set_Extended(endPoint, extendced);
          }
        }
      }
      catch
      { }
    }
    /// <summary>
    /// Locks or unlocks the miter at one end through ExtensionUtility, with the same null and
    /// exception handling as SetExtended.
    /// </summary>
    public static void LockMitter(FamilyInstance chord, int endPoint, bool lockMiter)
    {
      try
      {
        if (chord != null)
        {
          if (chord.ExtensionUtility != null)
          {
            chord.ExtensionUtility.set_IsMiterLocked(endPoint, lockMiter);
          }
        }
      }
      catch
      { }
    }

    /// <summary>
    /// Sets wV to the facing orientation and hV to the cross product of the positive beam direction
    /// and the facing. Both are normalised only when hV exists. When the beam or either input
    /// vector is missing, the ref arguments keep what the caller passed, so callers should preset
    /// them to null and test for it.
    /// </summary>
    public static void GetSideVectors(Element beam, ref XYZ wV, ref XYZ hV)
    {
      try
      {
        if (beam != null)
        {
          // The positive-sense direction keeps hV's sign from depending on which end the location
          // line starts at.
          XYZ vBeam = BeamUtils.GetBeamLocationLineVectorPositive(beam);
          XYZ directionBasis = VectorUtils.GetFacingOrientation(beam);

          if (vBeam != null && directionBasis != null)
          {
            wV = directionBasis;
            // hV is perpendicular to both the beam axis and the facing, giving the second axis of
            // the cross-section.
            hV = VectorUtils.GetCrossProduct(vBeam, directionBasis);

            if (hV != null)
            {
              wV = wV.Normalize();
              hV = hV.Normalize();
            }
          }
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Despite its name, returns true when the cut is possible: SolidSolidCutUtils reports the
    /// cutting element can cut the other, and the cutting element is allowed for solid cuts. Null
    /// arguments and exceptions give false.
    /// </summary>
    public static bool CantCutSolids(Element elementToBeCut, Element cuttingElement)
    {
      try
      {
        if (elementToBeCut != null && cuttingElement != null)
        {
          // The discarded out value is the reason code from CanElementCutElement.
          if (SolidSolidCutUtils.CanElementCutElement(cuttingElement, elementToBeCut, out _)
            && SolidSolidCutUtils.IsAllowedForSolidCut(cuttingElement))
          {
            return true;
          }
        }
      }
      catch
      { }
      return false;
    }
    /// <summary>
    /// Void-cut counterpart of CantCutSolids: true when the target can be cut by a void and the
    /// cutting element is a void instance that cuts elements.
    /// </summary>
    public static bool CantCutVoids(Element elementToBeCut, Element cuttingElement)
    {
      try
      {
        if (elementToBeCut != null && cuttingElement != null)
        {
          if (
            InstanceVoidCutUtils.CanBeCutWithVoid(elementToBeCut)
            && InstanceVoidCutUtils.IsVoidInstanceCuttingElement(cuttingElement))
          {
            return true;
          }
        }
      }
      catch
      { }
      return false;
    }

    /// <summary>
    /// Returns "FM SortMark" when it holds non-whitespace text, and the built-in Mark otherwise.
    /// </summary>
    public static string GetFMSortMarkOrMark(Element element)
    {
      string title1 = GetFMSortMark(element);
      if (string.IsNullOrWhiteSpace(title1))
      {
        title1 = GetMark(element);
      }
      return title1;
    }
    /// <summary>
    /// Reads the "FM SortMark" string from the element through ParameterUtilsAc.
    /// </summary>
    public static string GetFMSortMark(Element element)
    {
      return ParameterUtilsAc.GetParameterValueString(element, "FM SortMark");
    }
    /// <summary>
    /// Reads the built-in Mark (ALL_MODEL_MARK) as a string.
    /// </summary>
    public static string GetMark(Element element)
    {
      return ParameterUtilsAc.GetParameterValueString(element, BuiltInParameter.ALL_MODEL_MARK);
    }

    /// <summary>
    /// Type-first depth lookup that prefers "d" to "h". On the type it tries d, h, the custom "FM
    /// SC Height Parameter Name" name (also on the instance), ELEM_EXTRUSION_END_PARAM, height and
    /// Height. On the instance it tries d, h, the custom name, the type's extrusion end, height and
    /// Height. Unlike GetH, the generic names come before the custom name, and the German names and
    /// the localized label are not tried.
    /// </summary>
    public static double GetBeamD(this Element oBeam)
    {
      try
      {
        Parameter hParam = null;

        if (oBeam != null)
        {
          string maybeHParameterName = "";
          try
          {
            var pv = ParameterUtilsAc.GetParameterValueInstaceOrType(oBeam, "FM SC Height Parameter Name");
            if (pv != null)
            {
              maybeHParameterName = pv.ToString();
            }
          }
          catch { }

          //Найдем параметры у типоразмера
          ElementType orBeamType = CollectorUtils.GetObjectType(oBeam);
          // A null type skips straight to the instance stage.
          if (orBeamType != null)
          {
            // Putting "d" before "h" makes families with both return "d" here, while GetH returns
            // "h" for them.
            hParam = ParameterUtilsAc.GetParameter(orBeamType, "d");
            if (hParam != null)
            {
              return hParam.AsDouble();
            }
            hParam = ParameterUtilsAc.GetParameter(orBeamType, "h");
            if (hParam != null)
            {
              return hParam.AsDouble();
            }
            hParam = ParameterUtilsAc.GetParameter(orBeamType, maybeHParameterName);
            if (hParam != null)
            {
              return hParam.AsDouble();
            }
            //так как мы не знаем в каком парамтере хранится это значение, здесь будем искать его в экземпляре
            if (hParam == null)
            {
              hParam = ParameterUtilsAc.GetParameter(oBeam, maybeHParameterName);
              if (hParam != null)
              {
                return hParam.AsDouble();
              }
            }
            hParam = ParameterUtilsAc.GetParameter(orBeamType, BuiltInParameter.ELEM_EXTRUSION_END_PARAM);
            if (hParam != null)
            {
              return hParam.AsDouble();
            }
            hParam = ParameterUtilsAc.GetParameter(orBeamType, "height");
            if (hParam != null)
            {
              return hParam.AsDouble();
            }
            hParam = ParameterUtilsAc.GetParameter(orBeamType, "Height");
            if (hParam != null)
            {
              return hParam.AsDouble();
            }

          }


          //если не нашли в изначально заданных типоразмеров, ищем по всем
          hParam = ParameterUtilsAc.GetParameter(oBeam, "d");
          // From here on the instance is searched, apart from the type-level extrusion-end step.
          if (hParam != null)
          {
            return hParam.AsDouble();
          }
          hParam = ParameterUtilsAc.GetParameter(oBeam, "h");
          if (hParam != null)
          {
            return hParam.AsDouble();
          }

          hParam = ParameterUtilsAc.GetParameter(oBeam, maybeHParameterName);
          if (hParam != null)
          {
            return hParam.AsDouble();
          }

          hParam = ParameterUtilsAc.GetParameter(orBeamType, BuiltInParameter.ELEM_EXTRUSION_END_PARAM);
          if (hParam != null)
          {
            return hParam.AsDouble();
          }
          hParam = ParameterUtilsAc.GetParameter(oBeam, "height");
          if (hParam != null)
          {
            return hParam.AsDouble();
          }

          hParam = ParameterUtilsAc.GetParameter(oBeam, "Height");
          if (hParam != null)
          {
            return hParam.AsDouble();
          }
        }
      }
      catch (System.Exception)
      {

      }
      return 0;
    }

    /// <summary>
    /// Returns a copy of the straight location line, moved sideways so that it passes through the
    /// middle of the left bounding plane's corner points. Optionally it is lengthened by the start
    /// and end extensions when both parameters are visible. Any failure, including an element
    /// without a straight or point-derived line, gives null.
    /// </summary>
    public static Curve GetCenterLine(Element e, bool evaluateExtensionsParameter)
    {
      try
      {
        // GetLocationCurveForBeam yields a Line or null. A null line makes Clone throw, and the
        // catch returns null.
        Curve retVal = GetLocationCurveForBeam(e);
        var newC = retVal.Clone();
        var unbdC = retVal.Clone();
        // The unbound copy lets the check point be projected even when its foot falls beyond the
        // line's ends.
        unbdC.MakeUnbound();
        // сдвинем к середине грани, тогда линия в любом случае будет в середине балки
        // крайне редко, когда так будет плохо - в обечайке центральная линия не поставит в искомую середину
        var bbPoints = GetBoundingPlanes(e);
        // The left plane comes from BoundingPlanesBase, built by GetBoundingPlanes from the
        // element's geometry extremes.
        var sidePlane = bbPoints.Left;
        // The middle of the corner points on that plane lies at the centre of the section, level
        // with the left face.
        var middleCheckPoint = bbPoints.GetCornerPointsOfSidePlanesIntersectingPlane(sidePlane).GetMiddlePoint();
        var onLineMiddleChecKPoint = middleCheckPoint.GetOnCurve(unbdC);
        // The line moves only when the projected point differs from the check point, so a line
        // already through the centre is returned unchanged apart from the optional lengthening.
        if (!onLineMiddleChecKPoint.AreEqual(middleCheckPoint))
        {
          // Translating by the difference between the two points moves the whole line parallel to
          // itself.
          Transform newTrans = Transform.CreateTranslation(middleCheckPoint - onLineMiddleChecKPoint);
          newC = newC.CreateTransformed(newTrans);
        }

        //перестроим в удлиненную линию для отображения
        if (evaluateExtensionsParameter)
        {
          Parameter MinimumExtension = ParameterUtilsAc.GetParameter(e, BuiltInParameter.START_EXTENSION);
          Parameter MaximumExtension = ParameterUtilsAc.GetParameter(e, BuiltInParameter.END_EXTENSION);
          // Both extensions must be visible, because families that hide them would otherwise be
          // lengthened by stored values that have no effect in the model.
          if (MinimumExtension.IsVisible() && MaximumExtension.IsVisible())
          {
            newC = newC.LenthenCurve(ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(e, BuiltInParameter.START_EXTENSION), ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(e, BuiltInParameter.END_EXTENSION));
          }
        }
        return newC;
      }
      catch
      { }
      return null;
    }

    /// <summary>
    /// Builds six bounding planes for a member. The end planes go through the location line's ends
    /// with normals along −direction and +direction. Four side planes go through the geometry's
    /// extreme points along the two section vectors from GetSideVectors, each with its normal
    /// pointing outward. The element needs a straight or point-derived location line and section
    /// vectors, because neither is null-checked.
    /// </summary>
    public static BoundingPlanesBase GetBoundingPlanes(Element e)
    {
      Curve oLineLocationLine = GetLocationCurveForBeam(e);
      XYZ vectorX = null;
      XYZ vectorY = null;

      //vectorX -  может содержать направление верх низ и та сторона, которам мы смотрим, если это балка
      //vectorY -  может содержать  направление левая правая и перпендикулярная нашему обзору
      GetSideVectors(e, ref vectorX, ref vectorY);

      XYZ vectorZmin;
      XYZ vectorZmax;

      // vectorX here is the facing vector, so vectorZmin/vectorZmax are extremes along the facing,
      // despite their Z names.
      ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(e, vectorX, out vectorZmin, out vectorZmax);

      XYZ vectorXmin;
      XYZ vectorXmax;

      // vectorY is the cross-product vector from GetSideVectors, so vectorXmin/vectorXmax are the
      // extremes across it.
      ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(e, vectorY, out vectorXmin, out vectorXmax);

      // Each side plane's normal points away from the body: max with +vector, min with −vector.
      return new BoundingPlanesBase(oLineLocationLine.GetEndPoint(0).NewPlane(oLineLocationLine.Direction().Negate()),
                                    oLineLocationLine.GetEndPoint(1).NewPlane(oLineLocationLine.Direction()),
                                    vectorXmax.NewPlane(vectorY),
                                    vectorXmin.NewPlane(vectorY.Negate()),
                                    vectorZmax.NewPlane(vectorX),
                                    vectorZmin.NewPlane(vectorX.Negate()));
    }

    /// <summary>
    /// Builds a line from the recalculated location curve's start, raised by half the height along
    /// GetVectorByZ and running the curve's length along its direction. Example: H = 1, start
    /// (0,0,0), Z vector (0,0,1), line along X of length 10 → (0,0,0.5) to (10,0,0.5). Non-line
    /// curves fail the cast and yield null through the catch.
    /// </summary>
    public static Curve GetCenterline1(Element e, bool evaluateExtensionsParameter)
    {
      try
      {
        // The returned vector is discarded, so this call does not affect the result.
        LocationUtils.GetVectorOfElementLocationLine(e);
        // The start point and direction come from LocationExtensionUtils' recalculated curve, not
        // from GetLocationCurveForBeam.
        Curve oLineLocationLine = LocationExtensionUtils.GetLocationCurveCurveRecalculated(e);
        // The height comes from the type-first GetH chain.
        double h = BeamUtils.GetH(e) / 2;

        // A zero height from parameters falls back to the geometry's extent along the
        // cross-product side vector.
        if (h.IsDoubleEqual(0))
        {
          double solidWidth = 0;
          double solidHeight = 0;
          BeamUtils.GetBeamWHbySolid(e, out solidWidth, out solidHeight);
          h = solidHeight / 2;
        }

        var length = CurveUtils.GetLength(oLineLocationLine);
        // The as-cast yields null for an arc, so reading Direction throws and the method returns
        // null.
        var v11 = (oLineLocationLine as Line).Direction;
        var P1 = oLineLocationLine.GetEndPoint(0);

        //2 Высчитем вектор, который смотрит на потенциальный верх балки
        var vectorZ = BeamUtils.GetVectorByZ(e);

        //3 Рассчитаем конечную точку - начальная точка - устанавливаем в начальную точку линии NewLine+N*height/2 - по вектору Z мы должны передвинуть нашу линию балки к верхней грани
        var P2 = P1 + vectorZ * h;

        //4  Устанавливаем ее вдоль линии балки на длину
        var P3 = P2 + v11 * length;

        // The line is bound between P2 and P3, so extensions below add to that length.
        var newLine = LineUtils.NewLineBound(P2, P3);

        // The lengthening follows the same visibility rule as GetCenterLine, but uses the
        // Line-specific LengthenLine.
        if (evaluateExtensionsParameter)
        {
          Parameter MinimumExtension = ParameterUtilsAc.GetParameter(e, BuiltInParameter.START_EXTENSION);
          Parameter MaximumExtension = ParameterUtilsAc.GetParameter(e, BuiltInParameter.END_EXTENSION);
          if (MinimumExtension.IsVisible() && MaximumExtension.IsVisible())
          {
            newLine = newLine.LengthenLine(ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(e, BuiltInParameter.START_EXTENSION), ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(e, BuiltInParameter.END_EXTENSION));
          }
        }

        return newLine;
      }
      catch { }
      return null;
    }
    /// <summary>
    /// For family instances, the cross product of facing and hand when both or neither are flipped,
    /// and of hand and facing when exactly one is. Swapping the operands reverses the result, which
    /// offsets the single mirror. Other elements get world BasisZ.
    /// </summary>
    public static XYZ GetVectorByZ(Element element)
    {
      XYZ CalculationVector = null;
      if (element is FamilyInstance)
      {
        //На случай балк с зеркалированными состояниями
        FamilyInstance fi = element as FamilyInstance;
        //если балка flipped в обоих ссостояниях, то базис конвертируется - и та сторона, которая всегда идет наверх, перестает быть верхом
        if (fi.FacingFlipped && fi.HandFlipped)
        {
          // Both flipped: the two mirrors cancel, so the same operand order as the unflipped case
          // is kept.
          CalculationVector = fi.FacingOrientation.CrossProduct(fi.HandOrientation);
        }
        //в двух других состояниях - верх остается вверхом, поэтом направление определяем с перекрестным произведением 
        else if (!fi.HandFlipped && !fi.FacingFlipped)
        {
          CalculationVector = fi.FacingOrientation.CrossProduct(fi.HandOrientation);
        }
        //в одном из состояний Low - когда flip только один, мы определяем с прямым перепроизведением
        else
        {
          // Exactly one flip: hand × facing = −(facing × hand).
          CalculationVector = fi.HandOrientation.CrossProduct(fi.FacingOrientation);
        }
      }
      else
      {
        // Non-instance elements have no orientation vectors, so world up is used.
        CalculationVector = XYZ.BasisZ;
      }
      return CalculationVector;
    }

    /// <summary>
    /// Is structural framing and sloped since beam with structural framing does not always mean it sloped
    /// </summary>
    /// <param name="mainElement"></param>
    /// <param name="checkFacinig"></param>
    /// <returns></returns>
    public static bool IsStructuralFramingAndSloped(Element mainElement, bool checkFacinig = true)
    {
      // True for Structural Framing whose straight location line is neither horizontal nor
      // vertical. With checkFacinig, a horizontal or vertical member whose facing is not
      // horizontal also counts as sloped. Anything else returns false, including framing without a
      // straight line.
      if (mainElement.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming))
      {
        // Arc-located framing gives null here and is reported as not sloped.
        Line mainElementLine = LocationUtils.GetLocationCurveLine(mainElement);
        if (mainElementLine != null)
        {
          var isSloped = !mainElementLine.IsHorizontal() && !mainElementLine.IsCurveVertical();
          // The as-cast is dereferenced directly, so the facing test requires the element to be a
          // FamilyInstance.
          if (!isSloped && !(mainElement as FamilyInstance).FacingOrientation.IsHorizontal() && checkFacinig)
          {
            isSloped = true;
          }
          return isSloped;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns the "Cut Offset" value from the instance or its type. When that is zero, it returns
    /// half the type-first width instead. Example: no offset and b = 0.5 → 0.25.
    /// </summary>
    public static double GetCutOffset(this Element joinsTo)
    {
      var valueCutOffset = ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(joinsTo, "Cut Offset");
      // A missing parameter reads as zero from the NotNulable getter, so it also triggers the
      // half-width fallback.
      if (valueCutOffset.IsZero())
      {
        valueCutOffset = GetB(joinsTo) / 2;
      }
      return valueCutOffset;
    }

    /// <summary>
    /// Depricated
    /// </summary>
    /// <param name="joinsTo"></param>
    /// <returns></returns>
    private static double GetVy(Element joinsTo)
    {
      // Returns the "vy" value from the instance or type, or zero when neither has it.
      return ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(joinsTo, "vy");
    }

    /// <summary>
    /// STRUCTURAL_BEAM_CUT_LENGTH is a read-only value Revit computes for framing. Elements without
    /// it read as 0.
    /// </summary>
    public static double GetCutLength(Element beam)
    {
      return ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(beam, BuiltInParameter.STRUCTURAL_BEAM_CUT_LENGTH);
    }

    /// <summary>
    /// Measures the section from geometry instead of parameters: w along the facing vector and h
    /// along the cross-product vector. Both stay 0 when GetSideVectors cannot supply vectors.
    /// </summary>
    public static void GetBeamWHbySolid(Element beam, out double w, out double h)
    {
      w = 0;
      h = 0;
      XYZ vectorX = null;
      XYZ vectorY = null;
      // The vectors start as null, so a missing result from GetSideVectors shows up in the check
      // below.
      GetSideVectors(beam, ref vectorX, ref vectorY);
      if (vectorX != null && vectorY != null)
      {
        // Each value is the element's extent along the given vector, as computed by
        // ElementGeometryBoundaryUtils.
        w = ElementGeometryBoundaryUtils.GetElementDimensionFromGeometry(beam, vectorX);
        h = ElementGeometryBoundaryUtils.GetElementDimensionFromGeometry(beam, vectorY);
      }
    }

  }

}
