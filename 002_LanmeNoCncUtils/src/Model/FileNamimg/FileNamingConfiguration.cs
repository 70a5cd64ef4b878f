/*
 * How a CNC export names its files: the name prefixes chosen (each kept by its provider's Guid, in
 * the order they stand in the name) and the separator between the parts. Saved with the export
 * configuration; ToString gives the choice as one text, so two equal choices give the same text.
 */
using System.Collections.Generic;

namespace LanmeNo.CncUtils.Model.FileNamimg
{
    public class FileNamingConfiguration
    {
        public List<string> NamePrefixGuids { get; set; } = new List<string>();

        public string Separator { get; set; } = "_";

        public override string ToString() => Separator + "|" + string.Join("|", NamePrefixGuids);
    }
}
