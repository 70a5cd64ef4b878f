/*
 * Builds per-view repositories that store dimension-group data in Revit extensible storage. Three
 * repository types each pass their view provider, schema provider and ID selector to the shared
 * view-dependent base without adding any behaviour. The provider class fixes the view source when
 * it is constructed, either the active UI document's view or one given view. After that, each
 * Provide call builds a new repository from that view source, a schema named
 * "DimensionRepository", and the group's ID as its key.
 */
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Service;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using System;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    /// <summary>
    /// Adds nothing to the base; this type exists so that dimension-group storage has its own
    /// repository type.
    /// </summary>
    public class DimensionGroupEntityRepository : ViewDependantElementRepository
    {
        public DimensionGroupEntityRepository(
            IProvider<Element> viewProvider,
            IProvider<Schema> schemaProvider,
            Func<DimensionGroup, Guid> idProvider)
            : base(viewProvider, schemaProvider, idProvider)
        { }
    }

    public class DimensionGroupEntityRepositoryProvider
        : IProvider<DimensionGroupEntityRepository>
    {
        private readonly UIApplication _uiApp;
        private readonly IProvider<Element> _activeViewProvider;

        /// <summary>
        /// Resolves the view through the active UI document each time the repository asks for it,
        /// so the view can change between calls.
        /// </summary>
        public DimensionGroupEntityRepositoryProvider(UIApplication uiApp)
        {
            _uiApp = uiApp;
            _activeViewProvider = new ActiveViewProvider(_uiApp.ActiveUIDocument);
        }

        /// <summary>
        /// Fixes the repository to the given view, whatever view is active later.
        /// </summary>
        public DimensionGroupEntityRepositoryProvider(UIApplication uiApp, View view)
        {
            _uiApp = uiApp;
            _activeViewProvider = new QuickProvider<Element>(view);
        }
        
        /// <summary>
        /// Builds a new repository and a new schema provider and factory on every call; nothing is
        /// cached here. Each stored DimensionGroup is keyed by its ID Guid.
        /// </summary>
        public DimensionGroupEntityRepository Provide()
        {
            return new DimensionGroupEntityRepository(
                _activeViewProvider,
                new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")),
                dg => dg.ID);
        }
    }

    /// <summary>
    /// Same constructor shape as the dimension-group repository, and it is also keyed by
    /// DimensionGroup IDs.
    /// </summary>
    public class TagEntityRepository : ViewDependantElementRepository
    {
        public TagEntityRepository(
            IProvider<Element> viewProvider,
            IProvider<Schema> schemaProvider,
            Func<DimensionGroup, Guid> idProvider)
            : base(viewProvider, schemaProvider, idProvider)
        { }
    }

    public class TextNotesGroupEntityRepository : ViewDependantElementRepository
    {
        public TextNotesGroupEntityRepository(
            IProvider<Element> viewProvider,
            IProvider<Schema> schemaProvider,
            Func<DimensionGroup, Guid> idProvider)
            : base(viewProvider, schemaProvider, idProvider)
        { }
    }
}
