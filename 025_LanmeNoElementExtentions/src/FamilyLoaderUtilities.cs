/*
 * Loads Revit families and family types from .rfa files into a document, reporting each outcome
 * through a LoadFamilyResult passed by reference and, when asked, a localized message box. The
 * Document overloads do the work: the UIApplication overloads forward the active document, and the
 * symbol and "overwrite" helpers choose an IFamilyLoadOptions, using SampleFamilyLoadOptions when
 * none is given. LoadAllRfaFromLibrary runs LoadFamilyOverwriteExisting or
 * LoadFamilyDoNotOverwriteParameters once per listed file behind a progress window.
 * LoadOverwriteCloudFamily first downloads a URL to a temporary file. LoadFamilyToOtherDocument
 * copies a family by opening it for editing and loading the family document into the target.
 */
using System;
using System.IO;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions.FamilyLoaderOptions;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Utilities;
using LanmeNo.Utilities.FileUtils;
using LanmeNo.Utilities.WebUtils;

namespace LanmeNo.ElementExtentions
{
    /// <summary>
    /// Stateless: every member is static and shares nothing except the Progress window used by the
    /// folder loader.
    /// </summary>
    public class FamilyLoaderUtilities
    {
        /// <summary>
        /// Returns an existing type when one with this type name already sits in a family named
        /// after the file. Otherwise it asks Revit to load just that type. A missing file gives
        /// FileNotFound and a message only when showMessage is set; other outcomes show no message.
        /// </summary>
        public static FamilySymbol LoadFamilySymbol(Document doc, string fullPathToRfaFile, string symbolName,
            bool showMessage, ref LoadFamilyResult resultCode, string messageFormTitle)
        {
            FamilySymbol symbol = null;

            if (File.Exists(fullPathToRfaFile))
            {
                try
                {
                    var familyName = Path.GetFileNameWithoutExtension(fullPathToRfaFile);

                    // Matches on both names, so with a file "Valve.rfa" and type "DN50" only a
                    // "DN50" type of family "Valve" counts as already loaded.
                    var alreadyLoadedSymbols = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol))
                        .Cast<FamilySymbol>().ToList().Where(loadedSymbol =>
                            loadedSymbol.Name == symbolName && loadedSymbol.Family.Name == familyName);
                    // On a match nothing is loaded and the first match is returned.
                    if (alreadyLoadedSymbols != null && alreadyLoadedSymbols.Count() > 0)
                    {
                        resultCode = LoadFamilyResult.AlreadyExists;
                        return alreadyLoadedSymbols.First();
                    }

                    // doc.LoadFamilySymbol writes the new type into symbol and returns true only
                    // when it loaded it.
                    if (symbol == null && doc.LoadFamilySymbol(fullPathToRfaFile, symbolName, out symbol))
                    {
                        resultCode = LoadFamilyResult.Loaded;
                        return symbol;
                    }

                    // A false return from Revit lands here with no type, so callers cannot tell an
                    // existing type from a failed load.
                    resultCode = LoadFamilyResult.AlreadyExistsOrRevitFailed;
                    return null;
                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException invalidOp)
                {
                    // Both catch branches fall through to the final return of symbol, which is
                    // still null here.
                    resultCode = LoadFamilyResult.ErrorInvalidOperationException;
                }
                catch (Exception ex)
                {
                    resultCode = LoadFamilyResult.AlreadyExistsOrRevitFailed;
                }
            }
            else
            {
                // Only this branch can show a message in this overload.
                resultCode = LoadFamilyResult.FileNotFound;
                if (showMessage)
                {
                    System.Windows.Forms.MessageBox.Show(
                        Localization.GetString("messageLoadFamily003", fullPathToRfaFile), messageFormTitle);
                }
            }

            return symbol;
        }

        /// <summary>
        /// Loads into the document of the active UI document.
        /// </summary>
        public static Family LoadFamily(UIApplication application, string fileName, bool showMessage,
            ref LoadFamilyResult resultCode, string messageFormTitle, bool showFileNotFoundMessage = false)
            => LoadFamily(application.ActiveUIDocument.Document, fileName,
                showMessage, ref resultCode, messageFormTitle, showFileNotFoundMessage);

        /// <summary>
        /// Loads a whole family with Revit's default handling of an already loaded family, showing
        /// a message for each outcome when showMessage is set. A missing file also shows one when
        /// only showFileNotFoundMessage is set. Every path except a successful load returns null.
        /// </summary>
        public static Family LoadFamily(Document doc, string fileName, bool showMessage,
            ref LoadFamilyResult resultCode, string messageFormTitle, bool showFileNotFoundMessage = false)
        {
            try
            {
                Family loadedFamily = null;
                if (File.Exists(fileName))
                {
                    // loadedFamily receives the family only when this call returns true.
                    if (doc.LoadFamily(fileName, out loadedFamily))
                    {
                        resultCode = LoadFamilyResult.Loaded;
                        if (showMessage)
                        {
                            System.Windows.Forms.MessageBox.Show(Localization.GetString("messageLoadFamily001", fileName), messageFormTitle);
                        }

                        return loadedFamily;
                    }

                    // Revit returned false, so the family is not new to the document or could not
                    // be loaded.
                    resultCode = LoadFamilyResult.AlreadyExistsOrRevitFailed;
                    if (showMessage)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            Localization.GetString("messageLoadFamily002", fileName), messageFormTitle);
                    }
                }
                else
                {
                    resultCode = LoadFamilyResult.FileNotFound;
                    // The extra flag lets callers report missing files without reporting the other
                    // outcomes.
                    if (showMessage || showFileNotFoundMessage)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            Localization.GetString("messageLoadFamily003", fileName), messageFormTitle);
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException invalidOp)
            {
                resultCode = LoadFamilyResult.ErrorInvalidOperationException;
            }
            catch (Exception ex)
            {
                resultCode = LoadFamilyResult.AlreadyExistsOrRevitFailed;
            }

            return null;
        }

        /// <summary>
        /// Accepts a local path or a URL. When the path is not an existing file but is a valid URL,
        /// the file is downloaded into the temp folder under the URL's last segment and loaded from
        /// there. Returns true only when a family came back; any exception leaves false and the
        /// family as set so far.
        /// </summary>
        public static bool LoadOverwriteCloudFamily(Document doc, string path, out Family loadedFamily)
        {
            var loaded = false;
            loadedFamily = null;
            var tmpPath = path;
            try
            {
                // A path that is neither an existing file nor a valid URL, or a failed download,
                // returns false without touching the document.
                if (!InputOutputUtilities.FileExists(path))
                {
                    if (URLUtils.IsValidURL(path))
                    {
                        var fileName = URLUtils.LastPart(path);
                        // GetTempPath's result is joined by plain concatenation, so it must end
                        // with a separator for the temp file to land inside that folder.
                        tmpPath = InputOutputUtilities.GetTempPath() + fileName;
                        if (!URLUtils.DownloadFile(path, tmpPath)) return loaded;
                    }
                    else
                        return loaded;
                }

                var result = LoadFamilyResult.Unknown;
                // Loaded silently with SBFamilyLoadOptionsOvewrite; the result code is not passed
                // back to the caller.
                loadedFamily = LoadFamilyOverwriteExisting(doc, tmpPath, false, ref result, "",
                    new SBFamilyLoadOptionsOvewrite());
                loaded = loadedFamily != null;

                // Only a downloaded copy is deleted; a local source file is left alone because
                // tmpPath still equals path.
                if (tmpPath != path && InputOutputUtilities.FileExists(tmpPath))
                    InputOutputUtilities.DeleteFile(tmpPath);
            }
            catch
            {
            }

            return loaded;
        }

        public static Family LoadFamilyOverwriteExisting(UIApplication application, string fileName,
            bool showMessage, ref LoadFamilyResult resultCode, string messageFormTitle)
            => LoadFamilyOverwriteExisting(application.ActiveUIDocument.Document, fileName,
                showMessage, ref resultCode, messageFormTitle);

        /// <summary>
        /// Same as LoadFamilyOverwriteExisting but with FamilyLoadOptionsDoNotOvewrite as the load
        /// options.
        /// </summary>
        public static Family LoadFamilyDoNotOverwriteParameters(Document doc, string fileName, bool showMessage,
            ref LoadFamilyResult resultCode, string messageFormTitle)
            => LoadFamilyOverwriteExisting(doc, fileName, showMessage, ref resultCode, messageFormTitle,
                new FamilyLoadOptionsDoNotOvewrite());

        /// <returns>Загруженное семейство</returns>
        public static Family LoadFamilyOverwriteExisting(Document doc, string fileName, bool showMessage,
            ref LoadFamilyResult resultCode, string messageFormTitle, IFamilyLoadOptions familyLoadOptions = null)
        {
            // Unlike LoadFamily, passes IFamilyLoadOptions to Revit, so an already loaded family
            // is handled by those options instead of being refused. Also unlike LoadFamily,
            // exceptions are reported in a message box when showMessage is set.
            try
            {
                Family loadedFamily = null;
                if (File.Exists(fileName))
                {
                    if (familyLoadOptions == null)
                    {
                        familyLoadOptions = new SampleFamilyLoadOptions();
                    }

                    if (doc.LoadFamily(fileName, familyLoadOptions, out loadedFamily))
                    {
                        resultCode = LoadFamilyResult.Loaded;
                        if (showMessage)
                        {
                            System.Windows.Forms.MessageBox.Show(Localization.GetString("messageLoadFamily001", fileName), messageFormTitle);
                        }

                        return loadedFamily;
                    }

                    resultCode = LoadFamilyResult.AlreadyExistsOrRevitFailed;
                    if (showMessage)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            Localization.GetString("messageLoadFamily002", fileName), messageFormTitle);
                    }
                }
                else
                {
                    resultCode = LoadFamilyResult.FileNotFound;
                    if (showMessage)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            Localization.GetString("messageLoadFamily003", fileName), messageFormTitle);
                    }
                }
            }
            catch (Exception ex)
            {
                // Sorts every exception into the same two codes as the separate catch blocks of
                // the other loaders.
                resultCode = ex is Autodesk.Revit.Exceptions.InvalidOperationException
                    ? LoadFamilyResult.ErrorInvalidOperationException
                    : LoadFamilyResult.AlreadyExistsOrRevitFailed;
                if (showMessage)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, messageFormTitle);
                }
            }

            return null;
        }

        /// <summary>
        /// Loads a single type with SampleFamilyLoadOptions; the result code stays local and is not
        /// returned.
        /// </summary>
        public static FamilySymbol LoadFamilySymbolOverwriteParameters(Document doc, string fullPathToRfaFile,
            string typeName)
        {
            var resultCode = LoadFamilyResult.Unknown;
            return LoadFamilySymbol(doc, fullPathToRfaFile, typeName, new SampleFamilyLoadOptions(), ref resultCode);
        }

        /// <summary>
        /// Loads a single type with FamilyLoadOptionsDoNotOvewrite; the result code is discarded.
        /// </summary>
        public static FamilySymbol LoadFamilySymbolDoNotOverwriteParameters(Document doc, string fullPathToRfaFile,
            string typeName)
        {
            var resultCode = LoadFamilyResult.Unknown;
            return LoadFamilySymbol(doc, fullPathToRfaFile, typeName, new FamilyLoadOptionsDoNotOvewrite(),
                ref resultCode);
        }

        /// <summary>
        /// Unlike the first LoadFamilySymbol, this overload does not look for an existing type
        /// first; it passes the load options to Revit. Any exception returns null and leaves
        /// resultCode as it was before the exception.
        /// </summary>
        public static FamilySymbol LoadFamilySymbol(Document doc, string fullPathToRfaFile, string typeName,
            IFamilyLoadOptions familyLoadOptions, ref LoadFamilyResult resultCode)
        {
            try
            {
                if (File.Exists(fullPathToRfaFile))
                {
                    if (familyLoadOptions == null)
                    {
                        familyLoadOptions = new SampleFamilyLoadOptions();
                    }

                    Autodesk.Revit.DB.FamilySymbol familySymbol;
                    if (doc.LoadFamilySymbol(fullPathToRfaFile, typeName, familyLoadOptions, out familySymbol))
                    {
                        resultCode = LoadFamilyResult.Loaded;
                        return familySymbol;
                    }
                    else
                        resultCode = LoadFamilyResult.AlreadyExistsOrRevitFailed;
                }
                else
                {
                    resultCode = LoadFamilyResult.FileNotFound;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Загружает все семейства из указанного каталога по 1 уровню вложенности каталога
        /// </summary>
        /// <param name="doc">Документ, в который будет происходить загрузка семейств</param>
        /// <param name="folderToLoadFrom">Папка, из которой будет происходить загрузка семейств</param>
        /// <param name="formLoadCommand">Происходит ли выполнение команды для загрузки семейств из диалогового
        /// окна или выполняется из кода</param>
        /// <param name="notFoundMessage">Сообщение, выводимое в случае, если ни одного семейства не найдено и
        /// если formLoadCommand = true.</param>
        public static void LoadAllRfaFromLibrary(Document doc, string folderToLoadFrom, bool formLoadCommand = false,
            string notFoundMessage = "", string messageFormTitle = "", bool showProgress = true,
            SearchOption searchOption = SearchOption.TopDirectoryOnly, bool overiteParameters = true,
            bool additionalCheckForRvtIfNonFound = false, bool loadingShedulesMsg = true)
        {
            // A null or empty file list in dialog mode shows notFoundMessage, if any, and returns.
            // In code mode, an empty list just loads nothing. The finally block closes the
            // progress window on every path, including the early return.
            try
            {
                // Always false, so the per-file loaders show no message boxes during a batch.
                var showLoadMessage = false;
                // Each file's outcome overwrites this shared value and none of them is reported.
                var familyLoadResult = LoadFamilyResult.Unknown;
                var fileListFamilies = new FileListProvider(folderToLoadFrom, searchOption);
                var foundFamilyPath = fileListFamilies.GetObjectsFromPath(true);

                if (formLoadCommand)
                {
                    // Treats a null list the same as an empty one.
                    if ((foundFamilyPath != null && foundFamilyPath.Count == 0) || foundFamilyPath == null)
                    {
                        if (!string.IsNullOrWhiteSpace(notFoundMessage))
                        {
                            bool showAlert = true;
                            // With the extra check, the warning appears only when the folder also
                            // has no *.rvt files.
                            if (additionalCheckForRvtIfNonFound)
                            {
                                showAlert = new FileListProvider(folderToLoadFrom, searchOption, "*.rvt")
                                    .GetObjectsFromPath(true).Count == 0;
                            }

                            if (showAlert)
                            {
                                // The progress window is hidden first so the warning box is not
                                // left behind it.
                                Progress.Hide();
                                System.Windows.Forms.MessageBox.Show(notFoundMessage, messageFormTitle,
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                        }

                        return;
                    }
                }


                // In code mode, a null list skips loading entirely; an empty one opens the
                // progress window with zero steps.
                if (foundFamilyPath != null)
                {
                    if (showProgress)
                    {
                        Progress.Show(
                            loadingShedulesMsg
                                ? Localization.GetString("messageLoadingFamiliesAndSchedules")
                                : Localization.GetString("messageLoadingFamilies"), true, false);
                        Progress.ProgressInit(foundFamilyPath.Count);
                    }

                    foreach (var item in foundFamilyPath)
                    {
                        if (showProgress)
                        {
                            Progress.SetStatus(string.Format(Localization.GetString("messageLoadingFamily"), item));
                        }

                        // Chooses the overwrite variant, which uses SampleFamilyLoadOptions, or
                        // the FamilyLoadOptionsDoNotOvewrite variant, once per file.
                        if (overiteParameters)
                        {
                            LoadFamilyOverwriteExisting(doc, item, showLoadMessage, ref familyLoadResult,
                                messageFormTitle);
                        }
                        else
                        {
                            LoadFamilyDoNotOverwriteParameters(doc, item, showLoadMessage, ref familyLoadResult,
                                messageFormTitle);
                        }

                        if (showProgress)
                        {
                            Progress.ProgressNext();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Hide(true) runs only when the window is still shown, for example not after the
                // early return that already hid it.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }
        }

        /// <summary>
        /// Copies a family into another document by opening it as a family document and loading
        /// that into loadToDocument. Returns null for a null family or target, when both are the
        /// same document, or on any exception.
        /// </summary>
        public static Family LoadFamilyToOtherDocument(Family family, Document loadToDocument)
        {
            try
            {
                if (family != null)
                {
                    if (loadToDocument != null)
                    {
                        // Loading a family back into its own document is skipped.
                        if (!family.Document.IsDocumentsEqual(loadToDocument))
                        {
                            var so = new SampleFamilyLoadOptions();
                            var famDoc = family.Document.EditFamily(family);
                            if (famDoc != null)
                            {
                                try
                                {
                                    // Adds a Yes/No parameter with a fresh GUID name, so it cannot
                                    // clash with an existing name, and removes it in a second
                                    // commit. This gives the family document two committed edits
                                    // before it is loaded, while its parameter list ends up as it
                                    // was.
                                    using (Transaction tr = new Transaction(famDoc, "Edit Family"))
                                    {
                                        tr.Start();
                                        var p = famDoc.FamilyManager.AddParameter(Guid.NewGuid().ToString(),
                                            GroupTypeId.AdskModelProperties, SpecTypeId.Boolean.YesNo, true);
                                        tr.Commit();
                                        tr.Start();
                                        famDoc.FamilyManager.RemoveParameter(p);
                                        tr.Commit();
                                    }

                                    // Loads with SampleFamilyLoadOptions so an already present
                                    // family in the target goes through those options.
                                    return famDoc.LoadFamily(loadToDocument, so);
                                }
                                finally
                                {
                                    // Runs even after the return above, so the opened family
                                    // document is always closed without saving.
                                    famDoc.Close(false);
                                }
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
    }
}
