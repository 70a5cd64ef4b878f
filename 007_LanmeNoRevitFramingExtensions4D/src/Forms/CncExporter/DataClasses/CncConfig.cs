/*
 * The settings a CNC export of a frame runs with: the machine it targets, the file layout, the
 * command code each machining command is written as, renames for the commands of hosted details,
 * and the odd machine-specific value (separator, default profile, screw coefficient, the parameter
 * that receives the additional-cut flag, warning limits). Written from its callers in 002
 * LanmeNo.CncUtils; its methods are handed to CNCElementCollection as delegates.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses
{
    public class CncConfig
    {
        /// <summary>The command code that makes CNCElementCollection count a command as a screw.</summary>
        public const string ScrewCountCode = "SCREW_COUNT";

        public CncType CNC_Type { get; set; }

        public CncExportFileFormat ExportFileFormat { get; set; } = CncExportFileFormat.ProgramDefault;

        public List<CncCommandInfo> CommandInfos { get; set; } = new List<CncCommandInfo>();

        public List<CncCommandOverride> HostedDetailCommandOverrides { get; set; } = new List<CncCommandOverride>();

        public List<CncValidationSetting> ValidationSettings { get; set; } = new List<CncValidationSetting>();

        public string AdditionalCutParameter { get; set; } = "";

        public string DefaultSeparator { get; set; } = "";

        public string DefaultProfile { get; set; } = "";

        public double NumberOfScrewsCoeficient { get; set; } = 1;

        /// <summary>The Pinnacle clear-cut length, as written to the file; empty keeps the exporter's own.</summary>
        public string ClearCutLength { get; set; } = "";

        /// <summary>The tolerance for finding a clean cut at the end (FIL command); null keeps the exporter's own.</summary>
        public double? EndCommandFILTolerance { get; set; }

        public bool EndToEndOnSameLineConnetionEnabled { get; set; }

        /// <summary>
        /// The settings of the command; a command the configuration doesn't list is written under
        /// its own name, with no offsets.
        /// </summary>
        public CncCommandInfo GetCncCommandInfo(CncCommand command)
        {
            return CommandInfos.FirstOrDefault(x => x.Command == command)
                ?? new CncCommandInfo(command, command.ToString(), 0, 0, 0);
        }

        /// <summary>The command a hosted detail names, renamed when an override maps it.</summary>
        public string OverrideHostedDetailCncCommand(string command)
        {
            var commandOverride = HostedDetailCommandOverrides.FirstOrDefault(x => x.FromCommand == command);
            return commandOverride != null ? commandOverride.ToCommand : command;
        }

        public bool IsEndToEndOnSameLineConnetionEnabled()
        {
            return EndToEndOnSameLineConnetionEnabled;
        }

        /// <summary>
        /// Turns the configuration to counting screws: every dimple is written as the screw-count
        /// code, which the frame then counts per member.
        /// </summary>
        public void SetCalulateScrews()
        {
            var dimple = GetCncCommandInfo(CncCommand.Dimple);
            dimple.CommandCode = ScrewCountCode;
            if (!CommandInfos.Contains(dimple))
            {
                CommandInfos.Add(dimple);
            }
        }
    }
}
