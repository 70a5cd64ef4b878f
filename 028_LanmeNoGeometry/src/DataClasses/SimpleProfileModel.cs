/*
 * Pairs a curve list, kept by reference rather than copied, with an optional tag; the Profile
 * setter replaces that reference.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Geometry.DataClasses
{
    public class SimpleProfileModel
    {
        List<Curve> _profile;
        public string Tag;
        public SimpleProfileModel(List<Curve> profile, string tag = null)
        {
            _profile = profile;
            Tag = tag; 
        }

        public List<Curve> Profile
        {
            get => _profile;
            set => _profile = value;
        }
    }
}
