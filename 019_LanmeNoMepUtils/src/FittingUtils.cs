/*
 * Creates MEP fittings between connectors through Document.Create, choosing which connector plays
 * the main, run or branch role from whether the owners' location curves are collinear. It also
 * classifies existing family instances by mechanical fitting part type. AddFittings is the entry
 * point: it gathers the connectors meeting at a point and, depending on whether there are 2, 3 or
 * 4, calls the transition, elbow, tee or cross helper, then regenerates the document after each
 * creation call. Other helpers shift an inserted fitting along a connector, walk from an element
 * through caps and two-connector fittings to the curves beyond, and derive a line through a
 * fitting from its face edges. The fitting creators catch any exception and return null instead of
 * throwing.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.MepUtils.StorageClasses;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;

namespace LanmeNo.MepUtils
{
  public static class FittingUtils
  {
    /// <summary>
    /// Finds the first fitting connector whose BasisZ is the reverse of c's BasisZ, measures the
    /// distance from its origin to origin, and moves the whole fitting along c's BasisZ by that
    /// distance. For example, a connector 0.5 ft from origin shifts the fitting 0.5 ft in c's
    /// direction. The method does not catch exceptions, and MoveElement needs an open transaction.
    /// </summary>
    public static void MoveInsertedFittingByOriginDistanceToConnector(Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.Connector c, Autodesk.Revit.DB.XYZ origin, Autodesk.Revit.DB.FamilyInstance fittingInstance, List<Autodesk.Revit.DB.Connector> fittingConnectors)
    {
      if (fittingConnectors != null && fittingConnectors.Count > 0)
      {
        double distance = 0;
        foreach (Autodesk.Revit.DB.Connector fc in fittingConnectors)
        {
          // An opposite-facing connector is the one that can mate with c. IsAlmostEqualTo uses its
          // default tolerance.
          if (fc != null && fc.CoordinateSystem.BasisZ.IsAlmostEqualTo(c.CoordinateSystem.BasisZ.Negate()))
          {
            distance = fc.Origin.DistanceTo(origin);
            break;
          }
        }

        // If no connector faces c, distance stays 0, so no move happens. Offsets of 0.001 internal
        // units (feet) or less are also ignored.
        if (distance > 0.001)
        {
          Autodesk.Revit.DB.ElementTransformUtils.MoveElement(document, fittingInstance.Id, c.CoordinateSystem.BasisZ * distance);
        }
      }
    }
    /// <summary>
    /// Macht einen Union Fitting von pipe mit 2 neuen Pipes, connector 1 bleibt übrig
    /// </summary>
    public static void ConnectUnionTest(Autodesk.Revit.DB.Plumbing.Pipe pipe, Autodesk.Revit.DB.Connector c1, Autodesk.Revit.DB.Connector c2, Autodesk.Revit.DB.Document doc)
    {
      // Each pipe connector whose origin lies more than 0.001 from c1's origin is joined to c2 by
      // a union fitting. c1 is used only for its position. An exception stops the loop, and any
      // unions already made are kept.
      if (pipe != null && c1 != null && c2 != null && doc != null)
      {
        try
        {
          foreach (Autodesk.Revit.DB.Connector c in pipe.ConnectorManager.Connectors)
          {
            if (c != null && c.Origin.DistanceTo(c1.Origin) > 0.001)
            {
              doc.Create.NewUnionFitting(c, c2);
            }

          }
        }

        catch
        {
        }
      }
    }
    /// <summary>
    /// NewTeeFitting expects the two run connectors first and the branch third. The owner pairs are
    /// tested as (1,2), (1,3), (2,3), and the first collinear pair becomes the run. For example,
    /// with 2 and 3 on one straight duct and 1 on a side duct, the call is (2, 3, 1). If no pair is
    /// collinear, the given order is passed through unchanged.
    /// </summary>
    public static Autodesk.Revit.DB.FamilyInstance NewTeeFitting(Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.Connector connector1, Autodesk.Revit.DB.Connector connector2, Autodesk.Revit.DB.Connector connector3)
    {
      try
      {
        Autodesk.Revit.DB.Connector main = connector1;
        Autodesk.Revit.DB.Connector pressure = connector2;
        Autodesk.Revit.DB.Connector branch = connector3;

        if (LocationUtils.IsCollinearLocationCurveCurves(connector1.Owner, connector2.Owner))
        {
          // 1 , 2 = main (reihen) , 3 =branch
          main = connector1;
          pressure = connector2;
          branch = connector3;
        }
        else if (LocationUtils.IsCollinearLocationCurveCurves(connector1.Owner, connector3.Owner))
        {
          // 1 , 3 =main, 2= branch
          main = connector1;
          pressure = connector3;
          branch = connector2;

        }
        else if (LocationUtils.IsCollinearLocationCurveCurves(connector2.Owner, connector3.Owner))
        {
          // 2, 3 = main, 1 =branch
          main = connector2;
          pressure = connector3;
          branch = connector1;
        }

        // Returns null, through the catch, if the connectors cannot form a tee.
        Autodesk.Revit.DB.FamilyInstance returnValue = document.Create.NewTeeFitting(main, pressure, branch);
        return returnValue;
      }
      catch (Exception)
      {
        //Fehler
      }
      return null;
    }
    /// <summary>
    /// Puts connector1 second whenever its owner is not a Pipe. This happens even when connector2's
    /// owner is not a pipe either, so two duct connectors always arrive swapped.
    /// </summary>
    public static Autodesk.Revit.DB.FamilyInstance NewTransitionFitting(Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.Connector connector1, Autodesk.Revit.DB.Connector connector2)
    {
      try
      {
        Autodesk.Revit.DB.Connector main = connector1;
        Autodesk.Revit.DB.Connector branch = connector2;

        if (!(connector1.Owner is Autodesk.Revit.DB.Plumbing.Pipe))
        {
          main = connector2;
          branch = connector1;
        }
        Autodesk.Revit.DB.FamilyInstance returnValue = document.Create.NewTransitionFitting(main, branch);
        return returnValue;

      }
      catch (Exception)
      {
        //Fehler
      }
      return null;
    }
    /// <summary>
    /// Follows the same swap rule as NewTransitionFitting but tests for MEPCurve, so both pipes and
    /// ducts count as the main side.
    /// </summary>
    public static Autodesk.Revit.DB.FamilyInstance NewUnionFitting(Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.Connector connector1, Autodesk.Revit.DB.Connector connector2, Autodesk.Revit.DB.XYZ vector)
    {
      try
      {
        Autodesk.Revit.DB.Connector main = connector1;
        Autodesk.Revit.DB.Connector branch = connector2;

        if (!(connector1.Owner is Autodesk.Revit.DB.MEPCurve))
        {
          main = connector2;
          branch = connector1;
        }

        Autodesk.Revit.DB.FamilyInstance returnValue = document.Create.NewUnionFitting(main, branch);

        return returnValue;
      }
      catch (Exception)
      {
        //Fehler
      }
      return null;
    }
    /// <summary>
    /// Passes the connectors to NewElbowFitting in the given order. It returns null if Revit cannot
    /// build the elbow.
    /// </summary>
    public static Autodesk.Revit.DB.FamilyInstance NewElbowFitting(Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.Connector connector1, Autodesk.Revit.DB.Connector connector2)
    {
      try
      {
        Autodesk.Revit.DB.Connector main = connector1;
        Autodesk.Revit.DB.Connector branch = connector2;
        return document.Create.NewElbowFitting(main, branch);
      }
      catch (Exception)
      {
        //Fehler
      }
      return null;
    }
    /// <summary>
    /// Pairs connector1 with the first of 2, 3 or 4 whose owner is collinear with it. That pair
    /// becomes the run and the other two become the branches. If connector1 has no collinear
    /// partner, all four roles stay null and are passed on that way.
    /// </summary>
    public static Autodesk.Revit.DB.FamilyInstance NewCrossFitting(Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.Connector connector1, Autodesk.Revit.DB.Connector connector2, Autodesk.Revit.DB.Connector connector3, Autodesk.Revit.DB.Connector connector4)
    {
      try
      {
        Autodesk.Revit.DB.Connector main = null;
        Autodesk.Revit.DB.Connector pressure = null;

        Autodesk.Revit.DB.Connector branch1 = null;
        Autodesk.Revit.DB.Connector branch2 = null;

        List<Autodesk.Revit.DB.Element> pipes = new List<Autodesk.Revit.DB.Element>() { connector1.Owner, connector2.Owner, connector3.Owner, connector4.Owner };
        // pipes[0] is connector1's owner, so it is also compared with itself. When every owner
        // lies on one straight line, a cross cannot be formed and null is returned.
        if (!pipes.All(p => LocationUtils.IsCollinearLocationCurveCurves(p, pipes[0])))
        {
          if (LocationUtils.IsCollinearLocationCurveCurves(connector1.Owner, connector2.Owner))
          {
            main = connector1;
            pressure = connector2;

            branch1 = connector3;
            branch2 = connector4;
          }
          else if (LocationUtils.IsCollinearLocationCurveCurves(connector1.Owner, connector3.Owner))
          {
            main = connector1;
            pressure = connector3;

            branch1 = connector2;
            branch2 = connector4;
          }
          else if (LocationUtils.IsCollinearLocationCurveCurves(connector1.Owner, connector4.Owner))
          {
            main = connector1;
            pressure = connector4;

            branch1 = connector2;
            branch2 = connector3;
          }
          return document.Create.NewCrossFitting(main, pressure, branch1, branch2);
        }
      }
      catch (Exception)
      {
        //Fehler
      }
      return null;

    }
    /// <summary>
    /// Creates a takeoff from connector onto pipe, the main. When connector belongs to a pipe, two
    /// adjustments happen first. If that pipe's type prefers a junction other than Tee, the pipe
    /// temporarily takes the main's type. If the main is narrower than the branch, the main is
    /// widened to the branch's diameter. Owners that are not pipes skip both adjustments.
    /// </summary>
    public static Autodesk.Revit.DB.FamilyInstance NewTakeoffFitting(Connector connector, Pipe pipe)
    {
      try
      {
        PipeType typing = null;
        if ((connector.Owner as Pipe) != null)
        {
          Pipe p = connector.Owner as Pipe;

          // typing stores the original type; a non-null value tells the finally block that the
          // type has to be restored.
          if (MepCurveUtils.GetPreferredJunctionType(p.PipeType) != JunctionType.Tee)
          {
            typing = p.PipeType;
            p.PipeType = pipe.PipeType;
            // The zero-length move makes Revit update the pipe after the type change and before
            // the takeoff is placed.
            p.MoveElement(XYZ.Zero);
          }
          // For example, a 0.5 ft branch on a 0.33 ft main sets the main to 0.5 ft. This widening
          // is not undone afterwards.
          if (pipe.Diameter < p.Diameter)
          {
            //Durchmesser des Hauptstrangs anpassen
            pipe.SetParameterValue(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, p.Diameter);
            //https://forums.autodesk.com/t5/revit-api-forum/regenerate-fitting-location-after-changing-main-pipe-size/m-p/13193727#M70076
            pipe.MoveElement(XYZ.Zero);
          }
        }
        FamilyInstance tj = null;
        try
        {
          tj = pipe.Document.Create.NewTakeoffFitting(connector, pipe);
        }
        finally
        {
          // The restore runs even when NewTakeoffFitting throws; the outer catch then returns
          // null.
          if (typing != null)
          {
            Pipe p = connector.Owner as Pipe;
            p.PipeType = typing;
            p.MoveElement(XYZ.Zero);
          }
        }
        return tj;
      }
      catch (Exception)
      {
      }
      return null;
    }
    /// <summary>
    /// Pairs connector1 with its collinear partner as the four-argument overload does, but without
    /// the all-collinear check. If the main owner's curve type prefers preferedJunctionType, that
    /// pair is used as the run. Otherwise the branch pair becomes the run and the original pair the
    /// branches. If connector1 has no partner, main stays null, reading its Owner throws, and null
    /// is returned.
    /// </summary>
    public static Autodesk.Revit.DB.FamilyInstance NewCrossFitting(Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.Connector connector1, Autodesk.Revit.DB.Connector connector2, Autodesk.Revit.DB.Connector connector3, Autodesk.Revit.DB.Connector connector4, Autodesk.Revit.DB.JunctionType preferedJunctionType)
    {
      try
      {
        Autodesk.Revit.DB.Connector main = null;
        Autodesk.Revit.DB.Connector pressure = null;
        Autodesk.Revit.DB.Connector branch1 = null;
        Autodesk.Revit.DB.Connector branch2 = null;

        if (LocationUtils.IsCollinearLocationCurveCurves(connector1.Owner, connector2.Owner))
        {
          main = connector1;
          pressure = connector2;
          branch1 = connector3;
          branch2 = connector4;
        }
        else if (LocationUtils.IsCollinearLocationCurveCurves(connector1.Owner, connector3.Owner))
        {
          main = connector1;
          pressure = connector3;
          branch1 = connector2;
          branch2 = connector4;
        }
        else if (LocationUtils.IsCollinearLocationCurveCurves(connector1.Owner, connector4.Owner))
        {
          main = connector1;
          pressure = connector4;
          branch1 = connector2;
          branch2 = connector3;
        }
        Autodesk.Revit.DB.Connector main2 = null;
        Autodesk.Revit.DB.Connector pressure2 = null;

        Autodesk.Revit.DB.Connector branch1_2 = null;
        Autodesk.Revit.DB.Connector branch2_2 = null;

        if (MepCurveUtils.GetPreferredJunctionType(main.Owner.GetObjectTypeAsElementType() as Autodesk.Revit.DB.MEPCurveType) == preferedJunctionType)
        {
          main2 = main;
          pressure2 = pressure;
          branch1_2 = branch1;
          branch2_2 = branch2;
        }
        else
        {
          // For example, when the main duct's type prefers another junction than the one
          // requested, the call becomes (branch1, branch2, main, pressure).
          main2 = branch1;
          pressure2 = branch2;
          branch1_2 = main;
          branch2_2 = pressure;
        }

        return document.Create.NewCrossFitting(main2, pressure2, branch1_2, branch2_2);


      }
      catch (Exception)
      {
        //Fehler
      }
      return null;

    }
    /// <summary>
    /// Chooses the fitting from the number of connectors at pdPoint. Three connectors give a tee.
    /// Four give a cross only when they form two collinear pairs. Two give a transition for a
    /// fitting plus a pipe, an elbow for two pipes at a right angle, or a transition for two
    /// aligned pipes of different diameter. Any other count or layout leaves fi null.
    /// </summary>
    public static void AddFittings(Document _document, XYZ pdPoint, ref FamilyInstance fi, XYZ mainVector = null)
    {
      try
      {
        // Clearing fi first means any exit without a creation call, including an early exception,
        // returns null to the caller.
        fi = null;
        List<Connector> connectors = ConnectorUtils.GetConnectorsAtPoint(_document, pdPoint);
        if (connectors != null)
        {
          if (connectors.Count == 3)
          {
            fi = NewTeeFitting(_document, connectors[0], connectors[1], connectors[2]);
            DocumentRefreshUtils.RegenerateDocument(_document);
          }
          else if (connectors.Count == 4)
          {
            bool ok = false;
            // Four connectors can be split into pairs in only these three ways. A pairing is
            // accepted only when both of its pairs are collinear, meaning two straight lines cross
            // at the point.
            if (LocationUtils.IsCollinearLocationCurveCurves(connectors[0].Owner, connectors[1].Owner) && LocationUtils.IsCollinearLocationCurveCurves(connectors[2].Owner, connectors[3].Owner))
            {
              ok = true;
            }
            else if (LocationUtils.IsCollinearLocationCurveCurves(connectors[0].Owner, connectors[2].Owner) && LocationUtils.IsCollinearLocationCurveCurves(connectors[1].Owner, connectors[3].Owner))
            {
              ok = true;
            }
            else if (LocationUtils.IsCollinearLocationCurveCurves(connectors[0].Owner, connectors[3].Owner) && LocationUtils.IsCollinearLocationCurveCurves(connectors[1].Owner, connectors[2].Owner))
            {
              ok = true;
            }
            if (ok)
            {
              bool isSet = false;
              if (mainVector != null)
              {
                // When mainVector is not along connector 0, the other line must become the run.
                // OrderBy gives a key of 0 to connectors off connector 0's line and 1 to those on
                // it, and because the sort is stable the other line moves to the front. For
                // example, [A, B, C, D] with A and C collinear becomes [B, D, A, C].
                if (!mainVector.IsCollinearVectors(connectors[0].CoordinateSystem.BasisZ, 0.001))
                {
                  List<Connector> ordered = connectors.OrderBy(c => c == connectors[0] || LocationUtils.IsCollinearLocationCurveCurves(connectors[0].Owner, c.Owner) ? 1 : 0).ToList();
                  fi = NewCrossFitting(_document, ordered[0], ordered[1], ordered[2], ordered[3]);
                  isSet = true;
                }
              }
              // When mainVector is null or runs along connector 0, the connectors are passed in
              // the order they were found.
              if (!isSet)
              {
                fi = NewCrossFitting(_document, connectors[0], connectors[1], connectors[2], connectors[3]);
              }
              DocumentRefreshUtils.RegenerateDocument(_document);
            }
          }
          else if (connectors.Count == 2)
          {
            //Transition
            List<FamilyInstance> fittings = new List<FamilyInstance>();
            List<Autodesk.Revit.DB.Plumbing.Pipe> mepcurves = new List<Autodesk.Revit.DB.Plumbing.Pipe>();
            MepCurveUtils.QualifyElement(connectors[0].Owner, ref fittings, ref mepcurves);
            MepCurveUtils.QualifyElement(connectors[1].Owner, ref fittings, ref mepcurves);

            // One fitting plus one pipe at the point always gives a transition, whatever the angle
            // or sizes.
            if (fittings.Count == 1 && mepcurves.Count == 1)
            {
              fi = NewTransitionFitting(_document, connectors[0], connectors[1]);
              DocumentRefreshUtils.RegenerateDocument(_document);

            }
            else if (mepcurves.Count == 2)
            {
              Curve pipe1 = mepcurves[0].GetLocationCurveCurve();
              Curve pipe2 = mepcurves[1].GetLocationCurveCurve();

              XYZ c1 = pipe1.GetVectorOfCurve();
              XYZ c2 = pipe2.GetVectorOfCurve();
              // AngleTo returns a value from 0 to π, so 0 and π both mean the pipes are aligned.
              double angle = c1.AngleTo(c2);

              // Pipes within 0.01 rad of a right angle get an elbow; the diameters are not
              // compared.
              if (Math.Abs(Math.PI / 2 - angle) < 0.01)
              {
                fi = NewElbowFitting(_document, connectors[0], connectors[1]);
                DocumentRefreshUtils.RegenerateDocument(_document);
              }
              else
              {
                double d1 = mepcurves[0].GetParameterValueAsDoubleNotNullable(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                double d2 = mepcurves[1].GetParameterValueAsDoubleNotNullable(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                // For example, aligned pipes of 0.5 and 0.33 ft get a transition. Pipes of equal
                // size, or pipes at any other angle, get nothing.
                if ((Math.Abs(angle) < 0.001 || Math.Abs(Math.PI - angle) < 0.001) && Math.Abs(d1 - d2) > 0.001)
                {
                  fi = NewTransitionFitting(_document, connectors[0], connectors[1]);
                  DocumentRefreshUtils.RegenerateDocument(_document);
                }
              }
            }
          }
        }
      }
      catch (Exception) { }
    }
    /// <summary>
    /// For each connector of element, checks every connector that references it and belongs to
    /// another element. A curve or cap there becomes an entry pairing that connector
    /// (ComponentConnector) with element's connector (ParentConnector). A two-connector family
    /// instance that is not a cap is looked through, and each curve or cap beyond it adds an entry
    /// for the fitting whose ChildNode holds the far connector. Family instances with any other
    /// connector count add nothing.
    /// </summary>
    public static List<LanmeNo.MepUtils.StorageClasses.ConnectorsAndElement> GetConnectedMepCurvesOrCap(Autodesk.Revit.DB.Element element)
    {
      // element ist die Damper als FamilyInstance
      List<LanmeNo.MepUtils.StorageClasses.ConnectorsAndElement> returnValue = new List<LanmeNo.MepUtils.StorageClasses.ConnectorsAndElement>();
      try
      {
        if (element != null && element.Id != Autodesk.Revit.DB.ElementId.InvalidElementId)
        {
          List<Autodesk.Revit.DB.Connector> elementConnectors = ConnectorUtils.GetConnectors(element);
          if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(elementConnectors))
          {
            foreach (Autodesk.Revit.DB.Connector ec in elementConnectors)
            {
              foreach (Autodesk.Revit.DB.Connector ar in ec.AllRefs)
              {
                // Comparing UniqueId drops references back to element itself.
                if (element.UniqueId != ar.Owner.UniqueId)
                {
                  if (ar.Owner is Autodesk.Revit.DB.MEPCurve)
                  {
                    returnValue.Add(new LanmeNo.MepUtils.StorageClasses.ConnectorsAndElement()
                    {
                      ComponentConnector = ar,
                      ParentConnector = ec
                    });
                  }
                  else if (ar.Owner is Autodesk.Revit.DB.FamilyInstance)
                  {
                    //Hier gibt's 3 Fälle: Cap; Fitting && Nicht Mechanical Fitting
                    if (PartTypeUtils.GetPartType(ar.Owner) == Autodesk.Revit.DB.PartType.Cap)
                    {
                      //Cap
                      returnValue.Add(new LanmeNo.MepUtils.StorageClasses.ConnectorsAndElement()
                      {
                        ComponentConnector = ar,
                        ParentConnector = ec
                      });
                    }
                    else
                    {
                      //Prüfe, ob gefunden ist und die Teile dieses Fittings, die durch Start und Endpunkt des Elements gehen. Dann da weitermachen 
                      List<Autodesk.Revit.DB.Connector> fittingConnectors = ConnectorUtils.GetConnectors(ar.Owner);
                      // Only two-connector family instances, the inline kind with one far side,
                      // are followed. Tees and crosses are skipped.
                      if (fittingConnectors != null && fittingConnectors.Count == 2)
                      {
                        foreach (Autodesk.Revit.DB.Connector fc in fittingConnectors)
                        {
                          foreach (Autodesk.Revit.DB.Connector far in fc.AllRefs)
                          {
                            // Excluding both the start element and this fitting leaves only the
                            // connectors on the fitting's far side.
                            if (element.UniqueId != far.Owner.UniqueId && ar.Owner.UniqueId != far.Owner.UniqueId)
                            {
                              //gemäß Tree Logik passts
                              if (far.Owner is Autodesk.Revit.DB.MEPCurve || PartTypeUtils.GetPartType(far.Owner) == Autodesk.Revit.DB.PartType.Cap)
                              {
                                LanmeNo.MepUtils.StorageClasses.ConnectorsAndElement x = new LanmeNo.MepUtils.StorageClasses.ConnectorsAndElement()
                                {
                                  ComponentConnector = ar,
                                  ParentConnector = ec
                                };

                                x.ChildNode = new LanmeNo.MepUtils.StorageClasses.ConnectorsAndElement()
                                {
                                  ComponentConnector = far,
                                  ParentConnector = fc
                                };
                                returnValue.Add(x);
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
        }
      }
      catch
      {
      }

      return returnValue;
    }
    /// <summary>
    /// Collects the distinct points on all face edges of the fitting and keeps those that lie on
    /// the line through its location point along HandOrientation. It returns the line between the
    /// two points farthest apart, ordered along HandOrientation. The result is null when no points
    /// are found or when any step throws, for example when fewer than two points lie on the line.
    /// </summary>
    public static Autodesk.Revit.DB.Curve GetFittingDummyLocationCurveByHandOrientationAndLocationPoint(Autodesk.Revit.DB.FamilyInstance fitting)
    {
      Autodesk.Revit.DB.Curve rl = null;
      //Nach Handorientierung im Locationpoint
      try
      {
        List<Autodesk.Revit.DB.XYZ> points = fitting.GetFacesAll().GetPointsOfFaceEadges()?.GetDistinctPoints()?.ToList();
        if (!CollectionUtils.IsNullOrEmptyIList(points))
        {
          Curve c = fitting.GetLocationPointPoint().NewLine(fitting.HandOrientation, false);
          points = points.GetOnCurve(c);
          List<Autodesk.Revit.DB.XYZ> sortPoints = points.GetMostDistantTwoPoints().OrderPoints(fitting.HandOrientation);
          rl = sortPoints[0].NewLine(sortPoints[1], true);
        }
      }
      catch (Exception)
      {
        //Fehler Unendlich
      }
      return rl;
    }
    /// <summary>
    /// All five checks read GetMechanicalFittingPartType, so a null fi or one without a
    /// MechanicalFitting model returns false from each of them.
    /// </summary>
    public static bool IsTransition(FamilyInstance fi)
    {
      return GetMechanicalFittingPartType(fi) == PartType.Transition;
    }
    public static bool IsCap(FamilyInstance fi)
    {
      return GetMechanicalFittingPartType(fi) == PartType.Cap;
    }
    public static bool IsElbow(FamilyInstance fi)
    {
      return GetMechanicalFittingPartType(fi) == PartType.Elbow;
    }
    public static bool IsTee(FamilyInstance fi)
    {
      return GetMechanicalFittingPartType(fi) == PartType.Tee;
    }
    public static bool IsCross(FamilyInstance fi)
    {
      return GetMechanicalFittingPartType(fi) == PartType.Cross;
    }

    /// <summary>
    /// Returns the MechanicalFitting's PartType. When fi is null or its MEPModel is not a
    /// MechanicalFitting, it returns the value -1 cast to PartType.
    /// </summary>
    public static PartType GetMechanicalFittingPartType(this FamilyInstance fi)
    {
      if (!(fi?.MEPModel is MechanicalFitting mf))
      {
        return (PartType)(-1);
      }
      return mf.PartType;
    }
  }
}
