/*
 * Supplies extra cut faces based on the cutting element's detail command. A "shoulder mortise"
 * name is recognised but adds nothing, so Provide always returns an empty list.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CutByDetailAdditionalFacesParsers
{
    public class CutByDetailAdditionalFacesParser : ICutByDetailAdditionalFacesParser
    {
        private LanmeNo.ElementExtentions.DocumentContainer _docH;

        public CutByDetailAdditionalFacesParser(LanmeNo.ElementExtentions.DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <returns>list of faces</returns>
        public List<FaceInfo> Provide(CutByDetailAdditionalFacesParserArgs item)
        {
            try
            {
                // The name is compared in lower case, and a null name falls through to the empty
                // result without throwing.
                if (item.Cut.CuttingElement.GetDetailCommandName(false, "bvx")?.ToLower() == "shoulder mortise")
                {
                    //shoulder
                }
            }
            catch { }
            //cuts
            return new List<FaceInfo>();
        }


    }
}
