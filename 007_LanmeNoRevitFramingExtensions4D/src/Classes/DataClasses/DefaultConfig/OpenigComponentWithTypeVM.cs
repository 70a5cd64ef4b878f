/*
 * Base view model for opening components. It runs the shared Init for the document, beam cache and
 * configuration type, and then keeps the opening's frame info for derived classes. It also
 * supplies a material row whose options are the structural materials that have beam types in the
 * global beam cache, so only materials with available types can be picked.
 */
using System;
using System.Linq;

using Ac.Mui;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class OpenigComponentWithTypeVM : ComponentWithLayeredTypesVM
    {
        /// <summary>
        /// Set only by the four-argument Init and null until then.
        /// </summary>
        protected DefaultOpeningFrameInfoBase openingInfo;

        public OpenigComponentWithTypeVM(TypesFilter typesFilter) :base(typesFilter)
        {
        }

        public void Init(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, DefaultOpeningFrameInfoBase openingInfo)
        {
            Init(doc, beamCache, ct);
            this.openingInfo = openingInfo;
        }

        protected void AddMaterialRule(int material)
        {
            //Материал
            var ruleMaterial = new RuleParameterExtended
            {
                IsVisible = GLOBAL_SETTINGS.MATERIAL_VISIBLE,
                ReadOnly = GLOBAL_SETTINGS.LOCK_MATERIAL,
                Group = GroupName,
                Name = GroupName + "ruleMaterial",
                Caption = GroupIdent + Localization.GetString("globalCaptionMaterial")
            };
            // Options come from the material keys of the beam cache map; Undefined is never
            // offered.
            foreach (var m in GlobalBeams.TypeUniqueIdToSymbolDataMapp.Keys)
            {
                if (m == StructuralMaterialType.Undefined)
                    continue;
                var matName = Enum.GetName(typeof(StructuralMaterialType), m);
                ruleMaterial.AddKeyValue(matName, matName);
            }

            try
            {
                // The stored integer is cast to StructuralMaterialType and selected only if its
                // name is among the options; otherwise the first option is chosen. With no options
                // First throws, the exception is swallowed, and ValueString stays unset.
                StructuralMaterialType matType = (StructuralMaterialType)material;
                if (ruleMaterial.KeyValues.Any(x => x.Key == matType.ToString()))
                {
                    ruleMaterial.ValueString = matType.ToString();
                }
                else
                {
                    ruleMaterial.ValueString = ruleMaterial.KeyValues.First().Key;
                }
            }
            catch { }

            ruleMaterial.SetDataType(typeof(string));
            _ruleParameters.Add(ruleMaterial);
        }
    }
}
