/*
 * Converts an input value; the unit symbol flag defaults to true.
 */
using System;

namespace LanmeNo.Common.ValueConverter {
    public interface IValueConverter<To, Tin> {
        To Convert(Tin val, bool appendUnitSymbol = true);
    }
}
