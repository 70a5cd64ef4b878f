/*
 * Turns a marking text's yes/no flag, vertical position and horizontal position into a fixed
 * integer code. It looks the code up in a table keyed on the three values joined as text. A text
 * flagged as rotated and overlapping gets its own code whatever its position. A combination
 * missing from the table, or any failure, falls back to a default code.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using BTLxXml;
using System.Collections.Generic;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btl
{
    public class MarkingTextPositionAndAlignmentProvider
    {
        /// <summary>
        /// Each key is the text of the three values joined without separators; for example, Yes,
        /// Top and Left give "YesTopLeft".
        /// </summary>
        private Dictionary<string, int> _positionBits;

        public MarkingTextPositionAndAlignmentProvider()
        {
            _positionBits = new Dictionary<string, int>();
            // There are 2 × 3 × 3 = 18 combinations, each added once; Dictionary.Add would throw
            // in the constructor if a key repeated.
            _positionBits.Add($"{BtlMarkingTextYesNo.Yes}{BtlMarkingVerticalPosition.Top}{BtlMarkingHorizontalPosition.Left}", 147);
            _positionBits.Add($"{BtlMarkingTextYesNo.Yes}{BtlMarkingVerticalPosition.Top}{BtlMarkingHorizontalPosition.Center}", 163);
            _positionBits.Add($"{BtlMarkingTextYesNo.Yes}{BtlMarkingVerticalPosition.Top}{BtlMarkingHorizontalPosition.Right}", 195);

            _positionBits.Add($"{BtlMarkingTextYesNo.Yes}{BtlMarkingVerticalPosition.Below}{BtlMarkingHorizontalPosition.Left}", 149);
            _positionBits.Add($"{BtlMarkingTextYesNo.Yes}{BtlMarkingVerticalPosition.Below}{BtlMarkingHorizontalPosition.Center}", 165);
            _positionBits.Add($"{BtlMarkingTextYesNo.Yes}{BtlMarkingVerticalPosition.Below}{BtlMarkingHorizontalPosition.Right}", 197);

            _positionBits.Add($"{BtlMarkingTextYesNo.Yes}{BtlMarkingVerticalPosition.Center}{BtlMarkingHorizontalPosition.Left}", 153);
            _positionBits.Add($"{BtlMarkingTextYesNo.Yes}{BtlMarkingVerticalPosition.Center}{BtlMarkingHorizontalPosition.Center}", 169);
            _positionBits.Add($"{BtlMarkingTextYesNo.Yes}{BtlMarkingVerticalPosition.Center}{BtlMarkingHorizontalPosition.Right}", 201);
             
            _positionBits.Add($"{BtlMarkingTextYesNo.No}{BtlMarkingVerticalPosition.Top}{BtlMarkingHorizontalPosition.Left}", 146);
            _positionBits.Add($"{BtlMarkingTextYesNo.No}{BtlMarkingVerticalPosition.Top}{BtlMarkingHorizontalPosition.Center}", 162);
            _positionBits.Add($"{BtlMarkingTextYesNo.No}{BtlMarkingVerticalPosition.Top}{BtlMarkingHorizontalPosition.Right}", 194);

            _positionBits.Add($"{BtlMarkingTextYesNo.No}{BtlMarkingVerticalPosition.Below}{BtlMarkingHorizontalPosition.Left}", 148);
            _positionBits.Add($"{BtlMarkingTextYesNo.No}{BtlMarkingVerticalPosition.Below}{BtlMarkingHorizontalPosition.Center}", 164);
            _positionBits.Add($"{BtlMarkingTextYesNo.No}{BtlMarkingVerticalPosition.Below}{BtlMarkingHorizontalPosition.Right}", 196);

            _positionBits.Add($"{BtlMarkingTextYesNo.No}{BtlMarkingVerticalPosition.Center}{BtlMarkingHorizontalPosition.Left}", 152);
            _positionBits.Add($"{BtlMarkingTextYesNo.No}{BtlMarkingVerticalPosition.Center}{BtlMarkingHorizontalPosition.Center}", 168);
            _positionBits.Add($"{BtlMarkingTextYesNo.No}{BtlMarkingVerticalPosition.Center}{BtlMarkingHorizontalPosition.Right}", 200);
        }
        /// <summary>
        /// The rotated-overlap check runs before the lookup, so it wins over any position. The
        /// default 197 is the same code as Yes/Bottom/Right, and a null text throws inside the try
        /// and also returns 197.
        /// </summary>
        public int CalculateNumber(BTLxXml.TextType txt)
        {
            int result = 197;
            try
            {
                if (txt.RotatedAsOverllaping)
                    return 1093;

                // The key must be built in exactly the same order as in the constructor, flag then
                // vertical then horizontal, or no entry will ever match.
                string key = $"{txt.TextYesNo}{txt.VerticalPosition}{txt.HorizontalPosition}";
                if (_positionBits.ContainsKey(key))
                {
                    result = _positionBits[key];
                }
            }
            catch
            {

            }
            return result;
        }
    }
}
