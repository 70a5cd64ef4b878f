/*
 * Holds the settings for one segment of an element number, tied to a parameter object of type T:
 * spaces count, start value, letter mode, how to cut the source text, line break and unit symbol.
 * The constructors form a chain in which each longer overload calls the previous one and adds its
 * extra fields, so each parameterised overload sets the parameter. Equality and hashing depend
 * only on the parameter, so two parts for the same parameter count as equal whatever their other
 * settings.
 */
using System;

namespace LanmeNo.Common.DTO
{
    /// <summary>
    /// The numbering part, that contains all parameters
    /// especifying the used coutner or the constructed
    /// part, that is build out of parameters of the
    /// instance
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class NumberingPart<T> : NamingPart, IEquatable<NumberingPart<T>> where T : class
    {
        /// <summary>
        /// Sets the part as the main calculated one, that should not 
        /// have prefix or suffix, but instead should be used in
        /// numbering, or in otherwords it should directly define the
        /// numbers
        /// </summary>
        public bool IsMainCalculatedPart { get; set; }
        /// <summary>
        /// The parameter
        /// </summary>
        public T Parameter { get; set; }
        /// <summary>
        /// The number of spaces in the genereated part
        /// </summary>
        public int Spaces { get; set; }
        /// <summary>
        /// Appends the type symbol, if the parameter has it
        /// </summary>
        public bool AppendUnits { get; set; }
        /// <summary>
        /// If lettered numbering should be used, that takes into account the spaces.
        /// For instance:
        /// <c>00AA</c>
        /// <c>00AB</c>
        /// <c>00AC</c>
        /// </summary>
        public bool Letters { get; set; }
        /// <summary>
        /// The character or string used to split the 
        /// source string into different parts
        /// </summary>
        public string SplitBy { get; set; }
        /// <summary>
        /// The starting part of the numbering
        /// </summary>
        public int StartNr { get; set; } = 1;
        /// <summary>
        /// Used for taking a member of the source
        /// string, after splitting with <see cref="SplitBy"/>
        /// </summary>
        public int TakeMember { get; set; }
        /// <summary>
        /// Used for taking a number of symbols form
        /// the parameter source string
        /// </summary>
        public int TakeSymbols { get; set; }
        /// <summary>
        /// Used for removing symbols from the
        /// end of the sorce string
        /// </summary>
        public int RemoveSymbols { get; set; }
        /// <summary>
        /// Set only by the two longest constructor overloads; otherwise it stays false.
        /// </summary>
        public bool LineBreak { get; set; }

        /// <summary>
        /// Leaves Parameter null and StartNr at its default of 1, so Parameter must be assigned
        /// before the part is hashed or compared.
        /// </summary>
        public NumberingPart() { }

        public NumberingPart(T parameter) {
            this.Parameter = parameter;
        }

        /// <summary>
        /// The guid string is stored in the inherited Guid property after the parameter is set.
        /// </summary>
        public NumberingPart(T parameter, string guid) : this(parameter) {
            this.Guid = guid;
        }

        public NumberingPart(T parameter, bool isMainCalculatedPart) : this(parameter) {
            this.IsMainCalculatedPart = isMainCalculatedPart;
        }

        /// <summary>
        /// This overload sets Parameter itself instead of chaining to the single-argument
        /// constructor. It is the root of all the longer overloads, so StartNr is always passed
        /// explicitly along that chain.
        /// </summary>
        public NumberingPart(T parameter, int spaces, int startNr, string prefix, string suffix, bool letters) {
            this.Parameter = parameter;
            this.Spaces = spaces;
            this.Prefix = prefix;
            this.StartNr = startNr;
            this.Suffix = suffix;
            this.Letters = letters;
        }

        public NumberingPart(T parameter, int spaces, int startNr, string prefix, string suffix, bool letters,
        string splitBy, int takeMember, int takeSymbols, int removeSymbols) : this(parameter, spaces, startNr, prefix, suffix, letters) {
            this.SplitBy = splitBy;
            this.TakeMember = takeMember;
            this.TakeSymbols = takeSymbols;
            this.RemoveSymbols = removeSymbols;
        }

        public NumberingPart(T parameter, int spaces, int startNr, string prefix, string suffix, bool letters,
        string splitBy, int takeMember, int takeSymbols, int removeSymbols, bool lineBreak) : this(parameter, spaces, startNr, prefix, suffix, letters, splitBy, takeMember, takeSymbols, removeSymbols) {
            this.LineBreak = lineBreak;
        }

        public NumberingPart(T parameter, int spaces, int startNr, string prefix, string suffix, bool letters,
        string splitBy, int takeMember, int takeSymbols, int removeSymbols, bool lineBreak, bool appendUnits) : this(parameter, spaces, startNr, prefix, suffix, letters, splitBy, takeMember, takeSymbols, removeSymbols, lineBreak) {
            this.AppendUnits = appendUnits;
        }

        public override bool Equals(object obj) {
            return Equals(obj as NumberingPart<T>);
        }
        /// <summary>
        /// Compares the Parameters with Equals; a null other yields false.
        /// </summary>
        public bool Equals(NumberingPart<T> other) {
            return other != null && this.Parameter.Equals(other.Parameter);
        }

        /// <summary>
        /// Delegates to Parameter.GetHashCode, so a null Parameter throws here and in both Equals
        /// methods.
        /// </summary>
        public override int GetHashCode() {
            return Parameter.GetHashCode();
        }
    }
}
