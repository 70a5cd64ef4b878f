/*
 * Declares an empty view-model type in the openings namespace that has no fields or behaviour of
 * its own.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// Has no members besides the constructor, so an instance holds no parameters and writes
    /// nothing to an opening configuration.
    /// </summary>
    public class JoinedCrippleVM
    {
        /// <summary>
        /// Takes no arguments and runs no code.
        /// </summary>
        public JoinedCrippleVM()
        {

        }
    }
}
