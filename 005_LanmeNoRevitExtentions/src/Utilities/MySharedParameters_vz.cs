/*
 * Ensures that a set of shared parameters exists in a shared parameter file and is bound to a
 * Revit document with the wanted data type and categories. CreateSharedParameters drives the work.
 * It opens or recreates the file through CreateParametersDefinitionGroup and
 * AccessOrCreateExternalSharedParameterFile, reads the document's current bindings, and asks
 * CheckBindings whether the file must be recreated. It then binds missing parameters or missing
 * categories with InsertParameterBindings and shows a message box for conflicts it cannot resolve.
 * The application's SharedParametersFilename is a global setting that changes along the way and is
 * restored at the end. When something new was bound in the active document, the same work is
 * repeated on a project made from a default template.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.Extentions.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
namespace LanmeNo.Revit.Extentions.Utilities
{
    class MySharedParameters_vz
    {
        /// <summary>
        /// Desired state of one shared parameter, keyed by Name in the dictionaries passed through
        /// this class. Fields a constructor does not set keep their defaults: an empty
        /// ParameterGroup, an instance binding and a visible parameter.
        /// </summary>
        public class Definition
        {
            public string Name;
            /// <summary>
            /// Compared with GetDataType() of a parameter already bound in the document; a
            /// difference is reported to the user as a wrong type and is not repaired.
            /// </summary>
            public ForgeTypeId ParameterType;
            public ForgeTypeId ParameterGroup = new ForgeTypeId();
            public bool InstanceParameter = true;
            /// <summary>
            /// Categories the parameter must be bound to. CreateSharedParameters binds only the
            /// categories still missing through a copy, so the caller's own Definition keeps this
            /// set.
            /// </summary>
            public CategorySet Categories;
            /// <summary>
            /// Written into new definitions and compared with the visible column of an existing
            /// file; a mismatch causes that file to be replaced with an empty one.
            /// </summary>
            public bool Visible = true;

            public Definition(string Name, ForgeTypeId ParameterType, CategorySet Categories)
            {
                this.Name = Name;
                this.ParameterType = ParameterType;
                this.Categories = Categories;
                Visible = true;
            }

            public Definition(string Name, ForgeTypeId ParameterType, CategorySet Categories, bool Visible)
            {
                this.Name = Name;
                this.ParameterType = ParameterType;
                this.Categories = Categories;
                this.Visible = Visible;
            }

            public Definition(string Name, ForgeTypeId ParameterType, ForgeTypeId ParameterGroup, CategorySet Categories, bool Visible)
            {
                this.Name = Name;
                this.ParameterType = ParameterType;
                this.ParameterGroup = ParameterGroup;
                this.Categories = Categories;
                this.Visible = Visible;
            }

            public Definition(string Name, ForgeTypeId ParameterType, ForgeTypeId ParameterGroup, bool InstanceParameter, CategorySet Categories, bool Visible)
            {
                this.Name = Name;
                this.ParameterType = ParameterType;
                this.ParameterGroup = ParameterGroup;
                this.InstanceParameter = InstanceParameter;
                this.Categories = Categories;
                this.Visible = Visible;
            }
        }

        /// <summary>
        /// Opens the shared parameter file and returns the group named GroupName, creating the
        /// group when the file lacks it. Returns null when the file could not be opened. With
        /// DeleteIfExist false, the overload that compares visibility with paramDefs is used; with
        /// true, the file path is requested with that flag set. The ref argument is only read here.
        /// </summary>
        static DefinitionGroup CreateParametersDefinitionGroup(UIApplication app, string FileName, string GroupName, Dictionary<string, Definition> paramDefs, ref Boolean DeleteIfExist)
        {
            DefinitionFile SharedParametersFile = null;
            if (DeleteIfExist == false)
            {
                SharedParametersFile = AccessOrCreateExternalSharedParameterFile(app, FileName, paramDefs);
            }
            else
            {
                SharedParametersFile = AccessOrCreateExternalSharedParameterFile(app, FileName, DeleteIfExist);
            }

            if (SharedParametersFile == null)
            {
                return null;
            }

            DefinitionGroups defGroups = (DefinitionGroups)SharedParametersFile.Groups;
            DefinitionGroup rBSDefGroup = defGroups[GroupName];
            if (rBSDefGroup == null)
            {
                // The return value of Create is not kept; the group is looked up again by name, so
                // both paths end in the same lookup.
                defGroups.Create(GroupName);
                rBSDefGroup = defGroups[GroupName];
            }
            return rBSDefGroup;
        }

        /// <summary>
        /// When oDocument is null the active document is the target, and only in that case can the
        /// template pass run. Any exception ends the call without rethrowing, and the finally block
        /// always restores the previous shared parameter file name.
        /// </summary>
        public static void CreateSharedParameters(UIApplication app, string FileName, string GroupName, Dictionary<string, Definition> paramDefs, Document oDocument = null, Boolean RecreateParameterList = true)
        {
            // Saved so the finally block can restore the application's shared parameter file
            // setting after this method points it at its own file.
            var oFileName = app.Application.SharedParametersFilename;
            try
            {
                LanmeNo.Revit.Extentions.Common.FormProgressThread.ProgressComment("Creating shared parameters file");
                Boolean DeleteIfExist = false;
                Boolean NewParameterCreated = false;
                DefinitionGroup rBSDefGroup;
                Dictionary<String, CategorySet> paramCats;
                Dictionary<String, Dictionary<Int32, ElementBinding>> pParamBindings;
                Dictionary<String, Dictionary<Int32, Autodesk.Revit.DB.Definition>> pParamDefs;
                // Runs at most twice. The first pass opens the file as it is. If CheckBindings
                // reports a type or category conflict, DeleteIfExist becomes true, and the second
                // pass reopens the file with that flag and then always breaks. Example: an
                // existing 'Width' bound as text when a length is wanted fails CheckBindings, so
                // the loop repeats once and the conflict is reported later.
                while (true)
                {
                    rBSDefGroup = CreateParametersDefinitionGroup(app, FileName, GroupName, paramDefs, ref DeleteIfExist);
                    if (rBSDefGroup == null)
                    {
                        return;
                    }

                    // Rebuilt on each pass so data from the first pass never carries into the
                    // second. Every wanted name gets an empty entry, because later code indexes
                    // these dictionaries without checking for the key.
                    paramCats = new Dictionary<String, CategorySet>();
                    pParamBindings = new Dictionary<String, Dictionary<Int32, ElementBinding>>();
                    pParamDefs = new Dictionary<String, Dictionary<Int32, Autodesk.Revit.DB.Definition>>();
                    foreach (Definition pDef in paramDefs.Values)
                    {
                        paramCats[pDef.Name] = new CategorySet();
                        pParamBindings[pDef.Name] = new Dictionary<Int32, ElementBinding>();
                        pParamDefs[pDef.Name] = new Dictionary<Int32, Autodesk.Revit.DB.Definition>();
                    }
                    LanmeNo.Revit.Extentions.Common.FormProgressThread.ProgressComment("Checking shared parameters");
                    DefinitionBindingMapIterator oBindings = null;
                    // The target document decides which bindings are read; it must be the same
                    // document that InsertParameterBindings later writes to.
                    if (oDocument == null)
                    {
                        oBindings = app.ActiveUIDocument.Document.ParameterBindings.ForwardIterator();
                    }
                    else
                    {
                        oBindings = oDocument.ParameterBindings.ForwardIterator();
                    }

                    while (oBindings.MoveNext())
                    {
                        Binding oBind = (oBindings.Current as Binding);
                        Autodesk.Revit.DB.Definition oDef = oBindings.Key;
                        String pDefName = oDef.Name;

                        // Only element bindings of wanted names are collected; every other
                        // parameter in the document is skipped.
                        if (paramDefs.ContainsKey(pDefName) && oBind is ElementBinding)
                        {
                            foreach (Category pC in (oBind as ElementBinding).Categories)
                            {
                                // Builds the union of categories over all bindings found for the
                                // same name, without duplicates.
                                if (!paramCats[pDefName].Contains(pC))
                                {
                                    paramCats[pDefName].Insert(pC);
                                }
                            }
                            // Using the current Count as the key appends, so index 0 always holds
                            // the first binding and definition met by the iterator; the type
                            // checks below read only that entry.
                            pParamBindings[pDefName][pParamBindings[pDefName].Count] = oBind as ElementBinding;
                            pParamDefs[pDefName][pParamDefs[pDefName].Count] = oDef;
                        }
                    }
                    LanmeNo.Revit.Extentions.Common.FormProgressThread.ProgressComment("Creating shared parameters");
                    // Leaves the loop when the bindings already agree, or on the second pass
                    // whatever they contain.
                    if (DeleteIfExist || CheckBindings(paramDefs, pParamBindings, pParamDefs, paramCats))
                    {
                        break;
                    }
                    DeleteIfExist = true;
                }




                // Second phase: each wanted parameter is either compared with its existing binding
                // or bound from scratch.
                foreach (Definition paramDef in paramDefs.Values)
                {
                    if (pParamBindings[paramDef.Name].Count > 0)
                    {
                        // Only the data type of the first definition found under this name is
                        // checked.
                        if (pParamDefs[paramDef.Name][0].GetDataType() != paramDef.ParameterType)
                        {
                            Microsoft.VisualBasic.Interaction.MsgBox("Shared parameter '" + paramDef.Name + "' already exists and has a wrong type.\r\n" +
                                "'" + paramDef.Name + "' must be type of '" + paramDef.ParameterType.ToString() + "'.\r\n" +
                                "Delete this parameter and run configuration one more time.",
                            Microsoft.VisualBasic.Constants.vbExclamation, "Error");
                        }
                        else
                        {
                            var fl = false;
                            var aa = "";
                            var pDef = new Definition(paramDef.Name, paramDef.ParameterType, paramDef.ParameterGroup, paramDef.InstanceParameter, paramDef.Categories, paramDef.Visible);
                            // Collects the wanted categories that are not yet bound, and their
                            // names in aa for the message text. Example: wanted Doors and Windows
                            // with only Doors bound gives pCats = {Windows} and aa = "Windows"
                            // followed by a line break.
                            var pCats = app.Application.Create.NewCategorySet();
                            foreach (Category pC in paramDef.Categories)
                            {
                                if (!paramCats[paramDef.Name].Contains(pC))
                                {
                                    aa += pC.Name + "\r\n";
                                    fl = true;
                                    pCats.Insert(pC);
                                }
                            }
                            if (fl)
                            {
                                var fl2 = false;
                                try
                                {
                                    // pDef is a copy of paramDef, so the caller's Definition
                                    // keeps all wanted categories for the template pass below.
                                    pDef.Categories = pCats;
                                    fl2 = InsertParameterBindings(app, oDocument, rBSDefGroup, pDef);
                                    // Set whenever no exception is thrown, even when Insert
                                    // returns false.
                                    NewParameterCreated = true;
                                }
                                catch (Exception ex)
                                {
                                }
                                finally
                                {
                                    // Runs both when Insert returned false and when it threw,
                                    // since fl2 stays false in either case.
                                    if (!fl2)
                                    {
                                        Microsoft.VisualBasic.Interaction.MsgBox("Unable to add categories to existing shared parameter.\r\nShared parameter '" + paramDef.Name + "' already exists.\r\n\r\n" +
                                        "Delete parameter and run configuration one more time or add these categories to parameter:\r\n" +
                                        aa,
                                        Microsoft.VisualBasic.Constants.vbExclamation, "Error");
                                    }
                                }

                            }

                        }
                    }
                    else
                    {
                        // No binding exists yet, so the full category set is bound; the result of
                        // Insert is not checked here.
                        InsertParameterBindings(app, oDocument, rBSDefGroup, paramDef);
                        NewParameterCreated = true;
                    }
                }

                FormProgressThread.ProgressComment("");
                try
                {
                    if (RecreateParameterList == true)
                    {
                        // Only the outer call on the active document reaches this branch, since
                        // oDocument is null only there. The nested call below passes a document,
                        // so the recursion stops after one level.
                        if (NewParameterCreated == true && oDocument == null)
                        {
                            string iniDataFileName = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
                            // Replaces everything after the last dot of the host executable path
                            // with "ini", so Host.exe becomes Host.ini in the same folder.
                            iniDataFileName = iniDataFileName.Substring(0, iniDataFileName.LastIndexOf(".") + 1) + "ini";
                            if (System.IO.File.Exists(iniDataFileName))
                            {
                                IniReader iniReader = new IniReader(iniDataFileName);
                                var tmplName = iniReader.ReadString("Directories", "DefaultTemplate", "");
                                if (!string.IsNullOrEmpty(tmplName))
                                {
                                    // A relative template name is resolved against the ini file's
                                    // folder; an absolute one replaces that folder, as
                                    // Path.Combine does.
                                    tmplName = Path.Combine(Path.GetDirectoryName(iniDataFileName), tmplName);
                                    if (File.Exists(tmplName))
                                    {
                                        {
                                            // A new project made from the template receives the
                                            // same parameters and is then closed without saving.
                                            oDocument = app.Application.NewProjectDocument(tmplName);
                                            var transaction = new Transaction(oDocument, "Create shared parameters");
                                            transaction.Start();
                                            CreateSharedParameters(app, FileName, GroupName, paramDefs, oDocument, true);
                                            transaction.Commit();
                                            oDocument.Close(false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                
                return;
            }
            catch
            {
                return;
            }
            finally
            {
                // Runs on every exit, including the early returns, so the user's own shared
                // parameter file choice comes back.
                app.Application.SharedParametersFilename = oFileName;
            }
        }

        /// <summary>
        /// Returns true when every wanted parameter that is already bound has the wanted data type
        /// on its first definition and already covers all wanted categories. Parameters with no
        /// binding never make the result false, so an empty document or an empty paramDefs gives
        /// true.
        /// </summary>
        private static Boolean CheckBindings(Dictionary<String, MySharedParameters_vz.Definition> paramDefs, Dictionary<String, Dictionary<Int32, ElementBinding>> pBindings, Dictionary<String, Dictionary<Int32, Autodesk.Revit.DB.Definition>> pDefs, Dictionary<String, CategorySet> pCatsBinded)
        {
            foreach (Definition paramDef in paramDefs.Values)
            {
                if (pBindings[paramDef.Name].Count > 0)
                {
                    if (pDefs[paramDef.Name][0].GetDataType() != paramDef.ParameterType)
                    {
                        return false;
                    }
                    else
                    {
                        var fl = false;
                        var pDef = paramDef;
                        foreach (Category pC in paramDef.Categories)
                        {
                            if (!pCatsBinded[paramDef.Name].Contains(pC))
                            {

                                fl = true;
                            }
                        }
                        if (fl)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the definition by name in the group and creates it in the shared parameter file
        /// when it is absent. It then binds it to paramDef.Categories as an instance or type
        /// parameter under ParameterGroup. Returns the result of ParameterBindings.Insert on doc,
        /// or on the active document when doc is null.
        /// </summary>
        private static Boolean InsertParameterBindings(UIApplication app, Document doc, DefinitionGroup informationCollection, Definition paramDef)
        {
            Autodesk.Revit.DB.Definition definition = informationCollection.Definitions[paramDef.Name];
            if (definition == null)
            {
                ExternalDefinitionCreationOptions creationOptions = new ExternalDefinitionCreationOptions(paramDef.Name, paramDef.ParameterType);
                // New definitions are always user-modifiable; only Visible comes from paramDef.
                creationOptions.UserModifiable = true;
                creationOptions.Visible = paramDef.Visible;
                definition = informationCollection.Definitions.Create(creationOptions);
            }
            ElementBinding EBnd = null;
            if (paramDef.InstanceParameter)
            {
                EBnd = app.Application.Create.NewInstanceBinding(paramDef.Categories);
            }
            else
            {
                EBnd = app.Application.Create.NewTypeBinding(paramDef.Categories);
            }

            var fres = false;

            if (doc == null)
            {
                fres = app.ActiveUIDocument.Document.ParameterBindings.Insert(definition, EBnd, paramDef.ParameterGroup);
            }
            else
            {
                fres = doc.ParameterBindings.Insert(definition, EBnd, paramDef.ParameterGroup);
            }

            return fres;
        }

        /// <summary>
        /// Makes sure the file at the path from ApplicationData.GetFileName exists, creating it
        /// empty with Unicode encoding, then points the application at it and opens it. Setting
        /// SharedParametersFilename changes the application-wide choice, which callers must restore
        /// themselves.
        /// </summary>
        public static DefinitionFile AccessOrCreateExternalSharedParameterFile(Autodesk.Revit.ApplicationServices.Application app, string SharedParameterFileName)
        {
            string fullFileName = ApplicationData.GetFileName(SharedParameterFileName, false);
            Microsoft.VisualBasic.Devices.Computer computer = new Microsoft.VisualBasic.Devices.Computer();
            if (!computer.FileSystem.FileExists(fullFileName))
            {
                computer.FileSystem.WriteAllText(fullFileName, string.Empty, false, System.Text.Encoding.Unicode);
            }
            app.SharedParametersFilename = fullFileName;
            return app.OpenSharedParameterFile();
        }

        public static DefinitionFile AccessOrCreateExternalSharedParameterFile(UIApplication app, string SharedParameterFileName, Boolean DeleteIfExist)
        {
            // DeleteIfExist is passed on to ApplicationData.GetFileName; the existence check and
            // the empty Unicode file creation are the same as in the first overload.
            string fullFileName = ApplicationData.GetFileName(SharedParameterFileName, DeleteIfExist);
            Microsoft.VisualBasic.Devices.Computer computer = new Microsoft.VisualBasic.Devices.Computer();
            if (!computer.FileSystem.FileExists(fullFileName))
            {
                computer.FileSystem.WriteAllText(fullFileName, string.Empty, false, System.Text.Encoding.Unicode);
            }
            app.Application.SharedParametersFilename = fullFileName;
            return app.Application.OpenSharedParameterFile();
        }

        /// <summary>
        /// Works like the other overloads, but for an existing file it also compares the visible
        /// flag of each wanted parameter with paramDefs. On the first mismatch it switches to the
        /// path obtained with the delete flag and overwrites that file with empty text before
        /// opening it.
        /// </summary>
        public static DefinitionFile AccessOrCreateExternalSharedParameterFile(UIApplication app, string SharedParameterFileName, Dictionary<string, Definition> paramDefs)
        {
            string fullFileName = ApplicationData.GetFileName(SharedParameterFileName, false);
            Microsoft.VisualBasic.Devices.Computer computer = new Microsoft.VisualBasic.Devices.Computer();
            if (!computer.FileSystem.FileExists(fullFileName))
            {
                computer.FileSystem.WriteAllText(fullFileName, string.Empty, false, System.Text.Encoding.Unicode);
            }
            else
            {
                Boolean flParam = false;
                StreamReader sr = new StreamReader(fullFileName);
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // Only lines after the first line starting with "*PARAM" are parsed, because
                    // the flag is raised after this check.
                    if (flParam==true) 
                    {
                        var pParams = line.Split("\t".ToCharArray());
                        // Rows with any other field count are ignored. Field 2 is read as the name
                        // and field 6 as the visible flag, where 1 means visible and any other
                        // number counts as hidden.
                        if (pParams.Length == 7)
                        {
                            Boolean fl = false;
                            Int32 f = Convert.ToInt32(pParams[6]);
                            if (f == 0)
                            {
                                fl = false;
                            }
                            else if (f == 1)
                            {
                                fl = true;
                            }
                            String pName = pParams[2];
                            // Example: the file holds 0 for a wanted 'Width' whose Visible is
                            // true, so the flags differ and the file is replaced. Rows whose name
                            // is not in paramDefs, and rows whose flag matches, are skipped.
                            if (paramDefs.ContainsKey(pName)==false || fl == paramDefs[pName].Visible)
                            {
                                continue;
                            }
                            // The reader is closed before the empty file is written.
                            sr.Close();
                            fullFileName = ApplicationData.GetFileName(SharedParameterFileName, true);
                            computer.FileSystem.WriteAllText(fullFileName, string.Empty, false, System.Text.Encoding.Unicode);
                            break;
                        }
                    }

                    if (line.Substring(0,6).ToUpper()=="*PARAM")
                    {
                        flParam = true;
                    }
                }

                sr.Close();

            }
            // fullFileName is either the original path or the replacement path, depending on whether a
            // mismatch was found.
            app.Application.SharedParametersFilename = fullFileName;
            return app.Application.OpenSharedParameterFile();
        }
    }
}
