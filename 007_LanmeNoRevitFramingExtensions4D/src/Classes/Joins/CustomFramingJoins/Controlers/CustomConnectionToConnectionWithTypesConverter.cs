/*
 * Converts custom framing join definitions between the editable view-model form (CustomJoinVm with
 * ItemInJoinVm items) and CustomConnectionBaseBase, where each item is paired with a
 * SerializedTypeByDepth type. Both ConvertToWithTypes paths copy the name, GUID, identity and
 * items, and note which items lack a type. When a lookup connection is given, they fill those gaps
 * from the lookup's first typed standard item and first typed rotated item, falling back from one
 * orientation to the other. The third overload also binds each item to a ComboBoxRevitVM over a
 * shared list of Revit types. ConvertToTypeConfiguration goes back to the view-model form and
 * writes each pair's type into its item definition.
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers
{
    public static class CustomConnectionToConnectionWithTypesConverter
    {
        /// <summary>
        /// Вычисляет типоразмеры элементов пересечения
        /// </summary>
        /// <param name="from"></param>
        /// <returns></returns>
        public static CustomConnectionBaseBase ConvertToWithTypes(CustomJoinVm from, CustomConnectionBaseBase lookupTypesFrom)
        {
            // The target is created here, so this overload never returns null, unlike the
            // three-argument overload.
            CustomConnectionBaseBase to = new CustomConnectionBaseBase();
            return ConvertToWithTypes(from, to, lookupTypesFrom);
        }
        /// <summary>
        /// Вычисляет типоразмеры элементов пересечения
        /// </summary>
        /// <param name="from"></param>
        /// <returns></returns>
        public static CustomConnectionBaseBase ConvertToWithTypes(CustomJoinVm from, CustomConnectionBaseBase to, CustomConnectionBaseBase lookupTypesFrom)
        {
            // Both operands are evaluated by the non-short-circuit &; if either is null nothing is
            // copied and `to` is returned as given, possibly null.
            if ((from != null) & (to != null))
            {
                to.ConfigurationName = from.ConfigurationName;
                to.GUID = from.GUID;
                // Identity is passed through the CustomJoinTypeIdentity constructor instead of
                // being assigned by reference.
                to.Identity = new CustomJoinTypeIdentity(from.Identity);
                if (lookupTypesFrom != null)
                {
                    // LinkWithConfiguration comes from the lookup, not from `from`; without a
                    // lookup, `to` keeps whatever value it already holds.
                    to.LinkWithConfiguration = lookupTypesFrom.LinkWithConfiguration;
                }

                // Items are collected in a new list and attached to `to` only at the end, after
                // the gap filling below.
                var newItems = new Wpf.Extensions.ObservableCollections.ObservableCollectionEx<CustomJoinItemWithType>();

                bool notSimpleTypeFinded = false;
                foreach (var item in from.Items)
                {
                    // Each item goes through ObjectCopier.CloneXML, and only the result is edited
                    // below, not the item held by `from`.
                    var cloneItem = ObjectCopier.CloneXML(item);

                    if (cloneItem.TypeDefinition!=null)
                    {
                        // IsDepthDefinedByExternalSources mirrors the item's DepthByLayer; the
                        // pair holds this same type object in both of its slots.
                        cloneItem.TypeDefinition.IsDepthDefinedByExternalSources = cloneItem.DepthByLayer;
                        newItems.Add(new CustomJoinItemWithType()
                        {
                            JoinItemDefinition = cloneItem,
                            TypeDefinition = cloneItem.TypeDefinition,
                        });
                    }
                    else
                    {
                        // An untyped item gets an empty placeholder type while its
                        // JoinItemDefinition.TypeDefinition stays null, which the fill loop tests
                        // for; with no lookup, the placeholder is kept.
                        newItems.Add(new CustomJoinItemWithType()
                        {
                            JoinItemDefinition = cloneItem,
                            TypeDefinition = new SerializedTypeByDepth(),
                        });
                        notSimpleTypeFinded = true;
                    }
                }

                // необходимо пронаследовать типоразмер
                if ((lookupTypesFrom != null) & notSimpleTypeFinded)
                {
                    // First typed item of the lookup with Rotate90 false, or null when there is
                    // none.
                    SerializedTypeByDepth defTypeByDepthForStandartDimention /*(стандартные размеры)*/ = lookupTypesFrom
                        .Items
                        .Where(x => x.JoinItemDefinition.Rotate90 == false && x.TypeDefinition != null)
                        .Select(x => x.TypeDefinition)
                        .FirstOrDefault();
                    SerializedTypeByDepth defTypeByDepthForRotatedDimention /*(разменры под поворотом)*/ = lookupTypesFrom
                        .Items
                        .Where(x => x.JoinItemDefinition.Rotate90 == true && x.TypeDefinition != null)
                        .Select(x => x.TypeDefinition)
                        .FirstOrDefault();

                    // если у соответсвующей ориентации не заполнен тип, то берем соседний тип, либо ноль.
                    // (Если ноль будет передан в метод заполнения конечных присоединений, будет взят из конфигурации по умолчанию)
                    if (defTypeByDepthForRotatedDimention==null)
                    {
                        if (defTypeByDepthForStandartDimention!=null)
                        {
                            // Example: the lookup has a standard item of type A and no typed
                            // rotated item, so rotated items also get a copy of A.
                            defTypeByDepthForRotatedDimention = new SerializedTypeByDepth(defTypeByDepthForStandartDimention);
                        }
                        else
                        {
                            // Neither orientation is typed in the lookup, so an empty type is
                            // used, as the comment above describes.
                            defTypeByDepthForRotatedDimention = new SerializedTypeByDepth();
                        }
                    }
                    if (defTypeByDepthForStandartDimention == null)
                    {
                        // The rotated type can no longer be null here; a lookup with only rotated
                        // type B gives standard items a copy of B.
                        defTypeByDepthForStandartDimention = new SerializedTypeByDepth(defTypeByDepthForRotatedDimention);
                    }
                    
                    // в тех объектах, которые небыли обновлены типами, присоваиваем найденные соседние
                    foreach (var item in newItems)
                    {
                        // Items that came with their own type are skipped; only placeholders from
                        // the first loop are replaced.
                        if (item.JoinItemDefinition.TypeDefinition != null)
                        {
                            continue;
                        }
                        if (item.JoinItemDefinition.Rotate90)
                        {
                            // Each slot gets its own newly constructed SerializedTypeByDepth, so
                            // the pair, the item definition and the lookup's type are distinct
                            // objects.
                            item.TypeDefinition = new SerializedTypeByDepth(defTypeByDepthForRotatedDimention);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(defTypeByDepthForRotatedDimention);
                        }
                        else
                        {
                            item.TypeDefinition = new SerializedTypeByDepth(defTypeByDepthForStandartDimention);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(defTypeByDepthForStandartDimention);
                        }
                    }
                }

                to.Items = newItems;
            }
            return to;
        }

        /// <summary>
        /// Unlike the view-model overload, items are not cloned, so typed items reuse the source's
        /// JoinItemDefinition objects. customConnectionBase is dereferenced for every item and in
        /// the fallback, so it must be non-null whenever `from` has items.
        /// </summary>
        public static CustomConnectionBaseBase ConvertToWithTypes(CustomConnectionBaseBase from, CustomConnectionBaseBase lookupTypesFrom, CustomConnectionBase customConnectionBase)
        {
            // Always a new connection; when `from` is null, an empty one is returned.
            var to = new CustomConnectionBaseBase();
            if (from != null)
            {
                to.ConfigurationName = from.ConfigurationName;
                to.GUID = from.GUID;
                if (lookupTypesFrom != null)
                {
                    to.LinkWithConfiguration = lookupTypesFrom.LinkWithConfiguration;
                }
                to.Items = new Wpf.Extensions.ObservableCollections.ObservableCollectionEx<CustomJoinItemWithType>();
                to.Identity = new CustomJoinTypeIdentity(from.Identity);
                bool notSimpleTypeFinded = false;
                foreach (var item in from.Items)
                {
                    if (item.JoinItemDefinition.TypeDefinition != null)
                    {
                        // This flag is written on the source item's own type definition, because
                        // JoinItemDefinition is shared with `from`.
                        item.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources = item.JoinItemDefinition.DepthByLayer;
                        to.Items.Add(new CustomJoinItemWithType()
                        {
                            JoinItemDefinition = item.JoinItemDefinition,
                            TypeDefinition = item.JoinItemDefinition.TypeDefinition,
                        });
                    }
                    else
                    {
                        // Untyped items go through the CustomJoinItemWithType copy constructor
                        // instead of being built from their definition.
                        to.Items.Add(new CustomJoinItemWithType(item));
                        notSimpleTypeFinded = true;
                    }
                }

                // необходимо пронаследовать типоразмер
                if ((lookupTypesFrom != null) & notSimpleTypeFinded)
                {
                    SerializedTypeByDepth defTypeByDepthForStandartDimention /*(стандартные размеры)*/ = lookupTypesFrom
                        .Items
                        .Where(x => x.JoinItemDefinition.Rotate90 == false && x.TypeDefinition != null)
                        .Select(x => x.TypeDefinition)
                        .FirstOrDefault();
                    SerializedTypeByDepth defTypeByDepthForRotatedDimention /*(разменры под поворотом)*/ = lookupTypesFrom
                        .Items
                        .Where(x => x.JoinItemDefinition.Rotate90 == true && x.TypeDefinition != null)
                        .Select(x => x.TypeDefinition)
                        .FirstOrDefault();

                    // если у соответсвующей ориентации не заполнен тип, то берем соседний тип, либо ноль.
                    // (Если ноль будет передан в метод заполнения конечных присоединений, будет взят из конфигурации по умолчанию)
                    if (defTypeByDepthForRotatedDimention == null)
                    {
                        if (defTypeByDepthForStandartDimention != null)
                        {
                            defTypeByDepthForRotatedDimention = new SerializedTypeByDepth(defTypeByDepthForStandartDimention);
                        }
                        else
                        {
                            defTypeByDepthForRotatedDimention = new SerializedTypeByDepth();
                            // Extra fallback: take the first entry of the shared Revit type list
                            // that has a TypeUID. For example, with the list [no UID, T1, T2],
                            // both rotated and standard gaps get T1's TypeUID. If no entry has a
                            // UID, the type stays empty.
                            var typeDef = customConnectionBase.ComboBoxRevitVMDataContext.Items.FirstOrDefault(x => x.TypeUID != null);
                            if (typeDef != null)
                            {
                                defTypeByDepthForRotatedDimention.TypeUID = typeDef.TypeUID;
                            }
                        }
                    }
                    if (defTypeByDepthForStandartDimention == null)
                    {
                        // Copied from the rotated type, so the UID picked from the type list
                        // reaches standard items too.
                        defTypeByDepthForStandartDimention = new SerializedTypeByDepth(defTypeByDepthForRotatedDimention);
                    }

                    // в тех объектах, которые небыли обновлены типами, присоваиваем найденные соседние
                    foreach (var item in to.Items)
                    {
                        if (item.JoinItemDefinition.TypeDefinition != null)
                        {
                            continue;
                        }
                        if (item.JoinItemDefinition.Rotate90)
                        {
                            item.TypeDefinition = new SerializedTypeByDepth(defTypeByDepthForRotatedDimention);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(defTypeByDepthForRotatedDimention);
                        }
                        else
                        {
                            item.TypeDefinition = new SerializedTypeByDepth(defTypeByDepthForStandartDimention);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(defTypeByDepthForStandartDimention);
                        }
                    }
                }

                // Runs for every item, whether or not a lookup was used; each item gets its own
                // ComboBoxRevitVM over the same shared Items list, built with that item's TypeUID.
                // item.TypeDefinition must be non-null here.
                foreach (var item in to.Items)
                {
                    item.ComboBoxRevitVMDataContext = new CommonControls.UI.ItemsSelection.ComboBoxRevitVM(
                        customConnectionBase.ComboBoxRevitVMDataContext.Items, item.TypeDefinition.TypeUID);
                }
            }
            return to;
        }
        /// <summary>
        /// Reverse conversion; it returns an empty CustomJoinVm when `from` is null. The item
        /// definitions are added as they are, so the result shares those objects with `from`.
        /// </summary>
        public static CustomJoinVm ConvertToTypeConfiguration(CustomConnectionBaseBase from)
        {
            var to = new CustomJoinVm();
            if (from != null)
            {
                to.ConfigurationName = from.ConfigurationName;
                to.GUID = from.GUID;
                to.Items = new Wpf.Extensions.ObservableCollections.ObservableCollectionEx<ItemInJoinVm>();

                foreach (var item in from.Items)
                {
                    // TypeDefinition must be non-null; UpdateTypeInfo is given
                    // GLOBAL_SETTINGS.DocumentStatic before the type is written back.
                    item.TypeDefinition.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
                    // The item definition takes the pair's type, so the view model carries the
                    // type chosen in the typed form.
                    item.JoinItemDefinition.TypeDefinition = item.TypeDefinition;
                    to.Items.Add(item.JoinItemDefinition);
                }
                to.Identity = new CustomJoinTypeIdentity(from.Identity);
            }
            return to;
        }
    }
}
