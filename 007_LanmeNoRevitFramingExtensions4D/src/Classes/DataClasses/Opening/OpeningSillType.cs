/*
 * Lists the sill layouts an opening can be framed with, each with a short Description code shown
 * to users, plus a custom option.
 */
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public enum OpeningSillType
    {
        [System.ComponentModel.Description("1H0V")]
        S1Y0X = 0,
        [System.ComponentModel.Description("2H0V")]
        S2Y0X = 1,
        [System.ComponentModel.Description("3H0V")]
        S3Y0X = 2,

        /// <summary>
        /// Values 3 to 6 are unused; numbering resumes at 7.
        /// </summary>
        [System.ComponentModel.Description("0H0V")]
        S0Y0X = 7,
        [System.ComponentModel.Description("0H1VI")]
        S0Y1XL0Y3Z = 8,
        [System.ComponentModel.Description("0H1VE")]
        S0Y1XR0Y3Z = 9,

        [System.ComponentModel.Description("-- Custom Sill Type --")]
        CustomSillType = 10,

    }
}
