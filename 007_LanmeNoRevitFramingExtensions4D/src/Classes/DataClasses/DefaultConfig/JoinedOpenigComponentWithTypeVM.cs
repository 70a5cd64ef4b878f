/*
 * Base view model for joined-opening components; it runs the shared Init and then keeps the
 * joined-opening configuration for derived classes.
 */
using Autodesk.Revit.DB;

using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class JoinedOpenigComponentWithTypeVM : ComponentWithLayeredTypesVM
    {
        /// <summary>
        /// Null until the four-argument Init has run.
        /// </summary>
        protected JoinedOpeningConfig joinedOpeningConfig;

        public JoinedOpenigComponentWithTypeVM(TypesFilter typesFilter) :base(typesFilter)
        {
        }

        public void Init(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, JoinedOpeningConfig joinedOpeningConfig )
        {
            Init(doc, beamCache, ct);
            this.joinedOpeningConfig = joinedOpeningConfig;
        }
    }
}
