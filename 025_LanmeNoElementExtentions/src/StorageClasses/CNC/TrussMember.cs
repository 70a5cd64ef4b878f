/*
 * A CNC element for one member of a truss, which caches a typed reference to its parent truss
 * alongside the base class's ParentElement.
 */
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;
using System;

namespace LanmeNo.ElementExtentions.StorageClasses.CNC
{
    public class TrussMember : CNCElement
    {
        public Truss parent;
        public Truss Parent
        {
            get
            {
                // Fills the cache from ParentElement on first read. If that element is not a
                // Truss, the cast gives null, so the getter tries again on every read.
                if (parent == null)
                {
                    parent = ParentElement as Truss;
                }
                return parent;
            }
            set
            {
                parent = value;
                // Both are written so that the cached field and the base element stay in step.
                ParentElement = value;
            }
        }
        public TrussMember() : base()
        {
        }

        public TrussMember(Truss parent, FamilyInstance instance, CNCElementType memberType, Curve curve, XYZ point, CncCommand cncCommand) : this()
        {
            ParentElement = parent;
            InstanceElement = instance;
            MemberType = memberType;
            CurveOfInstance = curve;
            PointOfInstance = point;
            CncCommandForCode = cncCommand;
        }

        public TrussMember(CNCElement member)
        {
            CopyFieldsFrom(member);
        }
    }
}
