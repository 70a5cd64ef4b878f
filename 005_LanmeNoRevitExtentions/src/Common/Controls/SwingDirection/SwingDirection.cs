/*
 * Turns a DataGridView selection of door and window rows into a category, a target text parameter
 * and a list of Revit elements, and then writes swing-direction or hand-flip marks into that
 * parameter. SwingDirectionGetDataFromDataGrid fills the ref arguments that the interactive Write
 * consumes. Write loads SDConfig for the category and parameter name, lets the user edit it in
 * FormSDConfig, saves it, and then marks each element with a value that SwingDirectionAnalizer
 * computes. SetSetSwingDirectionMenu is a separate check that a list of elements qualifies for
 * this command. The progress window is static state in FormProgressThread; it is stopped before
 * the modal dialog and restarted after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Microsoft.VisualBasic;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Geometry;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Controls.SwingDirection.Controllers;
using LanmeNo.Revit.Extentions.Common.Controls.SwingDirection.Config;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Controls.SwingDirection.Forms;
using LanmeNo.Revit.Extentions.Utilities;

namespace LanmeNo.Revit.Extentions.Common.Controls.SwingDirection
{
    /// <summary>
    /// Holds only static methods and no fields, so each call gets its document, elements and
    /// settings through its arguments.
    /// </summary>
    public class SwingDirection
    {
        /// <summary>
        /// Handles four shapes of selection in order: a single cell, a single row, cells in one
        /// column, and cells across several rows. Each branch maps a row to an element through the
        /// integer in its "Id" cell and rejects anything that is not a door or window. It returns
        /// true once a category is known. parameterName keeps the clicked column's name only when
        /// that parameter is an editable string; otherwise it becomes the text parameter that
        /// InstaceTextParametersGetter picks for the category with "BID".
        /// </summary>
        public static bool SwingDirectionGetDataFromDataGrid(ref Autodesk.Revit.DB.Category category, ref string parameterName, ref List<Element> elements, ref DataGridView dg, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                if (dg.SelectedCells.Count == 1) //Выбрана одна ячейка
                {
                    bool isHaveNotEditableParamenter = false;
                    //получем ячейку
                    Element selectedElement = null;
                    // Replaces the caller's list, so elements from an earlier call never leak into
                    // this result.
                    elements = new List<Element>();

                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;

                    // The cast unboxes the cell value, which must be a boxed int; any other type
                    // throws, and the catch below turns that into false.
                    selectedElement = LanmeNo.ElementUtils.CollectorUtils.GetElement(doc, (long)((int)dg.Rows[dg.SelectedCells[0].RowIndex].Cells["Id"].Value));

                    if (selectedElement.Category != null)
                    {
                        category = selectedElement.Category;
                    }


                    // Category is assigned just above, before this test, so the caller may receive
                    // a category even when the method returns false here.
                    if (selectedElement.Category.Id.IntOrLong() != Convert.ToInt32(BuiltInCategory.OST_Doors) && selectedElement.Category.Id.IntOrLong() != Convert.ToInt32(BuiltInCategory.OST_Windows))
                    {
                        return false;
                    }


                    StorageType storageType = StorageType.None;

                    if (selectedElement != null)
                    {
                        Parameter parameter = selectedElement.GetParameter(parameterName);

                        if (parameter != null)
                        {
                            // Write only sets string parameters, so a non-string column such as a
                            // number sets the flag that later switches parameterName to a text
                            // parameter.
                            if (parameter.StorageType != StorageType.String)
                            {
                                isHaveNotEditableParamenter = true;
                            }

                            if (storageType == StorageType.None)
                            {
                                storageType = parameter.StorageType;
                            }

                            if (parameter.StorageType != storageType)
                            {
                                isHaveNotEditableParamenter = true;
                            }


                            // The element is added whether or not the parameter is read-only;
                            // read-only only raises the flag. An element without the column's
                            // parameter is not added, and the flag stays false.
                            if (!parameter.IsReadOnly)
                            {
                                category = selectedElement.Category;
                                elements.Add(selectedElement);
                            }
                            else
                            {
                                elements.Add(selectedElement);
                                isHaveNotEditableParamenter = true;
                            }
                        }
                    }

                    if (category != null)
                    {
                        if (isHaveNotEditableParamenter)
                        {
                            // Example: clicking a read-only or numeric cell on a door row returns
                            // true, with parameterName swapped for the category's text parameter.
                            parameterName = InstaceTextParametersGetter.GetTextParameter(doc, category, "BID");

                            return true;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else if (dg.SelectedRows.Count == 1 || DgvUtils.IsSelectedCellsOnSameRow(dg.SelectedCells)) // выбрана одна строка
                {
                    Element selectedElement = null;
                    // This branch never adds to elements, and an empty list makes the interactive
                    // Write load every element of the category.
                    elements = new List<Element>();

                    selectedElement = LanmeNo.ElementUtils.CollectorUtils.GetElement(doc, (long)((int)dg.Rows[dg.SelectedCells[0].RowIndex].Cells["Id"].Value));

                    if (selectedElement.Category != null)
                    {
                        category = selectedElement.Category;
                    }


                    if (selectedElement.Category.Id.IntOrLong() != Convert.ToInt32(BuiltInCategory.OST_Doors) && selectedElement.Category.Id.IntOrLong() != Convert.ToInt32(BuiltInCategory.OST_Windows))
                    {
                        return false;
                    }

                    if (category != null)
                    {
                        // A row has no single column to take a name from, so the text parameter
                        // for the category is always used.
                        parameterName = InstaceTextParametersGetter.GetTextParameter(doc, category, "BID");

                        return true;
                    }
                    return false;

                }
                else if (DgvUtils.IsSelectedCellsOnSameColumn(dg.SelectedCells))
                {
                    Element selectedElement = null;

                    bool isHaveNotEditableParamenter = false;
                    elements = new List<Element>();

                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;

                    var selectedRows = DgvUtils.GetSelectedRows(dg);

                    foreach (DataGridViewRow item in selectedRows)
                    {
                        selectedElement = LanmeNo.ElementUtils.CollectorUtils.GetElement(doc, (long)((int)item.Cells["Id"].Value));

                        if (selectedElement.Category != null)
                        {
                            // The first categorized row fixes the category unless the caller
                            // passed one in. Any later row of another category returns false; for
                            // example, a door and a window selected together give false.
                            if (category == null)
                            {
                                category = selectedElement.Category;
                            }
                            else
                            {
                                if (category.Id != selectedElement.Category.Id)
                                {
                                    return false;
                                }
                            }
                        }


                        if (selectedElement.Category.Id.IntOrLong() != Convert.ToInt32(BuiltInCategory.OST_Doors) && selectedElement.Category.Id.IntOrLong() != Convert.ToInt32(BuiltInCategory.OST_Windows))
                        {
                            return false;
                        }

                        // Reset for each row, so the storage-type test compares only within the
                        // current element.
                        StorageType storageType = StorageType.None;

                        if (selectedElement != null)
                        {
                            Parameter parameter = selectedElement.GetParameter(parameterName);

                            if (parameter != null)
                            {
                                if (parameter.StorageType != StorageType.String)
                                {
                                    isHaveNotEditableParamenter = true;
                                }

                                if (storageType == StorageType.None)
                                {
                                    storageType = parameter.StorageType;
                                }

                                if (parameter.StorageType != storageType)
                                {
                                    isHaveNotEditableParamenter = true;
                                }


                                // As in the single-cell branch, read-only elements are still
                                // collected and only set the flag.
                                if (!parameter.IsReadOnly)
                                {

                                    category = selectedElement.Category;
                                    elements.Add(selectedElement);
                                }
                                else
                                {
                                    elements.Add(selectedElement);
                                    isHaveNotEditableParamenter = true;
                                }
                            }
                        }
                    }

                    if (category != null)
                    {
                        if (isHaveNotEditableParamenter)
                        {
                            parameterName = InstaceTextParametersGetter.GetTextParameter(doc, category, "BID");

                            return true;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else if (dg.SelectedRows.Count > 1 || !DgvUtils.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {

                    Element selectedElement = null;
                    elements = new List<Element>();

                    var selectedRows = DgvUtils.GetSelectedRows(dg);



                    foreach (DataGridViewRow item in selectedRows)
                    {
                        selectedElement = LanmeNo.ElementUtils.CollectorUtils.GetElement(doc, (long)((int)item.Cells["Id"].Value));

                        if (selectedElement.Category != null)
                        {
                            // Elements are collected without any parameter check; Write(Element,
                            // SDConfig) later skips elements whose parameter is not a writable
                            // string.
                            elements.Add(selectedElement);
                            if (category == null)
                            {
                                category = selectedElement.Category;
                            }
                            else
                            {
                                if (category.Id != selectedElement.Category.Id)
                                {
                                    return false;
                                }
                            }
                        }

                        if (selectedElement.Category.Id.IntOrLong() != Convert.ToInt32(BuiltInCategory.OST_Doors) && selectedElement.Category.Id.IntOrLong() != Convert.ToInt32(BuiltInCategory.OST_Windows))
                        {
                            return false;
                        }
                    }
                    if (category != null)
                    {
                        // Mixed columns give no usable name, so the category's text parameter is
                        // always chosen.
                        parameterName = InstaceTextParametersGetter.GetTextParameter(doc, category, "BID");

                        return true;
                    }
                    return false;
                }
            }
            catch { return false; }

            // Reached only when none of the four branch conditions holds.
            return false;
        }

        /// <summary>
        /// Returns true only for a non-empty list in which every element belongs to the active UI
        /// document, has a category, and is a door or window. The first two checks return false at
        /// once. Example: three doors and a wall give a count of 3 against 4, so the result is
        /// false.
        /// </summary>
        public static bool SetSetSwingDirectionMenu(List<Element> elements, Autodesk.Revit.UI.UIApplication uiApp)
        {
            int doorAndWinCounter = 0;

            foreach (Element element in elements)
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, element.Document))
                {
                    return false;
                }

                if (element.Category == null)
                {
                    return false;
                }

                // The non-short-circuit | evaluates both comparisons, but the result equals that
                // of ||.
                if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors | element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
                {
                    doorAndWinCounter++;
                }
            }
            
            if (doorAndWinCounter == elements.Count && doorAndWinCounter != 0)
            {
                       return true;
            }

            return false;
        }


        /// <summary>
        /// Runs the full interactive write. The caller's list is used if it has elements; otherwise
        /// the whole category is loaded. Only OK in the dialog leads to saving settings and writing
        /// marks. Returns false when nothing is found, the dialog is cancelled, or the write
        /// throws.
        /// </summary>
        public static bool Write(Document document, Category category, string parameterName, ref List<Element> elements,  string labelMarkLeft = null, string labelMarkRight = null, bool writeHandFlip = false, string formCaption = null, bool setFormLocationByMouse = false, bool openTransaction = false)
        {

            // Finish comes before Start, so any progress window still open from an earlier step is
            // closed first.
            FormProgressThread.Finish();
            FormProgressThread.Start(LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
            FormProgressThread.ProgressStatus(Localization.GetString("messageReadingProject"));

            bool isElementsComplit = false;

            // Because elements is passed by ref, the caller receives the loaded category list.
            // isElementsComplit tells the form that the whole category is being marked.
            if (elements == null || elements.Count == 0)
            {
                elements = SortMarkCommon.GetElementsByCategory(document, category);
                isElementsComplit = true;
            }

            if (elements.Count == 0)
            {
                FormProgressThread.Finish();
                Interaction.MsgBox("Elements not found.", MsgBoxStyle.ApplicationModal, null);
                return false;
            }

            // Settings are stored per category name and parameter name, so doors and windows keep
            // separate configurations.
            SDConfig settings = SDConfig.Load(category.Name, parameterName);

            bool isDoorMode = !(category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors);

            // The progress window is closed before the modal dialog is shown and is only restarted
            // once the user confirms.
            FormProgressThread.Finish();

            FormSDConfig formSDConfig = new FormSDConfig(ref settings, isElementsComplit, elements.Count, isDoorMode);


            if (!string.IsNullOrEmpty(labelMarkLeft))
            {
                formSDConfig.LabelMarkLeft.Text = labelMarkLeft;
            }

            if (!string.IsNullOrEmpty(labelMarkRight))
            {
                formSDConfig.LabelMarkRight.Text = labelMarkRight;
            }

            if (!string.IsNullOrEmpty(formCaption))
            {
                formSDConfig.Text = formCaption;
            }

            formSDConfig.SetFormLocationByMouse = setFormLocationByMouse;


            formSDConfig.ShowDialog();

            // Cancelling returns before settings.Save, so no edit made in the dialog is kept and
            // no element is changed.
            if (formSDConfig.DialogResult != DialogResult.OK)
            {
                return false;
            }

            formSDConfig.Close();

            FormProgressThread.Start(LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());

            // Settings are saved before the write starts, so they are kept even if writing later
            // fails and rolls back.
            settings.Save();

            Transaction tran = null;

            // A transaction is opened here only when the caller asks for one and supplies a
            // caption, which becomes its name. Otherwise tran stays null when it is passed to
            // Commit or RollBack.
            if (openTransaction && !string.IsNullOrEmpty(formCaption))
            {
                tran = TransactionUtilities.Start(document, formCaption);
            }

            try
            {


                FormProgressThread.ProgressStatus(Localization.GetString("messgeUpdatingProject"));

                // writeHandFlip decides whether each element gets the hand-flip value or the swing
                // mark.
                if (writeHandFlip)
                {
                    WriteFlip(elements, settings);
                }
                else
                {
                    Write(elements, settings);
                }

                TransactionUtilities.Commit(tran);
            }
            catch
            {
                TransactionUtilities.RollBack(tran);
                FormProgressThread.Finish();
                return false;
            }

            FormProgressThread.Finish();

            return true;
        }



        /// <summary>
        /// ProgressInit sets the total to the element count, and each element advances the bar once
        /// before it is written.
        /// </summary>
        public static void Write(List<Element> elements, SDConfig config)
        {
            FormProgressThread.ProgressInit(elements.Count);

            foreach (Element element in elements)
            {
                FormProgressThread.ProgressNext();

                Write(element, config);
            }
        }

        /// <summary>
        /// Same progress pattern as Write, but each element goes through WriteFlip.
        /// </summary>
        public static void WriteFlip(List<Element> elements, SDConfig config)
        {
            FormProgressThread.ProgressInit(elements.Count);

            foreach (Element element in elements)
            {
                FormProgressThread.ProgressNext();

                WriteFlip(element, config);
            }
        }

        /// <summary>
        /// Writes to the parameter named in config, not to the name given to the interactive Write.
        /// Elements without that parameter, or where it is read-only or not a string, are skipped
        /// without error. The as cast passes null for elements that are not a FamilyInstance.
        /// </summary>
        public static void Write(Element element, SDConfig config)
        {
            Parameter parameter = element.GetParameter(config.ParameterName);

            if (parameter != null && !parameter.IsReadOnly && parameter.StorageType == StorageType.String)
            {
                string mark = SwingDirectionAnalizer.GetMark(element as FamilyInstance, config);

                parameter.Set(mark);
            }
        }


        /// <summary>
        /// Applies the same parameter filter as Write(Element, SDConfig), but the value comes from
        /// SwingDirectionAnalizer.GetFlip.
        /// </summary>
        public static void WriteFlip(Element element, SDConfig config)
        {
            Parameter parameter = element.GetParameter(config.ParameterName);

            if (parameter != null && !parameter.IsReadOnly && parameter.StorageType == StorageType.String)
            {
                string mark = SwingDirectionAnalizer.GetFlip(element as FamilyInstance, config);

                parameter.Set(mark);
            }
        }

    }
}
