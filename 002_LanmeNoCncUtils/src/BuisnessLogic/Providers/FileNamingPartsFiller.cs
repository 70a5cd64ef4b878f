/*
 * Collects the document's text parameters once, in the constructor, into two lists: those offered
 * for naming and those offered for splitting into files. The two lists come from different flag
 * pairs passed to CollectFileNamingTextParameters. FillFileNamingParts matches a naming rule's
 * parts against the naming list. FindSplitByParameter looks up a split parameter by its Uid.
 */
using System.Collections.Generic;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;

namespace LanmeNo.CncUtils.BuisnessLogic.Providers;

public class FileNamingPartsFiller
{
    DocumentContainer _docH;

    public List<IParamInfo> FileNamingParams { get; set; }

    public List<IParamInfo> SplitToFilesParams { get; set; }
    public FileNamingPartsFiller(DocumentContainer docH)
    {
        _docH = docH;

        FileNamingParams = FileNamingPartsProvider.CollectFileNamingTextParameters(_docH, true, false);
        SplitToFilesParams = FileNamingPartsProvider.CollectFileNamingTextParameters(_docH,false, true);
    }


    public NamingRuleByParameter FillFileNamingParts(NamingRuleByParameter rule)
    {
        try
        {
            // A fixed list of two strings is passed along with the naming parameters. If this call
            // throws, the rule is returned exactly as it was passed in.
            rule = NamingRuleByParameter.AssignNamingPartParamInfo(rule, FileNamingParams, new List<string>() {"DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203"}, null, false);
        }
        catch (System.Exception)
        {
        }

        return rule;
    }

    public IParamInfo FindSplitByParameter(string paramGuid)
    {
        try
        {
            // An unknown Uid, or a null list, whose exception is caught, ends in the none
            // parameter info rather than null.
            var item = SplitToFilesParams.Find(x => x.Uid == paramGuid);

            if (item != null)
            {
                return item;
            }
        }
        catch (System.Exception)
        {
        }

        return FileNamingPartsProvider.CreateNoneParamInfo();
    }
}
