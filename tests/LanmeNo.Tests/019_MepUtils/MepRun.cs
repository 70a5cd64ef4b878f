/*
 * Builds the MEP elements that the other tests share. Static helpers make points in the XY plane,
 * make pipes, make family instances with end connectors, and find a connector by its position. The
 * constructor wires a run of equipment, pipe, union and pipe. Tests either create a MepRun for
 * that run or import the helpers with using static and lay out their own elements.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using LanmeNo.MepUtils;

namespace LanmeNo.Tests.MepUtils
{
    /// <summary>
    /// A small connected run on the stand-in: equipment at the origin, pipe 1 along X to 10, a
    /// union from 10 to 11, pipe 2 from 11 to 20, each linked to the next.
    /// </summary>
    internal class MepRun
    {
        public readonly Document Doc = new Document();
        public FamilyInstance Equipment, Union;
        public Pipe Pipe1, Pipe2;

        /// <summary>
        /// withEquipment false leaves Equipment null and Pipe1's start at 0 unconnected, so the run
        /// has an open end there.
        /// </summary>
        public MepRun(bool withEquipment = true)
        {
            if (withEquipment)
                Equipment = Instance(Doc, null, (P(0), XYZ.BasisX));
            Pipe1 = NewPipe(Doc, P(0), P(10));
            // Each connector's basisZ points out of the fitting: the face at 10 looks toward -X at
            // Pipe1, and the face at 11 looks toward +X at Pipe2.
            Union = Instance(Doc, PartType.Union, (P(10), XYZ.BasisX.Negate()), (P(11), XYZ.BasisX));
            Pipe2 = NewPipe(Doc, P(11), P(20));
            if (withEquipment)
                At(Equipment, P(0)).ConnectTo(At(Pipe1, P(0)));
            At(Pipe1, P(10)).ConnectTo(At(Union, P(10)));
            At(Union, P(11)).ConnectTo(At(Pipe2, P(11)));
        }

        public static XYZ P(double x, double y = 0) => new XYZ(x, y, 0);

        public static Pipe NewPipe(Document doc, XYZ start, XYZ end) =>
            Pipe.Create(doc, ElementId.InvalidElementId, ElementId.InvalidElementId, ElementId.InvalidElementId, start, end);

        public static FamilyInstance Instance(Document doc, PartType? partType, params (XYZ origin, XYZ basisZ)[] connectors)
        {
            var instance = doc.AddElement(new FamilyInstance());
            // A null part type gives a plain MEPModel, used here for equipment; any part type
            // gives a MechanicalFitting of that type.
            instance.MEPModel = partType == null ? new MEPModel(instance) : new MechanicalFitting(instance, partType.Value);
            foreach (var c in connectors)
                instance.MEPModel.ConnectorManager.AddConnector(ConnectorType.End, c.origin, c.basisZ);
            return instance;
        }

        /// <summary>
        /// Single throws if no connector, or more than one, sits at the point, so layouts must keep
        /// connectors of one element at distinct positions.
        /// </summary>
        public static Connector At(Element element, XYZ point) =>
            ConnectorUtils.GetConnectors(element).Single(c => c.Origin.IsAlmostEqualTo(point));
    }
}
