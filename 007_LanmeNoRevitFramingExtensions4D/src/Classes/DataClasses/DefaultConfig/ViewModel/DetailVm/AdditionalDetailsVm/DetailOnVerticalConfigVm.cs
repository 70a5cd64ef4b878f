/*
 * The rows the details-on-verticals settings share: where a detail's origin is taken on the
 * member (rpOriginPoint), which side of a stud it is placed at (rpStudSide) and which side of a
 * plate (rpPlateSide); each a choice of the enum's members by name, shown with their captions.
 */
using System;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm;

public static class DetailOnVerticalConfigVm
{
    public static RuleParameterExtended CreateOriginRuleParameter(OriginPointType value)
    {
        var rp = new RuleParameterExtended { Name = "rpOriginPoint", Caption = Ac.Mui.Localization.GetString("globalCaptionOriginPoint", "Origin point") };
        foreach (OriginPointType item in Enum.GetValues(typeof(OriginPointType)))
            rp.AddKeyValue(item.ToString(), item.GetCaption());
        rp.ValueString = value.ToString();
        rp.SetDataType(typeof(string));
        return rp;
    }

    /// <summary>The side of a stud the detail is placed at, shown as the stud's sides are named.</summary>
    public static RuleParameterExtended CreateStudSideRuleParameter(OffsetFromType value)
    {
        var rp = new RuleParameterExtended { Name = "rpStudSide", Caption = Ac.Mui.Localization.GetString("globalCaptionStudSide", "Stud side") };
        foreach (OffsetFromType item in Enum.GetValues(typeof(OffsetFromType)))
            rp.AddKeyValue(item.ToString(), item.GetCaption(StudType.VerticalStud));
        rp.ValueString = value.ToString();
        rp.SetDataType(typeof(string));
        return rp;
    }

    /// <summary>The side of a plate the detail is placed at, shown as the plate's sides are named.</summary>
    public static RuleParameterExtended CreatePlateSideRuleParameter(InsertLocation value)
    {
        var rp = new RuleParameterExtended { Name = "rpPlateSide", Caption = Ac.Mui.Localization.GetString("globalCaptionPlateSide", "Plate side") };
        foreach (InsertLocation item in Enum.GetValues(typeof(InsertLocation)))
            rp.AddKeyValue(item.ToString(), item.GetCaption(StudType.BottomStud));
        rp.ValueString = value.ToString();
        rp.SetDataType(typeof(string));
        return rp;
    }
}
