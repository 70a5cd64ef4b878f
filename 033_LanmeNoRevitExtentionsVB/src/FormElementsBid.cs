/*
 * Groups three nested enumerations in an internal class that has no fields or methods of its own,
 * so the class only serves to scope these value sets. Each member has an explicit integer, so its
 * numeric value stays fixed if members are reordered.
 */
namespace LanmeNo.Revit.Extentions.VB
{
    internal class FormElementsBid
    {
        /// <summary>
        /// Values run from 0 to 26 with no gaps, and None is 0, the default value of an unset field
        /// of this type.
        /// </summary>
        internal enum ExitCodes
        {
            None = 0,
            AdjustView = 1,
            PickElement = 2,
            Configuration = 3,
            AnalyseAreas = 4,
            ChooseCategory = 5,
            Changed = 6,
            AnalyseQuantities = 7,
            ConfigureGrouping = 8,
            InsertComponents = 9,
            RoomNumbering = 10,
            SpaceNumbering = 11,
            SetAreaName = 12,
            SetAreaNumber = 13,
            BackToEnergy = 14,
            CalculateThermalLossParameters = 15,
            Loading = 16,
            ReplaceWindowWithWindow = 17,
            ReplaceCurtWallWithWindow = 18,
            ReplaceDoorWithDoor = 19,
            ModifyWindowAssembly = 20,
            ModifyDoorAssembly = 21,
            AddWindowToCurtainWall = 22,
            ResizeAssemblyByWindow = 23,
            ResizeWindowByAssembly = 24,
            DataInit = 25,
            ExplodeWall = 26
        }
        /// <summary>
        /// Being private, these modes can be named only by code inside this class.
        /// </summary>
        private enum ModificationModes
        {
            None = 0,
            ChangeValues = 1,
            ChangeMaterial = 2,
            ChangeFamilyType = 3,
            ChangeEnergyGroup = 4
        }
        /// <summary>
        /// Declared public but nested in an internal class, so it is usable only within its own
        /// assembly.
        /// </summary>
        public enum WorkMode
        {
            Normal = 0,
            FromAnalyseEnergy = 1,
            ModifyEnergy = 2
        }
    }

}
