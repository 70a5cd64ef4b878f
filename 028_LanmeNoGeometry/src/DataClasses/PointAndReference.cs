/*
 * Holds a point together with a Revit Reference and an optional tag. Each instance gets a fresh
 * GUID string as its identifier when it is created, and the UID setter can replace it.
 */
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.DataClasses
{
    public class PointAndReference
    {
        private XYZ _point;
        private Reference _referenceAPI;
        /// <summary>
        /// Each construction makes a new GUID, so two instances with the same point and reference
        /// still differ by UID unless it is reassigned.
        /// </summary>
        private string _UID = Guid.NewGuid().ToString();
        private string _tag;

        public PointAndReference(XYZ p, Reference r)
        {
            _point = p;
            _referenceAPI = r;
        }

        public PointAndReference(XYZ p, Reference r, string tag) : this(p, r)
        {
            _tag = tag;
        }

        public XYZ Point
        {
            get { return _point; }
            set { _point = value; }
        }

        public Reference ReferenceAPI
        {
            get { return _referenceAPI; }
            set { _referenceAPI = value; }
        }

        public string UID
        {
            get { return _UID; }
            set { _UID = value; }
        }

        public string Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
    }
}
