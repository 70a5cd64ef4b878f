using System.Collections.Generic;

namespace LanmeNo.ElementExtentions
{
    public static class GlobalSettings
    {
        /// <summary>
        /// Значения параметров, которые не надо копировать. Пример - параметры соединения
        /// трубы между собой. Иначе они исключат возможность соединить коннекторы соединительного
        /// элемента и трубы, т.е. будет соединять только трубы между собой
        /// </summary>
        public static List<long> DontCopySuchParameters = new List<long>
        {
            -1002051, -1002052, -1002002, -1002050, -1002000, -1002001
        };

        /// <summary>
        /// Угол скоса правого торца детали
        /// </summary>
        public static string CUT_ANGLE_END = "Cut Angle End";

        /// <summary>
        /// Угол скоса левого торца детали
        /// </summary>
        public static string CUT_ANGLE_START = "Cut Angle Start";
    }
}
