/*
 * Settings screen model for the middle stud block. It adds no parameters of its own. It switches
 * the join type from F, given to the base at construction, to T before the base builds its
 * parameters. It always builds them editable, whatever isReadOnly says. It uses the same
 * RidgeBlock group name as the ridge block screen.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using Prism.Events;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;

public class MiddleStudBlockVm : CustomJoinVmBase {
	public MiddleStudBlockVm( MiddleStudBlock block, bool extendEndsEnabed, StudType studType, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, IEventAggregator eventAggregator,
		WeakFunc<string, bool> elementBelongsPredicate )
		: base( block.Block, extendEndsEnabed, studType, isInstanceConfiguration, typesFilter, doc, false, eventAggregator, elementBelongsPredicate, FrameOpeningType.StandardOpening, WallJoinType.F ) {
		GroupName = "RidgeBlock";
	}
	
	public override void CreateCustomJoinRuleParameters( BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true ) {
		_connectionType = WallJoinType.T;
		base.CreateCustomJoinRuleParameters( beamCache, ct, mt, false );
	}

}
