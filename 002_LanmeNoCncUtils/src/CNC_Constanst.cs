using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using System;

namespace LanmeNo.CncUtils
{
    /// <summary>
    /// Constanst in configurations for CNC Parameters - used for exporting of elements for CNC machines
    /// </summary>
    public static class CNC_Constanst
    {
        public static string Parameter_CNC_Type = "CNC Type";
        public static string Parameter_CNC_Nailing = "CNC Nailing";
        public static string Parameter_Build_in_Place = "Build in Place";
    }
}
