/*
 * Decides which CNC tooling commands (Dimple, Swage, Lip_Cut, Notch, End_Truss) a framing member
 * gets at one of its connections. The choice depends on the connection type, on whether the member
 * is treated as the stud, and optionally on whether one member's solid cuts the other's.
 * GetCncCommandsFromConnection tests a fixed chain of connection-type predicates and builds the
 * list for the first group that matches. GetCncCommandsFromConnectionInversed answers ten SM_
 * types itself and hands every other type back to it with isStud negated. PE_PE joints go to
 * GetPlateEndWithPlateEndCommands, which works from the joint's angle in the plane of
 * leftDirection and upDirection; the class keeps no state between calls.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.Connections
{
    public static class CncConnectionTypeUtils
    {
        /// <summary>
        /// Returns true when a cut is found in a direction the flags allow. When memberIsStud is
        /// set, SolidUtilities.IsElementCutted is asked with the connected member's instance first
        /// and the member's second; when the connected member's type is a stud, the order is
        /// reversed. Because &amp;&amp; binds tighter than ||, the solid check runs only for a side
        /// whose flag is true. Two non-stud members therefore return false without any geometry
        /// work.
        /// </summary>
        public static bool StudIsCuttingPlate(CNCElement member, CNCElement connectedMember, bool memberIsStud)
        {
            var connectedIsStud = CNCElementTypeUtils.IsStud(connectedMember.MemberType);

            return memberIsStud && SolidUtilities.IsElementCutted(connectedMember.InstanceElement, member.InstanceElement) ||
                connectedIsStud && SolidUtilities.IsElementCutted(member.InstanceElement, connectedMember.InstanceElement);
        }

        /// <summary>
        /// Same shape as StudIsCuttingPlate, but callers pass !isStud as memberIsPlate. The local
        /// connectedIsStud holds the negation of IsStud, so the second solid check runs only when
        /// the connected member's type is not a stud.
        /// </summary>
        public static bool PlateIsCuttingStud(CNCElement member, CNCElement connectedMember, bool memberIsPlate)
        {
            var connectedIsStud = !CNCElementTypeUtils.IsStud(connectedMember.MemberType);

            return memberIsPlate && SolidUtilities.IsElementCutted(connectedMember.InstanceElement, member.InstanceElement) ||
                connectedIsStud && SolidUtilities.IsElementCutted(member.InstanceElement, connectedMember.InstanceElement);
        }

        /// <summary>
        /// Builds the list for one connected element from its stored TypeOfConnection alone,
        /// without the cut analysis or geometry used elsewhere. It returns at most one command, and
        /// an empty list for INVALID or any type not listed.
        /// </summary>
        public static List<CncCommand> GetCncCommandsForKnudsonExporter(CNCElement connectedElement, bool isStud)
        {
            // The 'Butt Connection' parameter is read from the family type (Symbol), not the
            // instance. A missing parameter counts as not butt, and only the integer value 1
            // counts as butt.
            var isButtConnection = connectedElement.InstanceElement.Symbol.LookupParameter("Butt Connection");
            var butt = isButtConnection != null && isButtConnection.AsInteger() == 1;

            var commands = new List<CncCommand>();

            switch (connectedElement.TypeOfConnection)
            {
                case CncConnectionType.PE_PE: commands.Add(CncCommand.Dimple); break;
                case CncConnectionType.EESS:
                case CncConnectionType.EEPP: commands.Add(CncCommand.Dimple); break;
                case CncConnectionType.SBE_PEL:
                case CncConnectionType.STE_PEL:
                case CncConnectionType.SBE_PML:
                case CncConnectionType.STE_PML: commands.Add(CncCommand.Dimple); break;
                case CncConnectionType.SBE_PEN:
                case CncConnectionType.STE_PEN: commands.Add(CncCommand.Dimple); break;
                case CncConnectionType.SBE_PMN:
                case CncConnectionType.STE_PMN: commands.Add(CncCommand.Dimple); break;
                case CncConnectionType.SM_SSEL:
                case CncConnectionType.SM_SEEL: commands.Add(CncCommand.Dimple); break;
                case CncConnectionType.SM_PSEL:
                case CncConnectionType.SM_PSEN:
                case CncConnectionType.SM_PEEL:
                case CncConnectionType.SM_PEEN:
                case CncConnectionType.SM_SSEN:
                // These six SM_ types get a Dimple unless the type is marked as a butt connection,
                // in which case nothing is added.
                case CncConnectionType.SM_SEEN: if (!butt) commands.Add(CncCommand.Dimple); break;
                case CncConnectionType.SM_PML:
                case CncConnectionType.SM_PMN:
                case CncConnectionType.SM_SML:
                // For these four types a stud gets a Swage and any other member a Dimple; for
                // example, isStud=true with SM_PMN gives [Swage].
                case CncConnectionType.SM_SMN: commands.Add(isStud ? CncCommand.Swage : CncCommand.Dimple); break;
                case CncConnectionType.INVALID:
                default:
                    break;
            }

            return commands;
        }

        /// <summary>
        /// isStud says whether member is treated as the stud side. Branches are tested in order and
        /// only the first matching group runs, so reordering them changes the result for any type
        /// that satisfies several predicates. With analyzeCuts false no solid checks run and every
        /// branch takes its uncut path. leftDirection and upDirection are used only by the PE_PE
        /// branch, and a type matching no branch yields an empty list.
        /// </summary>
        public static List<CncCommand> GetCncCommandsFromConnection(CncConnectionType connection, bool isStud, CNCElement member, CNCElement connectedMember, XYZ leftDirection, XYZ upDirection, bool analyzeCuts)
        {
            var connectionsOutput = new List<CncCommand>();

            // Any exception is swallowed and the commands added up to that point are returned. A
            // failing solid or parameter query therefore yields a partial or empty list instead of
            // an error.
            try
            {
                // STUD => CONNECTED PLATE
                if (connection.IsStudEndPointToPlateEndPointOnOpenSide() || connection.IsStudEndPointToPlateMiddleOnOpenSide())
                {
                    // The member counts as a plate when it is not the stud, hence !isStud. When
                    // this flag is true, control moves to the second set of lists below.
                    var studIsCutted = analyzeCuts && PlateIsCuttingStud(member, connectedMember, !isStud);

                    if (!studIsCutted)
                    {
                        // In the uncut case the stud gets [Dimple, Swage, End_Truss] and the plate
                        // gets [Dimple, Lip_Cut], plus End_Truss when a plate endpoint takes part.
                        if (isStud)
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Swage);
                            connectionsOutput.Add(CncCommand.End_Truss);
                        }
                        else
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Lip_Cut);

                            if (connection.IsPlateEndPointParticipatingInConnection())
                                connectionsOutput.Add(CncCommand.End_Truss);
                        }
                    }
                    else
                    {
                        // In the cut case the two open-side kinds split. A stud at a plate middle
                        // always gets a Notch, while at a plate endpoint the Notch depends on the
                        // Butt tf parameter.
                        if (connection.IsStudEndPointToPlateMiddleOnOpenSide())
                        {
                            if (isStud)
                            {
                                connectionsOutput.Add(CncCommand.Dimple);
                                connectionsOutput.Add(CncCommand.Lip_Cut);
                                connectionsOutput.Add(CncCommand.Notch);
                                connectionsOutput.Add(CncCommand.End_Truss);
                            }
                            else
                            {
                                connectionsOutput.Add(CncCommand.Dimple);
                                connectionsOutput.Add(CncCommand.Swage);
                            }
                        }
                        else if (connection.IsStudEndPointToPlateEndPointOnOpenSide())
                        {
                            if (isStud)
                            {
                                connectionsOutput.Add(CncCommand.Dimple);
                                connectionsOutput.Add(CncCommand.Lip_Cut);

                                // IsButtTf turns a missing Butt tf value into true, so the Notch
                                // is added only when the parameter reads as false.
                                var isButt = IsButtTf(connectedMember);
                                
                                if (!isButt)
                                    connectionsOutput.Add(CncCommand.Notch);
                                connectionsOutput.Add(CncCommand.End_Truss);
                            }
                            else
                            {
                                connectionsOutput.Add(CncCommand.Dimple);
                                connectionsOutput.Add(CncCommand.Swage);

                                if (connection.IsPlateEndPointParticipatingInConnection())
                                    connectionsOutput.Add(CncCommand.End_Truss);
                            }
                        }
                    }
                }
                // CONNECTED STUD => OTHER PLATE
                else if (connection.IsStudEndPointToPlateMiddleOnClosedSide())
                {
                    // When a cut is found the roles swap, so a member passed as the stud is
                    // handled as the plate and the reverse. Example: isStud=true, analyzeCuts=true
                    // and a cut found give isStud=false, so the list is [Dimple, Swage]. The
                    // reassignment only changes this call's copy of the parameter.
                    isStud = (analyzeCuts && StudIsCuttingPlate(member, connectedMember, isStud)) ? !isStud : isStud;

                    if (isStud)
                    {
                        connectionsOutput.Add(CncCommand.Dimple);
                        connectionsOutput.Add(CncCommand.Lip_Cut);
                        connectionsOutput.Add(CncCommand.Notch);
                        connectionsOutput.Add(CncCommand.End_Truss);
                    }
                    else
                    {
                        connectionsOutput.Add(CncCommand.Dimple);
                        connectionsOutput.Add(CncCommand.Swage);
                    }
                }
                // ANY STUD END POINT CONNECTED IN CLOSED SIDE TO OTHER_PLATE END POINT
                else if (connection.IsStudEndPointToPlateEndPointOnClosedSide())
                {
                    // Without a cut the stud gets [Dimple, Swage, End_Truss] and the plate
                    // [Dimple, Notch]; with a cut both lists end in End_Truss.
                    var studIsCutted = analyzeCuts && PlateIsCuttingStud(member, connectedMember, !isStud);

                    if (!studIsCutted)
                    {
                        if (isStud)
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Swage);
                            connectionsOutput.Add(CncCommand.End_Truss);
                        }
                        else
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Notch);
                        }
                    }
                    else
                    {
                        if (isStud)
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Lip_Cut);
                            connectionsOutput.Add(CncCommand.Notch);
                            connectionsOutput.Add(CncCommand.End_Truss);
                        }
                        else
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Swage);
                            connectionsOutput.Add(CncCommand.End_Truss);
                        }
                    }
                }
                // STUD OPEN SIDE TO STUD END POINT
                else if (connection.IsStudMiddleOpenSideToStudEndPoint())
                {
                    // Both the role and the branch follow the cut result here. Traced: isStud=true
                    // with a cut found sets isStud=false and enters the else branch, whose
                    // non-stud arm gives [Dimple, Lip_Cut, Notch, End_Truss]. With no cut, the
                    // same member gets [Dimple, Lip_Cut].
                    var studIsCutted = analyzeCuts && StudIsCuttingPlate(member, connectedMember, isStud);

                    isStud = studIsCutted ? !isStud : isStud;

                    if (!studIsCutted)
                    {
                        if (isStud)
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Lip_Cut);
                        }
                        else
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Swage);
                            connectionsOutput.Add(CncCommand.End_Truss);
                        }
                    }
                    else
                    {
                        if (isStud)
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Swage);
                        }
                        else
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Lip_Cut);
                            connectionsOutput.Add(CncCommand.Notch);
                            connectionsOutput.Add(CncCommand.End_Truss);
                        }
                    }
                }
                // ANY STUD MIDDLE ELEMENT TO PLATE END POINT / STUD END POINT IN CLOSE SIDE
                else if (connection.IsStudMiddleAnySideToPlateEndPoint() || connection.IsStudMiddleClosedSideToStudEndPoint())
                {
                    // This branch covers both predicates. Its cut path splits again, and that
                    // second test is reached only by types that already passed this branch's
                    // condition.
                    var studIsCutted = analyzeCuts && PlateIsCuttingStud(member, connectedMember, !isStud);

                    if (!studIsCutted)
                    {
                        if (isStud)
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Swage);
                        }
                        else
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Lip_Cut);
                            connectionsOutput.Add(CncCommand.Notch);
                            connectionsOutput.Add(CncCommand.End_Truss);
                        }
                    }
                    else
                    {
                        // Closed-side types give the stud [Dimple, Notch] with no Lip_Cut. The
                        // remaining types give the stud [Dimple, Lip_Cut] plus a Notch unless Butt
                        // tf is true or missing.
                        if (connection.IsStudMiddleClosedSideToStudEndPoint() || connection.IsStudMiddleClosedSideToPlateEndPoint())
                        {
                            if (isStud)
                            {
                                connectionsOutput.Add(CncCommand.Dimple);
                                connectionsOutput.Add(CncCommand.Notch);
                            }
                            else
                            {
                                connectionsOutput.Add(CncCommand.Dimple);
                                connectionsOutput.Add(CncCommand.Swage);
                                connectionsOutput.Add(CncCommand.End_Truss);
                            }
                        }
                        else
                        {
                            if (isStud)
                            {
                                connectionsOutput.Add(CncCommand.Dimple);
                                connectionsOutput.Add(CncCommand.Lip_Cut);

                                var isButt = IsButtTf(connectedMember);
                                if (!isButt) 
                                    connectionsOutput.Add(CncCommand.Notch);
                            }
                            else
                            {
                                connectionsOutput.Add(CncCommand.Dimple);
                                connectionsOutput.Add(CncCommand.Swage);
                                connectionsOutput.Add(CncCommand.End_Truss);
                            }
                        }
                    }
                }
                // ANY STUD MIDDLE ELEMENT TO OTHER ANY STUD MIDDLE ELEMENT
                else if (connection.IsMiddleToMiddleConnection())
                {
                    // Without a cut the stud gets [Dimple, Swage] and the plate [Dimple, Lip_Cut,
                    // Notch]; a cut swaps which side receives each list. Neither path adds
                    // End_Truss.
                    var studIsCutted = analyzeCuts && PlateIsCuttingStud(member, connectedMember, !isStud);  // Se ajusta el isStud == !isStud

                    if (!studIsCutted)
                    {
                        if (isStud)
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Swage);
                        }
                        else
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Lip_Cut);
                            connectionsOutput.Add(CncCommand.Notch);
                        }
                    }
                    else
                    {
                        if (isStud)
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Lip_Cut);
                            connectionsOutput.Add(CncCommand.Notch);
                        }
                        else
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Swage);
                        }
                    }
                }
                // PLATE END POINT TO PLATE ANY END POINT
                else if (connection.IsEndToEndOnSameLineConnection())
                {
                    // This test comes before the PE_PE check, so a PE_PE type that also satisfies
                    // it gets only a Dimple and never reaches the angle analysis.
                    connectionsOutput.Add(CncCommand.Dimple);
                }
                // PLATE END POINT TO OTHER PLATE END POINT
                else if (connection == CncConnectionType.PE_PE)
                {
                    // The helper appends to connectionsOutput in place, so its commands are
                    // returned by the line below.
                    GetPlateEndWithPlateEndCommands(member, connectedMember, leftDirection, upDirection, connectionsOutput);
                }
            }
            catch { }

            return connectionsOutput;
        }

        /// <summary>
        /// Reads Butt tf from the instance or its type as a nullable boolean. A null result becomes
        /// true, so callers add a Notch only for an explicit false.
        /// </summary>
        private static bool IsButtTf(CNCElement connectedMember)
        {
            var isButtPar = ParameterUtilsAc.GetParameterValueAsBooleanNullableInstanceOrType(connectedMember.InstanceElement, "Butt tf") ?? true;
            return isButtPar;
        }

        /// <summary>
        /// Ten SM_ types get fixed lists here with no solid checks, so analyzeCuts has no effect
        /// for them. Every other type, INVALID included, goes to GetCncCommandsFromConnection with
        /// isStud negated. Example: PE_PE with isStud=true is computed as if the member were not
        /// the stud.
        /// </summary>
        public static List<CncCommand> GetCncCommandsFromConnectionInversed(CncConnectionType connection, bool isStud, CNCElement member, CNCElement connectedMember, XYZ leftDirection, XYZ upDirection, bool analyzeCuts)
        {
            // Por las inversiones, los cortes se hacen inversamente
            var connectionsOutput = new List<CncCommand>();

            try
            {
                switch (connection)
                {
                    case CncConnectionType.SM_PSEL:
                    case CncConnectionType.SM_PEEL:
                        if (isStud)
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Lip_Cut);
                        }
                        else
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Swage);
                            connectionsOutput.Add(CncCommand.End_Truss);
                        }
                        break;
                    case CncConnectionType.SM_PSEN:
                    case CncConnectionType.SM_PEEN:
                    case CncConnectionType.SM_SSEN:
                    case CncConnectionType.SM_SEEN:
                        if (isStud)
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Notch);
                        }
                        else
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Swage);
                            connectionsOutput.Add(CncCommand.End_Truss);
                        }
                        break;
                    case CncConnectionType.SM_PML:
                    case CncConnectionType.SM_PMN:
                    case CncConnectionType.SM_SML:
                    case CncConnectionType.SM_SMN:
                        if (isStud)
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Lip_Cut);
                            connectionsOutput.Add(CncCommand.Notch);
                        }
                        else
                        {
                            connectionsOutput.Add(CncCommand.Dimple);
                            connectionsOutput.Add(CncCommand.Swage);
                        }
                        break;
                    default:
                        // Returns the delegated list directly and bypasses connectionsOutput; the
                        // delegated method has its own catch.
                        return GetCncCommandsFromConnection(connection, !isStud, member, connectedMember, leftDirection, upDirection, analyzeCuts);
                }
            }
            catch { }

            return connectionsOutput;
        }

        /// <summary>
        /// Finds which end of each curve lies at the joint from the four end-to-end distances, then
        /// builds vectors from those ends. It measures the joint angle around the normal of the
        /// leftDirection/upDirection plane. It then appends Dimple, then Lip_Cut or Swage, then
        /// End_Truss unless the angle is straight.
        /// </summary>
        private static void GetPlateEndWithPlateEndCommands(
            CNCElement member,
            CNCElement connectedMember,
            XYZ leftDirection,
            XYZ upDirection,
            List<CncCommand> commands)
        {
            // Gives the index (0 or 1) of member's end closest to either end of connectedMember:
            // the smallest of the four distances wins and its Item2 is the member end. Example: if
            // member end 1 touches connected end 0, distances such as [3, 2, 0, 1] give 1. On a
            // tie, the first listed pair wins because OrderBy keeps the input order.
            var memberConnectedEndpoint = new List<Tuple<double, int>>()
            {
                new Tuple<double, int>(CurveUtils.GetEndPoint(member.CurveOfInstance, 0).DistanceTo(CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 0)), 0),
                new Tuple<double, int>(CurveUtils.GetEndPoint(member.CurveOfInstance, 0).DistanceTo(CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 1)), 0),
                new Tuple<double, int>(CurveUtils.GetEndPoint(member.CurveOfInstance, 1).DistanceTo(CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 0)), 1),
                new Tuple<double, int>(CurveUtils.GetEndPoint(member.CurveOfInstance, 1).DistanceTo(CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 1)), 1)
            }.OrderBy(x => x.Item1).First().Item2;

            var vector = member.CurveOfInstance.GetVectorOfCurve();
            // (i + 1) % 2 maps 0 to 1 and 1 to 0, giving the member's far end. The vector is the
            // GetVector result between the joined end and the far end.
            var connectedPointToMember = (CurveUtils.GetEndPoint(member.CurveOfInstance, memberConnectedEndpoint).GetVector(CurveUtils.GetEndPoint(member.CurveOfInstance, (memberConnectedEndpoint + 1) % 2)));

            var equalDirection = false;

            // equalDirection records whether the curve's own direction vector matches that
            // joined-to-far vector.
            if (VectorUtils.IsVectorsEqual(vector, connectedPointToMember))
            {
                equalDirection = true;
            }

            // A plane through the origin whose normal is leftDirection × upDirection. Only its
            // Normal is used, as the axis for the signed angle below.
            var plane = PlaneUtils.NewPlane(leftDirection.CrossProduct(upDirection), XYZ.Zero);

            // Uses the same four distances as above, but Item2 now holds the connected member's
            // end index, so the minimum picks the connected end at the joint. In the earlier
            // example the result is 0.
            var connectedConnectedEndpoint = new List<Tuple<double, int>>()
            {
                new Tuple<double, int>(CurveUtils.GetEndPoint(member.CurveOfInstance, 0).DistanceTo(CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 0)), 0),
                new Tuple<double, int>(CurveUtils.GetEndPoint(member.CurveOfInstance, 0).DistanceTo(CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 1)), 1),
                new Tuple<double, int>(CurveUtils.GetEndPoint(member.CurveOfInstance, 1).DistanceTo(CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 0)), 0),
                new Tuple<double, int>(CurveUtils.GetEndPoint(member.CurveOfInstance, 1).DistanceTo(CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 1)), 1)
            }.OrderBy(x => x.Item1).First().Item2;

            var connectedVector = connectedMember.CurveOfInstance.GetVectorOfCurve();

            var connectedPointToConnectedConnected = (CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, connectedConnectedEndpoint).GetVector(CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, (connectedConnectedEndpoint + 1) % 2)));

            // connectedVector is reversed when it matches the connected member's joined-to-far
            // direction.
            if (VectorUtils.IsVectorsEqual(connectedVector, connectedPointToConnectedConnected))
            {
                connectedVector = connectedVector.Negate();
            }

            var angleInHorizontal = AngleUtils.GetMinAngle(vector, leftDirection);
            var ymn2 = (vector.CrossProduct(connectedVector)).Normalize();
            ymn2 = connectedPointToMember.CrossProduct(connectedPointToConnectedConnected).Negate().Normalize();

            var angle = 0.0;

            if (equalDirection)
            {
                angle = connectedPointToMember.AngleOnPlaneTo(connectedPointToConnectedConnected, ymn2);
            }
            else
            {
                angle = connectedPointToConnectedConnected.AngleOnPlaneTo(connectedPointToMember, ymn2);
            }
            
            // The angle kept for the tests below is this one, measured about plane.Normal. The
            // operand order depends on which side of leftDirection the member's vector points, so
            // the angle runs from the member to the connected member or the reverse.
            // AngleOnPlaneTo returns a value in [0, 2π).
            if (leftDirection.DotProduct(connectedPointToMember) > 0)
            {
                angle = connectedPointToMember.AngleOnPlaneTo(connectedPointToConnectedConnected, plane.Normal);
            }
            else
            {
                angle = connectedPointToConnectedConnected.AngleOnPlaneTo(connectedPointToMember, plane.Normal);
            }

            var angleOfConnectedInHorizontal = AngleUtils.GetMinAngle(connectedVector, leftDirection);
            // isAcute is true for angles below π; for example, 1.2 rad gives true and 4.0 rad
            // gives false.
            var isAcute = angle < Math.PI;

            var connectedIsConnectedInSameLine = false;

            // connectedIsConnectedInSameLine becomes true only when one of member's connections is
            // a stud whose insertion point lies within 0.06 of connectedMember's and whose stored
            // connection type is end-to-end. With one or no connected elements the check is
            // skipped.
            if (member.ConnectedElements.Count > 1)
            {
                var isInConnectedConnected = member.ConnectedElements.FindAll(x => CNCElementTypeUtils.IsStud(x.MemberType)); // Contains stud
                if (isInConnectedConnected.Count > 0)
                {
                    isInConnectedConnected = isInConnectedConnected.FindAll(x => x.PointOfInstance.DistanceTo(connectedMember.PointOfInstance) < 0.06).ToList();

                    connectedIsConnectedInSameLine = isInConnectedConnected.Any(x => x.TypeOfConnection.IsEndToEndConnection());
                } 
            }

            // Every plate-end joint starts with a Dimple.
            commands.Add(CncCommand.Dimple);

            // The choice is the same for either value of isAcute. Lip_Cut is added when a
            // same-line stud was found, or when the member's minimum angle to leftDirection is
            // smaller than the connected member's; otherwise Swage is added. Example: 0.3 rad
            // against 1.1 rad gives Lip_Cut.
            if (isAcute)
            {
                if (!connectedIsConnectedInSameLine)
                {
                    if (angleInHorizontal < angleOfConnectedInHorizontal)
                    {
                        commands.Add(CncCommand.Lip_Cut);
                    }
                    else
                    {
                        commands.Add(CncCommand.Swage);
                    }
                }
                else
                {
                    commands.Add(CncCommand.Lip_Cut);
                }
            }
            else
            {
                if (!connectedIsConnectedInSameLine)
                {
                    if (angleInHorizontal < angleOfConnectedInHorizontal)
                    {
                        commands.Add(CncCommand.Lip_Cut);
                    }
                    else
                    {
                        commands.Add(CncCommand.Swage);
                    }
                }
                else
                {
                    commands.Add(CncCommand.Lip_Cut);
                }
            }

            // End_Truss is added unless AngleUtils.Is0Or180 accepts the angle, so such a joint
            // ends with only two commands.
            if (!AngleUtils.Is0Or180(angle))
            {
                commands.Add(CncCommand.End_Truss);
            }
        }

        /// <summary>
        /// True for SM_PEEL, SM_PSEL and any type that IsStudMiddleOpenSideToStudEndPoint accepts.
        /// </summary>
        internal static bool IsPlateSwageConnection(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType == CncConnectionType.SM_PEEL || cncConnectionType == CncConnectionType.SM_PSEL || cncConnectionType.IsStudMiddleOpenSideToStudEndPoint();
        }

        /// <summary>
        /// Combines four predicates with OR, so a type matching any one of them returns true.
        /// </summary>
        internal static bool IsStudStartEndSwageConnection(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType.IsStudEndPointToPlateMiddleOnOpenSide() || cncConnectionType.IsStudEndPointToPlateMiddleOnClosedSide() || cncConnectionType.IsStudMiddleOpenSideToStudEndPoint() || cncConnectionType.IsStudMiddleClosedSideToStudEndPoint();
        }

        /// <summary>
        /// Combines three predicates with OR: stud middle on any side to a plate end, or stud
        /// middle on the open or closed side to a stud end.
        /// </summary>
        internal static bool IsPlateStartNotchConnection(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType.IsStudMiddleAnySideToPlateEndPoint() || cncConnectionType.IsStudMiddleOpenSideToStudEndPoint() || cncConnectionType.IsStudMiddleClosedSideToStudEndPoint();
        }

        /// <summary>
        /// Uses the same three predicates as IsPlateStartNotchConnection, so the two return the
        /// same value for every type.
        /// </summary>
        public static bool IsPlateLipCutStartendConnection(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType.IsStudMiddleAnySideToPlateEndPoint() || cncConnectionType.IsStudMiddleOpenSideToStudEndPoint() || cncConnectionType.IsStudMiddleClosedSideToStudEndPoint();
        }
    }
}
