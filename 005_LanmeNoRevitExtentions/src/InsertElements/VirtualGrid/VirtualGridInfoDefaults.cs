using Autodesk.Revit.DB;
using LanmeNo.Global;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid
{
    /// <summary>
    /// The user's default grid settings, one set for grids in a space and one for grids on a
    /// wall, kept as XML files in the application data folder. Until a set is saved, the values
    /// are the same as a new VirtualGridInfo's.
    /// </summary>
    public class VirtualGridInfoDefaults
    {
        const string SpaceFileName = "VirtualGridDefaultsSpace.xml";
        const string WallFileName = "VirtualGridDefaultsWall.xml";

        public double Distance_X = 13.123359580039999;
        public double Distance_Y = 13.123359580039999;
        public double Distances_Round_To = 0.1640419947505;
        public double Min_Distance_From_Wall;
        public double Diffuser_Elevation = 5.905511811018;
        public int MaximumCountX = GlobalParametersVG.VirtualGridMaxXYCount;
        public int MaximumCountY = GlobalParametersVG.VirtualGridMaxXYCount;

        /// <summary>The defaults are the user's, not the document's: any document reads the same set.</summary>
        public static VirtualGridInfoDefaults GetVirtualGridDefaultsSpace(Document doc)
        {
            return Read(SpaceFileName);
        }

        public static VirtualGridInfoDefaults GetVirtualGridDefaultsWall(Document doc)
        {
            return Read(WallFileName);
        }

        public static void SetVirtualGridDefaultsSpace(VirtualGridInfoDefaults defaults)
        {
            ApplicationData.SerializeXml(defaults, SpaceFileName);
        }

        public static void SetVirtualGridDefaultsWall(VirtualGridInfoDefaults defaults)
        {
            ApplicationData.SerializeXml(defaults, WallFileName);
        }

        /// <summary>A missing or unreadable file gives the initial values.</summary>
        static VirtualGridInfoDefaults Read(string fileName)
        {
            try
            {
                if (ApplicationData.DeserializeXml(typeof(VirtualGridInfoDefaults), fileName) is VirtualGridInfoDefaults stored)
                    return stored;
            }
            catch (System.Exception)
            {
            }
            return new VirtualGridInfoDefaults();
        }
    }
}
