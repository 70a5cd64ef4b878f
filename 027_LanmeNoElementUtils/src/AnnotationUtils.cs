using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CreateElementUtils;
using System;
using LanmeNo.ElementUtils.StorageClasses;

namespace LanmeNo.ElementUtils
{
    public class AnnotationUtils
    {
        #region Annotations

        public static AnnotationSymbol NewAnnotationSymbol(Document document, XYZ xyz, AnnotationSymbolType annotationSymbolType,View view)
        {
            AnnotationSymbol newAnnotationSymbol = null;

            try
            {
                newAnnotationSymbol = CreateFamilyInstanceUtils.NewFamilyInstance(document,xyz,
                   (FamilySymbol)annotationSymbolType,view)
                    as AnnotationSymbol;
            }
            catch (Exception)
            {

            }
            return newAnnotationSymbol;
        }
        public static void FixWidthToFit(TextNote tn)
        {
            try
            {
                int maxNumberOfIterations = 20;

                // get the original width and height
                double origWidth = tn.Width;
                double currentHeight = tn.Height;

                double largeWidth = (double)origWidth * 3.8;
                tn.Width = largeWidth;

                // if they are equal then text didn't fit once
                double heightWhenThisWidthFits = tn.Height;
                 if ( DoubleUtilities.IsDoublesEqual(heightWhenThisWidthFits , currentHeight))
                {
                    
                    // set back the width to the original value
                    tn.Width = origWidth;
                    return;
                }

                bool wasNewTextOfTheSameSize = true;
                double heightTreshold = largeWidth / 2;
                double div = largeWidth / 4;
                for (int i = 0; i < maxNumberOfIterations; i++)
                {
                    double precisedHeightTreshold = heightTreshold;
                    tn.Width = (double)precisedHeightTreshold;
                    if (tn.Height > (double)heightWhenThisWidthFits)
                    {
                        //if height is bigger that means that previous treshold was oversized
                        wasNewTextOfTheSameSize = true;
                    }
                    else
                    {
                        //if height stayed the same that means that the previous treshold was lower
                        wasNewTextOfTheSameSize = false;
                    }

                    if (wasNewTextOfTheSameSize)
                    {
                        //if the text didn't gets smaller we'll have to RISE the treshold
                        heightTreshold += div;
                        div /= 2d;
                    }
                    else
                    {
                        //if the text was smaller we'll have to LOWER the treshold
                        heightTreshold -= div;
                        div /= 2d;
                    }
                }
                
                if (tn.Height > (double)heightWhenThisWidthFits)
                {
                    int counter = 0;
                    while (tn.Height > (double)heightWhenThisWidthFits&&counter <= 30)
                    {
                        counter++;
                        tn.Width = tn.Width * 1.01d;
                    }
                }
            }
            catch { }
        }

        #endregion


    }
}
