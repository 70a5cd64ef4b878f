/*
 * Extension and helper methods here push one override value onto every item of a custom connection
 * block's definition: a depth-by-core flag, a type object, a type UID, or an enabled state. Each
 * item can carry its own type definition and also a join item definition with a type definition of
 * its own, and the methods update both places. Each public method leaves everything unchanged when
 * the block, its Definition or its Items is null. The methods share no state. Once OverrideType
 * with an object has run, both places on an item reference that same instance, so later UID or
 * depth changes made through either place are seen by both.
 */
using System;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
    public static class TypesOverrideUtils
    {
        static void SetTypeForCustomConnection(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string name, RuleParameterExtended rpSource, bool? setReadOnly = null)
        {
            try
            {
                if (name.Contains("ruleBeamType") || name.Contains("ruleDepthByCore"))
                {
                    foreach (var p in ruleParameters.FindParameterStartingWith("customJoinRuleParameter"))
                    {
                        var val = p?.ValueObject;

                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Exceptions raised during the walk are caught and discarded, so the items handled before
        /// a failure keep the new value and the rest keep the old one.
        /// </summary>
        public static void OverrideDepthByCore(this CustomConnectionBase block, bool depthByCore)
        {
            try
            {
                if (block != null)
                {
                    var def = block.Definition;

                    if (def == null)
                        return;

                    var items = def.Items;

                    if (items == null)
                        return;

                    items.ForEachExt(item =>
                    {
                        if (item?.TypeDefinition != null)
                        {
                            item.TypeDefinition.IsDepthDefinedByExternalSources = depthByCore;
                            // DepthByLayer is set here and again below, so it follows the flag
                            // whenever either type definition exists. For example, an item with a
                            // TypeDefinition but whose join item has no type definition still gets
                            // DepthByLayer set.
                            if (item.JoinItemDefinition != null) item.JoinItemDefinition.DepthByLayer = depthByCore;
                        }

                        // Checked separately so that items whose own TypeDefinition is null still
                        // have their join item's type updated.
                        if (item?.JoinItemDefinition?.TypeDefinition != null)
                        {
                            item.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources = depthByCore;
                            item.JoinItemDefinition.DepthByLayer = depthByCore;
                        }
                    });
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Replaces the references instead of editing them, and only where a type definition
        /// already exists. Null slots stay null. This overload has no try block, so exceptions
        /// reach the caller.
        /// </summary>
        public static void OverrideType(this CustomConnectionBase block, SerializedTypeByDepth type)
        {
            if (block != null)
            {
                var def = block.Definition;

                if (def == null)
                    return;

                var items = def.Items;

                if (items == null)
                    return;

                items.ForEachExt(item =>
                {
                    if (item?.TypeDefinition != null)
                    {
                        item.TypeDefinition = type;
                    }

                    if (item?.JoinItemDefinition?.TypeDefinition != null)
                    {
                        item.JoinItemDefinition.TypeDefinition = type;
                    }
                });
            }
        }

        /// <summary>
        /// Changes only TypeUID on the existing objects and keeps their other settings. Errors are
        /// swallowed, as in OverrideDepthByCore.
        /// </summary>
        public static void OverrideType(this CustomConnectionBase block, string typeUid)
        {
            try
            {
                if (block != null)
                {
                    var def = block.Definition;

                    if (def == null)
                        return;

                    var items = def.Items;

                    if (items == null)
                        return;

                    items.ForEachExt(item =>
                    {
                        if (item?.TypeDefinition != null)
                        {
                            item.TypeDefinition.TypeUID = typeUid;
                        }

                        if (item?.JoinItemDefinition?.TypeDefinition != null)
                        {
                            item.JoinItemDefinition.TypeDefinition.TypeUID = typeUid;
                        }
                    });
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// This is a plain static method rather than an extension. Passing readOnly true disables
        /// IsTypeAndDepthByCoreEnabled on every join item definition, and items without one are
        /// skipped.
        /// </summary>
        public static void SetReadOnlyForOverriden(CustomConnectionBase block, bool readOnly)
        {
            if (block != null)
            {
                var def = block.Definition;

                if (def == null)
                    return;

                var items = def.Items;

                if (items == null)
                    return;

                items.ForEachExt(item =>
                {
                    if(item?.JoinItemDefinition != null)
                    {
                        item.JoinItemDefinition.IsTypeAndDepthByCoreEnabled = !readOnly;
                    }
                });
            }
        }
    }
}
