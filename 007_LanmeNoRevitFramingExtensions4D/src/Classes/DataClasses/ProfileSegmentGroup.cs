/*
 * Generic group of profile segments with a UID, side, number and segment list. Only UID is
 * serialized here; the left and right subclasses redeclare the other properties. Segments stays
 * null unless a subclass constructor or a caller sets it.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class ProfileSegmentGroup<T> where T : ProfileSegment
    {
        public string UID
        {
            get;
            set;
        }

        [XmlIgnore]
        public FrameSide Side
        {
            get;
            set;
        }

        [XmlIgnore]
        public int Number
        {
            get;
            set;
        }

        [XmlIgnore]
        public List<T> Segments
        {
            get;
            set;
        }
    }
}
