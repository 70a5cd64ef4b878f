/*
 * The free detail views of smart assemblies (assemblies that are not framed hosts). The views are
 * linked to their assembly (MakeshiftAssemblyIdentity); UpdateSecondaryOnly dimensions again the
 * free views of the copies of the main assembly, each with its own members, through the
 * dimensioning callback the smart assemblies manager was given, as an update of free views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager : DetailViewMakeshiftAssemblyControllerBase
    {
        private readonly DefaultWorkShopmanager _conf;
        private readonly Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool> _createDimensions;

        /// <param name="createDimensions">Dimensions views: the configuration, the members, the main element,
        /// the views, the assembly, whether it is an update, whether the views are free views.</param>
        public SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(UIDocument uiDoc, AssemblyInstance mainAssembly,
            DefaultWorkShopmanager conf,
            Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool> createDimensions)
            : base(uiDoc)
        {
            _conf = conf;
            _createDimensions = createDimensions;
        }

        public void UpdateSecondaryOnly(List<AssemblyInstance> secondaryAssemblies)
        {
            if (_createDimensions == null || secondaryAssemblies == null)
                return;

            foreach (AssemblyInstance assembly in secondaryAssemblies)
            {
                try
                {
                    List<View> views = GetAllViewsOfHost(assembly, true);
                    if (views == null || views.Count == 0)
                        continue;
                    List<Element> members = assembly.GetMemberIds().Select(id => assembly.Document.GetElement(id))
                        .Where(e => e != null).ToList();
                    _createDimensions(_conf, members, assembly, views, assembly, true, true);
                }
                catch
                {
                }
            }
        }
    }
}
