/*
 * One detail to be inserted at a point of the layout: where it lies, how it is turned and moved,
 * in which direction and how far its face is searched, the element it connects to and the host
 * connection it was laid out for.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;
using LanmeNo.Revit.InsertExtensions.Model.Connection;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.InsertExtensions.Insertion
{
    public class PointDetailInsertion
    {
        public PointDetailInsertion(XYZ layoutLocation, bool doNotPlaceDetailInPointIfAnotherDetailExists)
        {
            LayoutLocation = layoutLocation;
            DoNotPlaceDetailInPointIfAnotherDetailExists = doNotPlaceDetailInPointIfAnotherDetailExists;
        }

        public XYZ LayoutLocation { get; private set; }
        public double Rotation { get; set; }
        public XYZ Translation { get; set; }
        public bool DoNotPlaceDetailInPointIfAnotherDetailExists { get; set; }
        public XYZ DefaultSearchingDirection { get; set; }

        /// <summary>
        /// For real intersections: each direction the detail's face is searched in, with how far.
        /// </summary>
        public List<Tuple<XYZ, double>> DefaultSearchingDirections { get; set; }
        public bool TopByProject { get; set; }
        public double DefaultSearchingDistance { get; set; }
        public Location? SearchingDirection { get; set; }
        public XYZ ConnectedElementDirectionFromConnection { get; set; }
        public ConnectionToElement ConnectToElement { get; set; }
        public IPlaceOnHostSideValidator PlaceOnHostSideValidator { get; set; }
        public DetailsHostEndPointConnectionData HostConnectionEndData { get; set; }

        /// <summary>
        /// The detail inserted for this point and where it went in; null until it is inserted.
        /// </summary>
        public FamilyInstance Detail { get; set; }
        public XYZ InsertLocation { get; set; }

        public void SetLayoutLocation(XYZ layoutLocation)
        {
            LayoutLocation = layoutLocation;
        }

        /// <summary>
        /// A copy of this insertion; the connection, validator and end data are shared with it.
        /// </summary>
        public object GetCopy() => MemberwiseClone();
    }
}
