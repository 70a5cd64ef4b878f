/*
 * The opening configurations a ranges row can point to, read from the framing configuration's
 * opening folder.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public partial class CobnfigurationFromToItem
    {
        /// <summary>
        /// Every opening (width) configuration saved for the framing configuration, bearing type and opening
        /// type of confData, read again from its folder and checked against the beam types of the material.
        /// </summary>
        public static List<FrameInfoOpeningConfig> GetAllDimensioningConfigsFull(FrameConfigurationData confData, StructuralMaterialType mt,
            BeamTypesCahce beamCache, CustomConnectionBase studBlock)
        {
            var repository = new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(FrameInfoOpeningConfig.GetPath(confData, true),
                studBlock, mt, beamCache, WallOpeningType.Undefined);
            return repository.Configurations?.Select(x => x.Item).Where(x => x != null).ToList() ?? new List<FrameInfoOpeningConfig>();
        }
    }
}
