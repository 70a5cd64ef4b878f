/*
 * Collects vertical frame segments under one side and number, with a DG value stored alongside.
 * Its GetAllBeams walks the segments and joins the Revit beams each one reports into one list.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class VerticalFrameSegmentGroup
    {
        private FrameSide _side;
        private int _number;
        private double _DG;

        private List<VerticalFrameSegment> _segments;

        /// <summary>
        /// Used for XmlSerializer; Segments stays null here, which GetAllBeams allows for.
        /// </summary>
        public VerticalFrameSegmentGroup()
        {
        }

        /// <summary>
        /// Starts with an empty segment list, so segments can be added right away.
        /// </summary>
        public VerticalFrameSegmentGroup(FrameSide side, int number = 0)
        {
            _side = side;
            _number = number;
            _segments = new List<VerticalFrameSegment>();
        }

        public FrameSide Side
        {
            get
            {
                return _side;
            }

            set
            {
                _side = value;
            }
        }

        public int Number
        {
            get
            {
                return _number;
            }

            set
            {
                _number = value;
            }
        }

        public List<VerticalFrameSegment> Segments
        {
            get
            {
                return _segments;
            }

            set
            {
                _segments = value;
            }
        }

        public double DG
        {
            get
            {
                return _DG;
            }

            set
            {
                _DG = value;
            }
        }

        /// <summary>
        /// Joins each non-null segment's beams in list order. Null Segments gives an empty list. If
        /// a segment throws, the beams gathered before it are still returned.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var retVal = new List<FamilyInstance>();
            try
            {
                if (Segments != null)
                {
                    foreach (var segment in Segments)
                    {
                        if (segment != null)
                        {
                            retVal.AddRange(segment.GetAllBeams(doc));
                        }
                    }
                }
            }
            catch
            {
                // ignore
            }
            return retVal;
        }
    }
}
