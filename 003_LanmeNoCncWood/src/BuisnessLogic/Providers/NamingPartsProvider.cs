/*
 * Turns a document's text parameters into ordering strategies for exported elements. Frame text
 * parameters come from the shared file-naming collector. The ordering provider picks frame or
 * material parameters by its marking category and wraps each one as a parameter-based ordering.
 * When nothing is collected, it falls back to ordering by element id and then by mark.
 */
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.Ordering;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.CncWood.BuisnessLogic.Providers;
public static class NamingPartsProvider
{
    /// <summary>
    /// Passes true and false to the shared collector, while the ordering provider below passes
    /// false and false for the frame category, so the two lists can differ.
    /// </summary>
    public static List<IParamInfo> CollectFramesTextParameters(DocumentContainer docH)
    {
        var textParamInfos = LanmeNo.CncUtils
               .BuisnessLogic.Providers
               .FileNamingPartsProvider
               .CollectFileNamingTextParameters(docH, true, false);

        return textParamInfos;
    }
}

public class OrderByParameterInfosProvider : IProvider<List<IOrderBy<List<Element>>>>
{
    private DocumentContainer _docH;
    private MarkingUiCategory _orderItemsForCat;

    public OrderByParameterInfosProvider(DocumentContainer docH, MarkingUiCategory orderItemsForCat)
    {
        _docH = docH;
        _orderItemsForCat = orderItemsForCat;
    }

    public List<IOrderBy<List<Element>>> Provide()
    {
        var orderBySharedParameterInfosProvider = new List<IOrderBy<List<Element>>>();
        try
        {
            List<IParamInfo> parameterInfos = null;

            // Any category other than frames and materials leaves the list null, and the check
            // below skips it.
            if (_orderItemsForCat == MarkingUiCategory.FramesInfo)
                parameterInfos = LanmeNo.CncUtils
                .BuisnessLogic.Providers
                .FileNamingPartsProvider
                .CollectFileNamingTextParameters(_docH, false, false);
            else if (_orderItemsForCat == MarkingUiCategory.MaterialsInfo)
                parameterInfos = MaterialsProvider.CollectStructuralFramingTextAndMaterialParameters(_docH);

            if (!CollectionUtils.IsNullOrEmptyIList(parameterInfos))
            {
                foreach (var paramInfo in parameterInfos)
                {
                    orderBySharedParameterInfosProvider
                        .Add(new LanmeNo.BimCore.Ordering.OrderByParamInfoProvider(paramInfo));
                }
            }
        }
        catch (Exception)
        {
        }

        // A failure during collection is swallowed above, so an exception and an empty collection
        // both end in the two default orderings, and the returned list is never empty.
        if (CollectionUtils.IsNullOrEmptyIList(orderBySharedParameterInfosProvider))
        {
            orderBySharedParameterInfosProvider.Add(new LanmeNo.BimCore.Ordering.OrderByElementsId());
            orderBySharedParameterInfosProvider.Add(new LanmeNo.BimCore.Ordering.OrderByElementMark());
        }

        return orderBySharedParameterInfosProvider;
    }
}
