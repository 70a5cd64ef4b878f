/*
 * Reads and writes Revit type catalogs: text files whose header row lists parameters as
 * Name##Type##Units and whose later rows each give a type name and its values. Files are written
 * with semicolons, and the reader also accepts commas.
 * ExtractParameterNamesAndTypeNamesFromTypeCatalogFile parses an existing file.
 * GenerateTypeCatalog builds an instance from a family document. Export writes that instance's
 * rows to a .txt beside the family. AddTypeCatalogTypeAndRemoveAllOtherTypes replaces the family's
 * types with one placeholder type. The public methods catch failures and report them as null or
 * false.
 */
using LanmeNo.Utilities;
using LanmeNo.Utilities.FileUtils;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.TypeCatalogUtilities
{
    /// <summary>
    /// Holds either a parsed catalog (CatalogParameters, Types) or a generated one (FamilyDoc,
    /// FamilyTypes, FamilyTypesParameters, CatalogParameters, TypeDescriptionLines). Export and
    /// AddTypeCatalogTypeAndRemoveAllOtherTypes read the generated set, so they need an instance
    /// from GenerateTypeCatalog.
    /// </summary>
    public class TypeCatalogInfo
    {
        public Document FamilyDoc { get; set; }
        public List<FamilyType> FamilyTypes { get; set; }
        public List<FamilyParameter> FamilyTypesParameters { get; set; }
        public List<TypeCatalogParameter> CatalogParameters { get; set; }

        /// <summary>
        /// Types that were detected in txt file - the same as FamilyTypes in basic cases
        /// </summary>
        public List<string> Types { get; set; }
        /// <summary>
        /// One rendered data row per family type, as TypeName;value;value, with the values in
        /// FamilyTypesParameters order.
        /// </summary>
        public List<string> TypeDescriptionLines { get; set; }

        public TypeCatalogInfo()
        {
        }

        /// <summary>
        /// Returns null when the file is missing or unreadable, when no header entry parses, or
        /// when no data row has a non-blank first column.
        /// </summary>
        public static TypeCatalogInfo ExtractParameterNamesAndTypeNamesFromTypeCatalogFile(string file)
        {
            TypeCatalogInfo result = null;
            try
            {
                List<TypeCatalogParameter> mCatalogParameters = new List<TypeCatalogParameter>();
                if (InputOutputUtilities.FileExists(file))
                {
                    List<string> lines = File.ReadAllLines(file, file.GetEncoding()).ToList();
                    if (!lines.IsNullOrEmptyIList())
                    {
                        // The header starts with an empty column, which RemoveEmptyEntries drops;
                        // ';Width##length##mm;Depth##length##mm' yields two entries.
                        string[] parameters = lines[0].Split(";", StringSplitOptions.RemoveEmptyEntries);
                        // With no semicolon present, the split returns the whole line as one
                        // entry, so a line containing commas is split on commas instead.
                        if (parameters != null && parameters.Length == 1 && parameters[0] == lines[0] && lines[0].Contains(","))
                        {
                            parameters = lines[0].Split(",", StringSplitOptions.RemoveEmptyEntries);
                        }

                        if (parameters != null && parameters.Length > 0)
                        {
                            foreach (var param in parameters)
                            {
                                // Entries with fewer than three ##-separated parts come back null
                                // and are skipped.
                                TypeCatalogParameter tcPar = TypeCatalogParameter.Create(param);
                                if (tcPar != null)
                                {
                                    mCatalogParameters.Add(tcPar);
                                }
                            }

                            if (!mCatalogParameters.IsNullOrEmptyIList())
                            {
                                List<string> foundTypes = new List<string>();

                                for (int i = 1; i < lines.Count; i++)
                                {
                                    if (!string.IsNullOrWhiteSpace(lines[i]))
                                    {
                                        // Empty entries are kept here, so results[0] is exactly
                                        // the first column; a row that starts with a separator has
                                        // a blank first column and adds no type.
                                        string[] results = lines[i].Split(';');
                                        if (results != null && results.Length == 1 && results[0] == lines[i] && lines[i].Contains(","))
                                        {
                                            results = lines[i].Split(",", StringSplitOptions.RemoveEmptyEntries);
                                        }

                                        if (results != null && results.Length > 0)
                                        {
                                            if (!string.IsNullOrWhiteSpace(results[0]))
                                            {
                                                foundTypes.Add(results[0]);
                                            }
                                        }
                                    }
                                }

                                if (!foundTypes.IsNullOrEmptyIList())
                                {
                                    // The instance is created only when both parameters and type
                                    // names were found; FamilyDoc and the rendered lines stay
                                    // unset.
                                    result = new TypeCatalogInfo();
                                    result.CatalogParameters = mCatalogParameters;
                                    result.Types = foundTypes;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// With a template, such as one parsed from an existing file, only parameters named in its
        /// CatalogParameters are kept. Returns null for a non-family document, a family without
        /// types, no surviving parameters, no rows, or any exception.
        /// </summary>
        public static TypeCatalogInfo GenerateTypeCatalog(Document familyDoc, TypeCatalogInfo typeCatalogInfoTemplate = null)
        {
            try
            {
                if (familyDoc != null && familyDoc.IsFamilyDocument)
                {
                    List<FamilyType> familyTypes = ExtractFamilyTypes(familyDoc);
                    if (!familyTypes.IsNullOrEmptyIList())
                    {
                        List<FamilyParameter> familyTypesParameters = ExtracFamilyTypesParameters(familyDoc).Where(w =>
                        {
                            return typeCatalogInfoTemplate == null || typeCatalogInfoTemplate.CatalogParameters.Select(s => s.Name).ToList().Contains(w.Definition.Name);
                        }).ToList();


                        // Remove empty parameters
                        if (!familyTypesParameters.IsNullOrEmptyIList())
                        {
                            // A parameter is dropped only when it reads blank for all family
                            // types; a value in any one type keeps it.
                            familyTypesParameters.RemoveAll(fp =>
                            {
                                return familyTypes.All(ft =>
                                {
                                    return string.IsNullOrWhiteSpace(ParameterUtilsAc.GetParameterValueAsString(familyDoc, ft, fp, true, true));
                                });
                            });
                        }

                        // Remove Formula based Family Types
                        if (!familyTypesParameters.IsNullOrEmptyIList())
                        {
                            // Parameters with formula text or flagged as formula-driven are
                            // excluded, so rows carry only plain values.
                            familyTypesParameters.RemoveAll(fp =>
                            {
                                return !string.IsNullOrWhiteSpace(fp.Formula) || fp.IsDeterminedByFormula;
                            });
                        }

                        if (!familyTypesParameters.IsNullOrEmptyIList())
                        {
                            TypeCatalogInfo result = new TypeCatalogInfo();
                            result.FamilyDoc = familyDoc;
                            result.FamilyTypesParameters = familyTypesParameters;
                            result.FamilyTypes = familyTypes;
                            result.CatalogParameters = TypeCatalogParameter.FormCatalogParameters(familyTypesParameters);
                            result.TypeDescriptionLines = CollectFamilyTypeDescriptionLines(familyDoc, familyTypes, familyTypesParameters);

                            if (!result.TypeDescriptionLines.IsNullOrEmptyIList())
                            {
                                return result;
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Each row starts with the type name, or the family file name when that is blank. The
        /// placeholder LoadFamily_UseCatalogFile gets no row.
        /// </summary>
        private static List<string> CollectFamilyTypeDescriptionLines(Document familyDoc, List<FamilyType> familyTypes, List<FamilyParameter> familyTypesParameters)
        {
            List<string> result = new List<string>();

            foreach (FamilyType ft in familyTypes)
            {
                string ftNameForTypeCatalog = string.IsNullOrWhiteSpace(ft.Name) ? Path.GetFileNameWithoutExtension(familyDoc.PathName) : ft.Name;
                if (!string.IsNullOrWhiteSpace(ftNameForTypeCatalog) && ftNameForTypeCatalog != $"LoadFamily_UseCatalogFile")
                {
                    List<string> line = new List<string>();
                    line.Add(ftNameForTypeCatalog);
                    foreach (var param in familyTypesParameters)
                    {
                        string textValue = ParameterUtilsAc.GetParameterValueAsString(familyDoc, ft, param, true, true);
                        // A value containing a separator is quoted, e.g. 1,5 becomes "1,5", so it
                        // stays one column.
                        if (textValue.Contains(",") || textValue.Contains(";"))
                        {
                            textValue = "\"" + textValue + "\"";
                        }
                        line.Add(textValue);
                    }
                    result.Add(string.Join(";", line));
                }
            }

            return result;
        }

        /// <summary>
        /// Adds the placeholder type first, so the family keeps a type after each collected
        /// FamilyTypes entry is made current and deleted. As a Revit document change, this needs an
        /// open transaction. A failure returns false, possibly after some types were already
        /// deleted.
        /// </summary>
        public bool AddTypeCatalogTypeAndRemoveAllOtherTypes()
        {
            try
            {
                FamilyDoc.FamilyManager.NewType($"LoadFamily_UseCatalogFile");

                foreach (var type in FamilyTypes)
                {
                    FamilyDoc.FamilyManager.CurrentType = type;
                    FamilyDoc.FamilyManager.DeleteCurrentType();
                }
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns every family manager parameter, instance ones included, unfiltered;
        /// GenerateTypeCatalog filters afterwards.
        /// </summary>
        public static List<FamilyParameter> ExtracFamilyTypesParameters(Document familyDoc)
        {
            List<FamilyParameter> result = new List<FamilyParameter>();
            foreach (FamilyParameter fp in familyDoc.FamilyManager.Parameters)
            {
                result.Add(fp);
            }
            return result;
        }

        /// <summary>
        /// Copies the family manager's types into a list, skipping null entries.
        /// </summary>
        private static List<FamilyType> ExtractFamilyTypes(Document familyDoc)
        {
            List<FamilyType> result = new List<FamilyType>();
            foreach (var ft in familyDoc.FamilyManager.Types)
            {
                if (ft != null)
                {
                    result.Add((FamilyType)ft);
                }
            }
            return result;
        }

        /// <summary>
        /// Writes to the family file's path with a .txt extension, replacing any content: the
        /// header, then TypeDescriptionLines in order. Returns false if a read-only flag cannot be
        /// cleared, or on any exception.
        /// </summary>
        public bool Export()
        {
            try
            {
                string fileName = Path.ChangeExtension(FamilyDoc.PathName, ".txt");
                if (InputOutputUtilities.FileExists(fileName))
                {
                    // Exit if File was not able to mark as Not ReadOnly
                    if (!InputOutputUtilities.RemoveReadOnlyAtribute(fileName))
                    {
                        return false;
                    }
                }

                using (System.IO.StreamWriter file = new System.IO.StreamWriter(fileName, false, fileName.GetEncoding()))
                {
                    // The leading separator leaves the header's first column empty above the type
                    // names; entries Width##length##mm and Depth##length##mm give
                    // ';Width##length##mm;Depth##length##mm'.
                    string allParameters = ";";

                    List<string> allTexts = CatalogParameters.Select(x => x.TxtEntry).ToList();
                    allParameters += string.Join(";", allTexts);

                    file.WriteLine(allParameters);

                    for (int i = 0; i < TypeDescriptionLines.Count; i++)
                    {
                        file.WriteLine(TypeDescriptionLines[i]);
                    }
                }

                return true;
            }
            catch
            {
            }
            return false;
        }
    }
}
