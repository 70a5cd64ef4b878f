/*
 * Severity levels picked by FileLogigng, which prints the upper-cased member name rather than the
 * Description, e.g. SOFTERROR.
 */
using System.ComponentModel;

namespace LanmeNo.LoggingUtility.Enums;

public enum LoggingType
{
    [Description("EMPTY")]
    Empty = 0,

    [Description("DEBUG")]
    Debug = 1,

    [Description("ERROR")]
    Error = 2,

    [Description("SOFT ERROR")]
    SoftError,

    [Description("HARD ERROR")]
    HardError
}
