/*
 * Holds the default opening framing configuration and moves its rule parameters between the model
 * and a parameter collection. GetConfig marks a new instance as empty and default-constructed,
 * then runs the top and bottom cripple migration on it before handing it out. CreateRuleParameters
 * fills a fresh RuleParametersB collection through the base class. UpdateFromRuleParameters reads
 * values back from that same collection, so it is meant to follow CreateRuleParameters.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    public class DefaultOpeningFrameInfo : DefaultOpeningFrameInfoBase
    {

        public DefaultOpeningFrameInfo() : base()
        {


        }


        public static DefaultOpeningFrameInfo GetConfig()
        {
            // The empty flag is set before the migration runs, so the migration sees an instance
            // already marked as default-constructed.
            DefaultOpeningFrameInfo DefaultOpeningFrameConfig = new DefaultOpeningFrameInfo() { IsEmptyAndInitalizedFromDefaultConstructor = true };
            MigrateTopBottomCripplesToCustomJoins.MigrateNoFrame(DefaultOpeningFrameConfig);
            return DefaultOpeningFrameConfig;
        }


        public void CreateRuleParameters(FrameOpening fOpening, Document doc, string lengthFormat, string groupIdent, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType ct, StructuralMaterialType mt)
        {
            // A new collection is created on each call, so parameters built by an earlier call are
            // dropped rather than merged.
            RuleParametersB = new ObservableCollectionEx<RuleParameterExtended>();
            CreateRuleParametersBASE(fOpening, RuleParametersB, doc, lengthFormat, groupIdent, ct, mt);
        }

        public void UpdateFromRuleParameters(FrameOpening fOpening, Document doc, TotalFrame frame)
        {
            // Reads from whatever RuleParametersB currently holds, normally the collection that
            // CreateRuleParameters built for the same opening.
            UpdateFromRuleParametersBASE(fOpening, RuleParametersB, doc, frame);
        }



    }
}
