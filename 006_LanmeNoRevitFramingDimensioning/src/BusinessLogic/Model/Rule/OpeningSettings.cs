/*
 * Holds whether openings are included and their base offset, which start as true and 1.5 on
 * construction.
 */
namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class OpeningSettings
    {
        public OpeningSettings()
        {
            IncludeOpenings = true;
            BaseOffset = 1.5;
           
        }

        public double BaseOffset { get; set; }

        public bool IncludeOpenings { get; set; }
    }
}
