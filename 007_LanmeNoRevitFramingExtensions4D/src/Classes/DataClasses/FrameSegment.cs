/*
 * Wraps a ProfileCurve with a string UID and lists the Revit beams tied to that curve. Segments
 * built from a curve get a new identity, while the parameterless constructor leaves both UID and
 * ProfileCurve null.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class FrameSegment :IProfileCurve
    {
        public string UID
        {
            get;
            set;
        }

        public ProfileCurve ProfileCurve
        {
            get;
            set;
        }

        public FrameSegment() : base()
        {
        }

        /// <summary>
        /// Each call gets a fresh GUID string, so two segments built from the same curve still have
        /// different UIDs.
        /// </summary>
        public FrameSegment(Curve curve)
        {
            ProfileCurve = new ProfileCurve(curve);
            UID = Guid.NewGuid().ToString();
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            // A segment made by the parameterless constructor has no curve, so it returns an empty
            // list instead of null.
            if (ProfileCurve != null)
                return this.ProfileCurve.GetAllBeams(doc, true);
            return new List<FamilyInstance>();
        }
    }
}
