using Autodesk.Revit.DB;
using System.Linq;

namespace LanmeNo.ElementUtils
{
    public static class ProjectBasePointUtils
    {
        public static XYZ GetProjectBaseCoordinate(this Document document)
        {
            // Project Base Point Coordinates
            XYZ pt = new XYZ(0, 0, 0);
            XYZ trf = document.ActiveProjectLocation.GetTotalTransform().OfPoint(pt);

            var BasePoint = CollectorUtils.GetElementsOfCategory(document, BuiltInCategory.OST_ProjectBasePoint).Cast<BasePoint>().FirstOrDefault(x => !x.IsShared);
            if (BasePoint != null)
            {
                double bpEW = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(BasePoint, BuiltInParameter.BASEPOINT_EASTWEST_PARAM);
                double bpNS = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(BasePoint, BuiltInParameter.BASEPOINT_NORTHSOUTH_PARAM);
                double bpZ = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(BasePoint, BuiltInParameter.BASEPOINT_ELEVATION_PARAM);
                trf = new XYZ(trf.X + bpEW, trf.Y + bpNS, trf.Z + bpZ);

            }
            return trf;
        }

        /// <summary>
        /// 回傳專案的 Survey Point 相對於主模型(Document) 起始座標的位移座標。
        /// </summary>
        /// <param name="document">
        /// 要檢索的 <see cref="Autodesk.Revit.DB.Document"/> 實例，不得為 <c>null</c>。
        /// </param>
        /// <returns>
        /// 表示目前(<see cref="Document"/>) 中的 Survey Point 座標位置的 <see cref="XYZ"/>。<br/>
        /// 注意：此方法不會生成、放置或移動實際的 Survey Point。
        /// </returns>
        public static XYZ GetProjectSurveyPoint(Document document)
        {
            // Survey Point Coordinates
            return document.ActiveProjectLocation.GetTotalTransform().OfPoint(XYZ.Zero);
        }

        /// <summary>
        /// 取得專案中非共享的 Base Point (<see cref="BasePoint"/>) 的座標
        /// </summary>
        /// <param name="document">
        /// 要檢索的 <see cref="Autodesk.Revit.DB.Document"/> 實例。
        /// </param>
        /// <returns>
        /// 表示目前(<see cref="Document"/>) 中的 Base Point 座標位置的 <see cref="XYZ"/>。
        /// 若未找到專案中的 Base Point，則回傳 <see cref="XYZ.Zero"/>。
        /// </returns>
        public static XYZ GetProjectBasePoint(Document document)
        {
            try
            {
                BasePoint BasePoint = CollectorUtils.GetElementsOfCategory(document, BuiltInCategory.OST_ProjectBasePoint).Cast<BasePoint>().FirstOrDefault(x => !x.IsShared);
                if (BasePoint != null)
                {
                    double bpEW = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(BasePoint, BuiltInParameter.BASEPOINT_EASTWEST_PARAM);
                    double bpNS = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(BasePoint, BuiltInParameter.BASEPOINT_NORTHSOUTH_PARAM);
                    double bpZ = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(BasePoint, BuiltInParameter.BASEPOINT_ELEVATION_PARAM);
                    return new XYZ(bpEW, bpNS, bpZ);
                }
            }
            catch
            {
            }
            return XYZ.Zero;
        }

        /// <summary>
        /// 將給定的座標以專案中的 Survey Point 位置轉換
        /// </summary>
        /// <param name="document">
        /// 要檢索的 <see cref="Autodesk.Revit.DB.Document"/> 實例，不得為 <c>null</c>。
        /// </param>
        /// <param name="point">要轉換的座標</param>
        /// <returns>
        /// 經目前(<see cref="Document"/>) 專案位置轉換後的 <see cref="XYZ"/>。
        /// </returns>
        public static XYZ GetTransformedByProjectSurveyPoint(Document document, XYZ point)
        {
            return document.ActiveProjectLocation.GetTotalTransform().OfPoint(point);
        }

        /// <summary>
        /// 將給定的標高數字以專案中的 Survey Point 位置轉換
        /// </summary>
        /// <param name="doc">
        /// 要檢索的 <see cref="Autodesk.Revit.DB.Document"/> 實例，不得為 <c>null</c>。
        /// </param>
        /// <param name="elevation">要轉換的標高</param>
        /// <returns>
        /// <see cref="GetTransformedByProjectSurveyPoint"/> 輸出的 Z 軸數字(<see cref="double"/>)。
        /// </returns>
        public static double GetElevationByProjectSurveyPoint(this Document doc, double elevation)
        {
            return GetTransformedByProjectSurveyPoint(doc, new XYZ(0, 0, elevation)).Z;
        }
    }
}
