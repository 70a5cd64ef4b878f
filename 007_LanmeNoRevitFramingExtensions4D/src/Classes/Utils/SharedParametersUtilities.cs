/*
 * Adds project parameters to a Revit document from a shared parameter file. It does this by
 * temporarily making that file the application's current shared parameter file, reading every
 * group and definition in it, and passing each group's definitions to
 * SharedParameters.CreateSharedParametersNew. Each worker puts the previous file path back in a
 * finally block, so the application setting is unchanged afterwards. CreateSharedParameters
 * hard-codes binding rules for a few named parameters, while
 * CreateSharedParametersFromTemplateFile derives each group's parameter group and type or instance
 * binding from the group's name through ParseGroupName. Every public method swallows exceptions,
 * so a failure leaves the document without the parameters and reports nothing.
 */
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities.HelperUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using Definition = LanmeNo.Revit.Extentions.Utilities.SharedParameters.Definition;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
  public static class SharedParametersUtilities
  {
    /// <summary>
    /// Nothing happens when categories is null or empty or the file does not exist. parameterGroup
    /// defaults to Identity Data and applies to every definition that has no named rule.
    /// </summary>
    public static void CreateSharedParameters(Document doc, List<Category> categories, string fullFileName, ForgeTypeId parameterGroup = null)
    {
      if (parameterGroup == null)
      {
        parameterGroup = GroupTypeId.IdentityData;
      }

      if (categories != null && categories.Count > 0)
      {
        try
        {
          if (File.Exists(fullFileName))
          {
            Dictionary<string, Dictionary<string, Definition>> parametersFromFile = new Dictionary<string, Dictionary<string, Definition>>();

            // Two sets hold the same categories: one is used for ordinary definitions and the
            // other for the specially named ones.
            var elementsCategories = new CategorySet();
            categories.ForEach(x => elementsCategories.Insert(x));
            var elementAndAssemblyCategories = new CategorySet();
            categories.ForEach(x => elementAndAssemblyCategories.Insert(x));


            var prevSharedParamFilePath = doc.Application.SharedParametersFilename;
            try
            {
              // OpenSharedParameterFile reads whatever file the application currently points at,
              // so the path must be switched before the call.
              doc.Application.SharedParametersFilename = fullFileName;
              DefinitionFile file = doc.Application.OpenSharedParameterFile();

              if (file != null)
              {
                foreach (DefinitionGroup defGroup in file.Groups)
                {
                  // Add throws if two groups share a name; that exception lands in the empty catch
                  // below, which skips creation for the whole file.
                  parametersFromFile.Add(defGroup.Name, new Dictionary<string, Definition>());
                  foreach (ExternalDefinition definition in defGroup.Definitions)
                  {
                    if (definition != null)
                    {
                      // These two names are bound as instance parameters under Identity Data,
                      // whatever parameterGroup was passed.
                      if (definition.Name == "FM HostMemberSortMark" || definition.Name == "Framing Member Volume")
                      {
                        parametersFromFile[defGroup.Name][definition.Name] = new Definition(definition.Name, definition.GetDataType(), elementAndAssemblyCategories, GroupTypeId.IdentityData, true, false);
                      }
                      else if (definition.Name == "FM SC Height Parameter Name" || definition.Name == "FM SC Width Parameter Name")
                      {
                        // These two names are bound as type parameters under the Structural group;
                        // the last flag is TypeBinded, as the named arguments further down show.
                        parametersFromFile[defGroup.Name][definition.Name] = new Definition(definition.Name, definition.GetDataType(), elementAndAssemblyCategories, GroupTypeId.Structural, true, true);
                      }
                      else
                      {
                        parametersFromFile[defGroup.Name][definition.Name] = new Definition(definition.Name, definition.GetDataType(), elementsCategories, parameterGroup, true, false);
                      }
                    }
                  }
                }
              }

              if (elementsCategories != null && elementsCategories.Size > 0)
              {
                foreach (var group in parametersFromFile)
                {
                  SharedParameters.CreateSharedParametersNew(doc, fullFileName,
                    group.Key, group.Value, false, false, true, false, false, false);
                }
                var newOnElement = SharedParameters.CreatedParameters;
              }
            }
            catch { }
            finally
            {
              doc.Application.SharedParametersFilename = prevSharedParamFilePath;
            }
          }
        }
        catch { }
      }
    }
    /// <summary>
    /// Removes null entries from forCategories itself, so the caller's list is changed. It then
    /// joins libraryPath and fileName and delegates to CreateSharedParametersFromTemplateFile. A
    /// missing file does nothing, and a null list throws inside the try and is silently ignored.
    /// </summary>
    public static void CreateSharedParametersDoNotMakeCurrent(Document doc, string libraryPath, string fileName, List<Category> forCategories,
      ForgeTypeId parameterGroup = null, bool createAllAsTypeParameters = false, Func<DefinitionGroup, ExternalDefinition, bool> parameterFilter = null)
    {
      if (parameterGroup == null)
      {
        parameterGroup = GroupTypeId.IdentityData;
      }

      try
      {
        forCategories.RemoveAll(cat => cat == null);

        var fullFileName = Path.Combine(libraryPath, fileName);

        if (File.Exists(fullFileName))
        {
          var prevSharedParamFilePath = doc.Application.SharedParametersFilename;
          CreateSharedParametersFromTemplateFile(doc, forCategories, fullFileName, parameterGroup, createAllAsTypeParameters, parameterFilter);
          doc.Application.SharedParametersFilename = prevSharedParamFilePath;
        }
      }
      catch { }
    }

    /// <summary>
    /// Если parameterFilter == null проверка пропускается
    /// </summary>
    public static void CreateSharedParametersFromTemplateFile(Document doc, List<Category> categories, string fullFileName,
      ForgeTypeId defaultParameterGroup = null, bool createAllAsTypeParameters = false, Func<DefinitionGroup, ExternalDefinition, bool> parameterFilter = null)
    {
      if (defaultParameterGroup == null)
      {
        defaultParameterGroup = GroupTypeId.IdentityData;
      }
      if (parameterFilter == null)
      {
        parameterFilter = (x, y) => true;
      }

      if (categories != null && categories.Count > 0)
      {
        try
        {
          if (File.Exists(fullFileName))
          {
            Dictionary<string, Dictionary<string, Definition>> parametersFromFile = new Dictionary<string, Dictionary<string, Definition>>();

            var elementsCategories = new CategorySet();
            categories.ForEach(x => elementsCategories.Insert(x));


            var prevSharedParamFilePath = doc.Application.SharedParametersFilename;
            try
            {
              doc.Application.SharedParametersFilename = fullFileName;
              DefinitionFile file = doc.Application.OpenSharedParameterFile();

              if (file != null)
              {
                foreach (DefinitionGroup defGroup in file.Groups)
                {
                  bool isTypeParameter = false;
                  // Each file group picks its own parameter group and binding from its name;
                  // createAllAsTypeParameters forces type binding for every group.
                  var parameterGroup = ParseGroupName(defGroup.Name, defaultParameterGroup, out bool isType);
                  parametersFromFile.Add(defGroup.Name, new Dictionary<string, Definition>());
                  isTypeParameter = isType || createAllAsTypeParameters;
                  foreach (ExternalDefinition definition in defGroup.Definitions)
                  {
                    // A definition rejected by the filter is left out, but its group still gets an
                    // entry, possibly empty, and that entry is still passed to creation.
                    if (definition != null && parameterFilter(defGroup, definition))
                    {
                      parametersFromFile[defGroup.Name][definition.Name] =
                        new Definition(definition.Name, definition.GetDataType(), elementsCategories, parameterGroup, Visible: true, TypeBinded: isTypeParameter);

                    }
                  }
                }
              }

              if (elementsCategories != null && elementsCategories.Size > 0)
              {
                foreach (var group in parametersFromFile)
                {
                  SharedParameters.CreateSharedParametersNew(doc, fullFileName, group.Key, group.Value, false, false, true, false, false, false);
                }
              }
            }
            catch { }
            finally
            {
              doc.Application.SharedParametersFilename = prevSharedParamFilePath;
            }
          }
        }
        catch { }
      }
    }

    /// <summary>
    /// Reads a group name word by word. The first space-separated word is looked up as a parameter
    /// group label, and a second word equal to "type" in any letter case marks type binding;
    /// "Dimensions Type" passes "Dimensions" to the lookup and sets isTypeParameter to true.
    /// </summary>
    private static ForgeTypeId ParseGroupName(string parameterName, ForgeTypeId defaultParameterGroup, out bool isTypeParameter)
    {
      isTypeParameter = false;
      try
      {
        var parts = parameterName.Split(' ');
        // Split always yields at least one part, so defaultParameterGroup is returned only when an
        // exception is thrown, for example on a null name, and isTypeParameter then stays false.
        if (parts.Length > 0)
        {
          var groupName = UnitTypeEnumerator.GetParameterGroupByLabel(parts[0]);
          if (parts.Length > 1 && parts[1].ToLower() == "type")
          {
            isTypeParameter = true;
          }

          return groupName;
        }
      }
      catch { }
      return defaultParameterGroup;
    }
  }
}
