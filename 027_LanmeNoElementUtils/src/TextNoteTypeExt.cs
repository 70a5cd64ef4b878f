using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public static class TextNoteTypeExt
    {
        /// <summary>
        /// Method for getting offset Leader Offset Sheet value.
        /// </summary>
        /// <param name="txt">Text note type</param>
        public static double LeaderOffsetSheet(this TextNoteType txt)
        {
            return ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(txt, BuiltInParameter.LEADER_OFFSET_SHEET);
        }
        /// <summary>
        /// Method for getting 2x offset Leader Offset Sheet value.
        /// </summary>
        /// <param name="txt">Text note type</param>
        public static double LeaderOffsetSheet2x(this TextNoteType txt)
        {
            return txt.LeaderOffsetSheet() * 2;
        }
    }
}
