/*
 * Maps three sheathing quality texts, empty by default, to fixed mark parameter names.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model; 

public class SheathingQualityMarks : UiGroupCaption
{
    #region UI Properties
    public string VisualInternalQuality { get; set; } = string.Empty;
    public string VisualExternalQuality { get; set; } = string.Empty;
    public string GrainDirection { get; set; } = string.Empty;
    #endregion

    public Dictionary<string, string> GetParameterNameAndValues()
    {
        #region Mark Parameters

        // Each call builds a new dictionary, so empty values are still included and later property
        // edits leave earlier results unchanged.
        return new Dictionary<string, string>
        {
            {"FM_CLT_Visual Q_Int",VisualInternalQuality},
            { "FM_CLT_Visual Q_Ext" ,VisualExternalQuality},
            { "FM_CLT_Grain Dir" ,GrainDirection}
        };
        #endregion
    }
}
