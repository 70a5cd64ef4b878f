/*
 * Keeps one family name string for each kind of roof timber, dormer frame, sleeper and sort tag as
 * plain settable properties. Each starts as null, and nothing here checks that a name is set or
 * even non-empty.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes
{
    public class RafterTypesFamilyNames
    {
        /// <summary>
        /// Beam names and rafter names are separate properties, so setting the common rafter name
        /// leaves the common beam and roof beam names unchanged.
        /// </summary>
        public string FAMILY_COMMON_BEAM { get; set; }
        public string FAMILY_ROOF_BEAM { get; set; }
        public string FAMILY_COMMON_RAFTER { get; set; }
        public string FAMILY_HIP_BEAM { get; set; }
        public string FAMILY_VALLEY_BEAM { get; set; }
        public string FAMILY_RIDGE_BEAM { get; set; }
        public string FAMILY_GIRDER_BEAM { get; set; }
        public string FAMILY_COLLAR_BEAM { get; set; }
        public string FAMILY_COLLAR_DOUBLE_BEAM { get; set; }
        public string FAMILY_BATTEN_BEAM { get; set; }
        public string FAMILY_FRAMING_SORT_TAG { get; set; }
        public string FAMILY_SLEEPER { get; set; }
        public string FAMILY_TRIMMER { get; set; }
        public string FAMILY_DORMER_FRAME_FRONT_DOUBLE {get;set;}
        public string FAMILY_DORMER_FRAME_SIDE_MONO {get;set;}
        public string FAMILY_DORMER_FRAME_SIDE_DOUBLE {get;set;}
    }






}
