/*
 * Builds and owns the four custom joined-trimmer view models for one joined opening (left, middle,
 * right and center) and passes later edits on to all of them. CreateJoinedTrimmerRuleParameters
 * has to run first. It builds each view model from one part of the shared JoinedTrimmer, builds
 * its rule parameters, gives it a view tag, stores it in the list and subscribes to the Prism
 * event that sets one type on every trimmer. After that, SetTypeForAllTrimmers (called when the
 * event is published) and UpdateFromRuleParameters work on the stored view models in list order.
 * The four public fields stay null until that first call.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using Prism.Events;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class JoindeOpeningVmsManager
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Holds the view models in the order Left, Middle, Right, Center. GeTrimmerVms returns
        /// this same list instance, not a snapshot.
        /// </summary>
        private readonly List<CustomJoinedTrimmerVM> _trimmerVms=new List<CustomJoinedTrimmerVM>();

        public JoindeOpeningVmsManager(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Null until CreateJoinedTrimmerRuleParameters assigns it.
        /// </summary>
        public CustomJoinedTrimmerVM Left;
        public CustomJoinedTrimmerVM Right;
        public CustomJoinedTrimmerVM Center;
        public CustomJoinedTrimmerVM Middle;
        /// <summary>
        /// Not assigned anywhere in this class; it is only reachable through the public setter.
        /// </summary>
        public CustomTopCrippleVm TopCripple { get; set; }


        public void CreateJoinedTrimmerRuleParameters(JoinedTrimmer trimmer,
            ConfigurationType ct,
            StructuralMaterialType mt, BeamTypesCahce beamCache, Document doc, TypesFilter typesFilter, bool extendEndsEnabled, OpeningOpeningJoinType joinType)
        {
            // Every view model gets the whole trimmer plus the CustomTypeLeft connection of one
            // part. Middle reads CenterCustom, while Center reads CenterCustomRotated.
            Left = new CustomJoinedTrimmerVM(FramingLocalizationUtils.GetString("globalCaptionJoinedTrimmerLeft"),
             trimmer, trimmer.LeftCustom.CustomTypeLeft, extendEndsEnabled, false, typesFilter, doc, true, _eventAggregator);
            Middle = new CustomJoinedTrimmerVM(FramingLocalizationUtils.GetString("globalCaptionJoinedTrimmerMiddle"),
                trimmer, trimmer.CenterCustom.CustomTypeLeft, extendEndsEnabled, false, typesFilter, doc, true, _eventAggregator);
            Right = new CustomJoinedTrimmerVM(FramingLocalizationUtils.GetString("globalCaptionJoinedTrimmerRight"),
                trimmer, trimmer.RightCustom.CustomTypeLeft, extendEndsEnabled, false, typesFilter, doc, true, _eventAggregator);
            Center = new CustomJoinedTrimmerVM(FramingLocalizationUtils.GetString("globalCaptionJoinedTrimmerCenter"),
                trimmer, trimmer.CenterCustomRotated.CustomTypeLeft, extendEndsEnabled, false, typesFilter, doc, true, _eventAggregator);

            // Only door-to-window joins replace the captions, and only for left and right; middle
            // and center keep the captions set above.
            if (joinType == OpeningOpeningJoinType.DoorToWindow)
            {
                Left.DisplayName = Localization.GetString("globalCaptionJoinedTrimmerLeftWindowDoor");
                Right.DisplayName = Localization.GetString("globalCaptionJoinedTrimmerRightWindowDoor");
            }

            // All four build their parameters from the same beam cache, configuration type and
            // material type.
            Left.CreateCustomJoinRuleParameters(beamCache, ct, mt);
            Middle.CreateCustomJoinRuleParameters(beamCache, ct, mt);
            Right.CreateCustomJoinRuleParameters(beamCache, ct, mt);
            Center.CreateCustomJoinRuleParameters(beamCache, ct, mt);

            // The tag joins the position with the join type's enum name, for example "left" with
            // DoorToWindow gives "leftDoorToWindow", so each position and join type gets its own
            // tag.
            Left.SetViewTagName("left" + joinType);
            Middle.SetViewTagName("middle" + joinType);
            Right.SetViewTagName("right" + joinType);
            Center.SetViewTagName("center" + joinType);

            _trimmerVms.Add(Left);
            _trimmerVms.Add(Middle);
            _trimmerVms.Add(Right);
            _trimmerVms.Add(Center);

            // The subscription is made after all four view models are in the list, so a published
            // type reaches each of them.
            _eventAggregator.GetEvent<SetTypeForAllJoinedTrimmersEvent>()
                .Subscribe(SetTypeForAllTrimmers);

        }

        public List<CustomJoinedTrimmerVM> GeTrimmerVms()
        {
            return _trimmerVms;
        }

        /// <summary>
        /// Passes the published type to each view model in list order. If one throws, the catch
        /// ends the loop, and the view models after it keep their previous type.
        /// </summary>
        public void SetTypeForAllTrimmers(LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
              .LayeredTypes.SerializedTypeByDepth trimmerItem)
        {
            try
            {
                GeTrimmerVms().ForEach(trimmerVm => { trimmerVm.SetTypeForAllTrimmers(trimmerItem); });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes each view model's edited parameters back through its own override. Unlike
        /// SetTypeForAllTrimmers, an exception here reaches the caller.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            GeTrimmerVms().ForEach(trimmerVm => { trimmerVm.UpdateCustomJoinParameters(); });
        }
    }
}
