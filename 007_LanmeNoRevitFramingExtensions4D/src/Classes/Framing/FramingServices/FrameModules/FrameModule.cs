/*
 * A frame module: members of a frame that are preassembled together (an opening, a frame end, a T join, a
 * vertical block), with the module's mark and type and the side of the opening it stands on. Modules of one side
 * are joined into the first; its elements then include theirs. Written from FrameModulesExporter and its users.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules
{
    public class FrameModule
    {
        private readonly List<FrameModule> _joinedModules = new List<FrameModule>();

        public FrameModule(List<FamilyInstance> elements, string mark, string moduleType, FrameModuleSide side = FrameModuleSide.Undefined)
        {
            Elements = elements ?? new List<FamilyInstance>();
            Mark = mark;
            ModuleType = moduleType;
            ModuleSide = side;
        }

        public List<FamilyInstance> Elements { get; }

        public string Mark { get; }

        public string ModuleType { get; }

        public FrameModuleSide ModuleSide { get; }

        /// <summary>
        /// Joins another module of the same side into this one.
        /// </summary>
        public void Add(FrameModule module)
        {
            if (module != null && module != this) _joinedModules.Add(module);
        }

        public List<FamilyInstance> GetAllElements() => Elements.Concat(_joinedModules.SelectMany(m => m.GetAllElements())).ToList();
    }
}
