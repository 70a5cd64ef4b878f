/*
 * Totals, for each given element, the areas of the energy-analysis openings that originate from
 * that element. It either writes the total into a named parameter or returns element/total pairs.
 * Both Calculate overloads build one EnergyAnalysisDetailModel from the stored document, read its
 * analytical openings once, and match them to elements by UniqueId. The model is disposed in
 * finally. The parameterless constructor leaves the document unset, so only the UIApplication
 * constructor gives Calculate a document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using Ac.Mui;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.BimCore;
using LanmeNo.ProgressBar;

namespace LanmeNo.Revit.Extentions.BID.ModifyElementsMenuItems
{
    public class CalculateAreas
    {
        #region Fields

        private UIApplication _uiApp;
        private Document _document;

        #endregion

        #region Constructors
        public CalculateAreas()
        {
        }

        public CalculateAreas(UIApplication uiApp)
        {
            _uiApp = uiApp;
            _document = uiApp.ActiveUIDocument.Document;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Writes each element's opening-area total into parameterName, then regenerates the
        /// document once after all values are set. An element with no matching opening receives 0.
        /// </summary>
        public void Calculate(List<Element> elements, string parameterName)
        {
            EnergyAnalysisDetailModel eadmodel = null;

            try
            {
                // Curtain systems are simplified and shading surfaces are left out of the analysis
                // model, which shapes which openings exist to be matched.
                var options = new EnergyAnalysisDetailModelOptions();
                options.SimplifyCurtainSystems = true;
                options.IncludeShadingSurfaces = false;

                eadmodel = EnergyAnalysisDetailModel.Create(_document, options);
                var analyticalOpenings = eadmodel.GetAnalyticalOpenings().ToList();

                foreach (var element in elements)
                {
                    // The query is lazy and is evaluated by the foreach below. For every element
                    // it walks all openings again, resolving each opening's originating element
                    // and computing its area before filtering.
                    var openings = analyticalOpenings
                        .Select(item => new
                        {
                            item,
                            elem = CollectorUtils.GetOriginatingElement(_document, item)
                        })
                        .Select(a =>
                        {
                            var firstPolylolop = a.item.GetPolyloops().FirstOrDefault();
                            // Only the first polyloop of an opening counts toward its area, and an
                            // opening without polyloops adds 0. Example: openings of 1.5 and 2.0
                            // from one element give a total of 3.5.
                            double area = (firstPolylolop != null) ? firstPolylolop.ComputeArea() : 0;
                            return new { a, area };
                        })
                        .Where(a => a.a.elem != null && element.UniqueId == a.a.elem.UniqueId)
                        .Select(a => new { item = a.a.item, area = a.area });

                    double doubleValue = 0;
                    foreach (var opening in openings)
                    {
                        doubleValue += opening.area;
                    }
                    ParameterUtilsAc.SetParameterValue(element, parameterName, doubleValue);
                }
                DocumentRefreshUtils.RegenerateDocument(_document);
            }
            catch (Exception e)
            {
                throw;
            }
            finally
            {
                // Failures while disposing or collecting are swallowed here, so they cannot
                // replace an exception rethrown from the try block.
                try
                {
                    // eadmodel stays null when Create itself throws.
                    if (eadmodel != null)
                        eadmodel.Dispose();
                    GC.Collect();
                }
                catch { }
            }
        }


        /// <summary>
        /// Calculate the area for all elements and save the values in the memory.
        /// </summary>
        public List<ElementAndObject> Calculate(List<Element> elements)
        {
            // Entries follow the input order, with one per element, including elements whose total
            // is 0 and repeated elements.
            List<ElementAndObject> elemAndDatas = new List<ElementAndObject>() { };
            EnergyAnalysisDetailModel eadmodel = null;

            try
            {
                var options = new EnergyAnalysisDetailModelOptions();
                options.SimplifyCurtainSystems = true;
                options.IncludeShadingSurfaces = false;

                eadmodel = EnergyAnalysisDetailModel.Create(_document, options);
                var analyticalOpenings = eadmodel.GetAnalyticalOpenings().ToList();

                foreach (var element in elements)
                {
                    var openings = analyticalOpenings
                        .Select(item => new
                        {
                            item,
                            elem = CollectorUtils.GetOriginatingElement(_document, item)
                        })
                        .Select(a =>
                        {
                            var firstPolylolop = a.item.GetPolyloops().FirstOrDefault();
                            double area = (firstPolylolop != null) ? firstPolylolop.ComputeArea() : 0;
                            return new { a, area };
                        })
                        .Where(a => a.a.elem != null && element.UniqueId == a.a.elem.UniqueId)
                        .Select(a => new { item = a.a.item, area = a.area });

                    double doubleValue = 0;
                    foreach (var opening in openings)
                    {
                        doubleValue += opening.area;
                    }
                    elemAndDatas.Add(new ElementAndObject(element, doubleValue));
                }

            }
            catch (Exception e)
            {
                throw;
            }
            finally
            {
                try
                {
                    if (eadmodel != null)
                        eadmodel.Dispose();
                    GC.Collect();
                }
                catch { }
            }
            // Unlike the other overload, this writes nothing to the model and does not regenerate.
            return elemAndDatas;
        }

        #endregion
    }
}
