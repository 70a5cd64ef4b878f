using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;


namespace LanmeNo.Geometry
{
    /// <summary>
    /// Класс для описания элемента данных с кривыми, начальными или конечными точками для сравнения принадлежности 
    /// одной кривой к набору других кривых
    /// </summary>
    public class CurveData
    {
        /// <summary>
        /// Порядковый номер элемента в массиве данных
        /// </summary>
        public int Index;
        /// <summary>
        /// Начальная или конечная точка кривой
        /// </summary>
        public XYZ Point;
        /// <summary>
        /// Сама кривая
        /// </summary>
        public Curve Curve;

        #region Constructors
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public CurveData()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="Index">Порядковый номер элемента в массиве данных</param>
        /// <param name="Point">Начальная или конечная точка кривой</param>
        /// <param name="Curve">Кривая</param>
        public CurveData(int Index, XYZ Point, Curve Curve)
        {
            this.Index = Index;
            this.Point = Point;
            this.Curve = Curve;
        }
        #endregion
    }

    /// <summary>
    /// Служебный класс для сравнения коллекций экземпляров CurveData по свойствам, 
    /// отличным от сравнения по ссылкам
    /// </summary>
    public class CurveDataIndexComparer : IEqualityComparer<CurveData>
    {
        public bool Equals(CurveData x, CurveData y)
        {
            return x.Index.Equals(y.Index);
        }

        public int GetHashCode(CurveData obj)
        {
            return obj.Index.GetHashCode();
        }
    }
}
