/*
 * A profile segment group that fixes its side to Left and starts with an empty segment list.
 * XmlInclude lets the serializer accept a TopLeftProfileSegmentGroup wherever this type is
 * expected.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    [XmlInclude(typeof(TopLeftProfileSegmentGroup))]
    public class LeftProfileSegmentGroup<T> : ProfileSegmentGroup<T> where T : ProfileSegment
    {

        /// <summary>
        /// The base class leaves Segments null, so this constructor creates the list.
        /// </summary>
        public LeftProfileSegmentGroup() : base()
        {
            Segments = new List<T>();
            Side = FrameSide.Left;
        }
        
        /// <summary>
        /// Side, Number and Segments redeclare the XmlIgnore base properties without that
        /// attribute. XmlSerializer therefore writes them through these members, while the values
        /// stay stored in the base class.
        /// </summary>
        public new FrameSide Side
        {
            get
            {
                return base.Side;
            }
            set
            {
                base.Side = value;
            }
        }

        public new int Number
        {
            get
            {
                return base.Number;
            }
            set
            {
                base.Number = value;
            }
        }

        public new List<T> Segments
        {
            get
            {
                return base.Segments;
            }
            set
            {
                base.Segments = value;
            }
        }
    }
}
