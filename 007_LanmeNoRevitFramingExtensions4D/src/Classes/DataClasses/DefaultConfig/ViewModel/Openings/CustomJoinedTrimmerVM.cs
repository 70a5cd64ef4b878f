/*
 * Custom-join view model for one part of a joined trimmer. The constructor fixes the trimmer stud
 * type, the joined-opening frame type and an F wall join for the base class, and stores the
 * caption, the group and the whole trimmer. Rule building and write-back pass straight through to
 * the base class. SetTypeForAllTrimmers is called by the manager when the shared event fires. It
 * replaces the type on every item of this connection's definition with instances built from the
 * single published type.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using Autodesk.Revit.DB;
using Prism.Events;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class CustomJoinedTrimmerVM : CustomJoinVmBase
    {
       private JoinedTrimmer _wholeJoinedTrimmer;

        /// <summary>
        /// Passes the connection, the filter, the document, the side flag and the event aggregator
        /// through to the base class unchanged. GroupName is always "Trimmer".
        /// </summary>
        public CustomJoinedTrimmerVM(string caption,JoinedTrimmer wholeJoinedTrimmer,CustomConnectionBase customConnection, bool extendEndsEnabed,bool isInstanceConfiguration,TypesFilter typesFilter, Document doc, bool isLeft, IEventAggregator eventAggregator) : base(customConnection, extendEndsEnabed, StudType.TrimmerStud, isInstanceConfiguration, typesFilter, doc, isLeft, eventAggregator,KingSimpleAndCustomVm.GetOpeningElementBelongs(),
            FrameOpeningType.JoinedOpening,WallJoinType.F)
        {
            _wholeJoinedTrimmer = wholeJoinedTrimmer;
            DisplayName = caption;
           GroupName = "Trimmer";
         
        }

        /// <summary>
        /// Passes isReadOnly through unchanged; in this override it defaults to false.
        /// </summary>
        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct,
            StructuralMaterialType mt, bool isReadOnly = false)
        {

          
            base.CreateCustomJoinRuleParameters(beamCache,ct,mt, isReadOnly);
           

        }


       

        public override void UpdateCustomJoinParameters()
        {

          
            base.UpdateCustomJoinParameters();

        }

        /// <summary>
        /// A null item changes nothing. Otherwise each definition item gets two separately
        /// constructed instances from the published type: one for the item and one for its join
        /// item definition.
        /// </summary>
        public void SetTypeForAllTrimmers(LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
               .LayeredTypes.SerializedTypeByDepth trimmerItem)
        {
            // If any item throws, the catch ends the loop, and the later items keep their previous
            // types.
            try
            {
                if (trimmerItem != null)
                {
                    CustomConnection.Definition.Items.ForEachExt(item=>
                    {
                        item.TypeDefinition = new SerializedTypeByDepth(trimmerItem);
                        item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(trimmerItem);
                        // This chained assignment sets DepthByLayer and both
                        // IsDepthDefinedByExternalSources flags to the published value, so all
                        // three agree. It has to come after the two new instances are assigned,
                        // because it writes onto them.
                        item.TypeDefinition.IsDepthDefinedByExternalSources =
                            item.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources =
                                item.JoinItemDefinition.DepthByLayer = trimmerItem.IsDepthDefinedByExternalSources;


                    });

                }
              
            }
            catch
            {
            }
        }


    }
}
