/*
 * Holds a mutable record of one element's placement data, filled by either constructor and
 * changeable afterwards through read-write properties, with no validation of any value.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;

namespace LanmeNo.Revit.Extentions.Forms
{
    /// <summary>
    /// Representation d'information pour les elements copiés : ElementId, point d'insertion, host element
    /// </summary>
    public class SelectedElementsInfo
    {
        /// <summary>
        /// Each backing field is exposed by a public setter, so any code holding this object can
        /// replace a value after construction.
        /// </summary>
        private ElementId _id;
        private XYZ _insertionPoint;
        private Element _host;
        private XYZ _facingOrientation;
        private XYZ _handOrientation;
        private double _rotation;
        public XYZ HandOrientation
        {
            get { return _handOrientation; }
            set { _handOrientation = value; }
        }

        public XYZ FacingOrientation
        {
            get { return _facingOrientation; }
            set { _facingOrientation = value; }
        }

        public double Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public Element Host
        {
            get { return _host; }
            set { _host = value; }
        }

        /// <summary>
        /// Leaves the facing and hand orientations null and the rotation at 0, so a reader cannot
        /// tell an unset rotation from a real zero.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host)
        {
            this._id = id;
            this._insertionPoint = insertionPoint;
            this._host = host;
        }

        /// <summary>
        /// Fills every field, storing each argument exactly as given, without null or range checks.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host, XYZ facing, double rotation, XYZ handOrientation)
        {
            this._id = id;
            this._insertionPoint = insertionPoint;
            this._host = host;
            this._facingOrientation = facing;
            this._rotation = rotation;
            this._handOrientation = handOrientation;
        }

        public XYZ InsertionPoint
        {
            get { return _insertionPoint; }
            set { _insertionPoint = value; }
        }

        public ElementId Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
