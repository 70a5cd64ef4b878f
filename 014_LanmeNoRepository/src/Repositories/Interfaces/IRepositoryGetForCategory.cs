/*
 * Declares listing T by one numeric category id or by several Revit BuiltInCategory values.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Repository.Repositories.Interfaces;

public interface IRepositoryGetForCategory<T>
{
    List<T> GetForCatagory(long categoryId);
    List<T> GetForCategories(IEnumerable<BuiltInCategory> categories);
}
