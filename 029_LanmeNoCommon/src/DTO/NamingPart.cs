/*
 * Adds a prefix and suffix to the inherited entry data; ToString returns only Name, so any text
 * display of the part shows the name alone.
 */
namespace LanmeNo.Common.DTO
{
    /// <summary>
    /// The name of the numbering part
    /// </summary>
    public class NamingPart : EntryGuidAndName
    {
        /// <summary>
        /// The string prefix
        /// </summary>
        public string Prefix { get; set; }
        /// <summary>
        /// The string suffix
        /// </summary>
        public string Suffix { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
