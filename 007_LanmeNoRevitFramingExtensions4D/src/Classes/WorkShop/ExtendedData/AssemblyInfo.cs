using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData
{
    /// <summary>
    /// What a smart assembly was created as: its assembly type name, the workshop configuration and the
    /// creation date. Kept as XML in the assembly's framing-assembly storage entity, so a later change of
    /// the assembly type can be told from the name it was created with.
    /// </summary>
    [Serializable]
    public class AssemblyInfo
    {
        private const string FieldDataName = "SmartAssemblyInfo";

        public string AssemblyName { get; set; } = "";

        public string ConfigurationName { get; set; } = "";

        public DateTime DateOfCreation { get; set; } = DateTime.Now;

        /// <summary>The assembly's persisted info, or null when it has none.</summary>
        public static AssemblyInfo Get(AssemblyInstance assembly)
        {
            try
            {
                Schema schema = FrameAssemblyPeristance.GetSchema();
                Entity entity = schema == null ? null : assembly?.GetEntity(schema);
                if (entity != null && entity.IsValid())
                {
                    IDictionary<string, string> map = entity.Get<IDictionary<string, string>>(FrameAssemblyPeristance.FieldName);
                    if (map != null && map.TryGetValue(FieldDataName, out string xml))
                        return Serializer.DeserializeXml(xml, typeof(AssemblyInfo), true) as AssemblyInfo;
                }
            }
            catch
            {
            }

            return null;
        }

        public void Persist(AssemblyInstance assembly)
        {
            try
            {
                Schema schema = FrameAssemblyPeristance.GetOrCreateSchema();
                if (schema == null || assembly == null)
                    return;
                Field field = schema.GetField(FrameAssemblyPeristance.FieldName);
                Entity entity = assembly.GetEntity(schema);
                IDictionary<string, string> map = new Dictionary<string, string>();
                if (entity != null && entity.IsValid())
                    map = entity.Get<IDictionary<string, string>>(field) ?? map;
                else
                    entity = new Entity(schema);
                map[FieldDataName] = Serializer.SerializeXml(this);
                entity.Set(field, map);
                assembly.SetEntity(entity);
            }
            catch
            {
            }
        }

        /// <summary>Records on each assembly its info and writes the configuration name and creation date to its parameters.</summary>
        public static void SetSharedParameterValues(List<Element> assemblies, IWorkShopmanager configuration, DateTime dateOfCreation)
        {
            foreach (Element element in assemblies ?? new List<Element>())
            {
                if (element is AssemblyInstance assembly)
                {
                    new AssemblyInfo
                    {
                        AssemblyName = assembly.AssemblyTypeName,
                        ConfigurationName = configuration?.ConfigurationName ?? "",
                        DateOfCreation = dateOfCreation
                    }.Persist(assembly);
                }

                if (element == null)
                    continue;
                if (configuration != null)
                    ParameterUtilsAc.SetParameterValue(element, GLOBAL_SETTINGS.SDC, configuration.ConfigurationName);
                ParameterUtilsAc.SetParameterValue(element, GLOBAL_SETTINGS.ASSEMBLY_CREATED, dateOfCreation.ToString(CultureInfo.CurrentCulture));
            }
        }

        /// <summary>Clears the configuration name and creation date of an element that leaves its assembly.</summary>
        public static void ResetSharedParameters(Element element)
        {
            if (element == null)
                return;
            ParameterUtilsAc.SetParameterValue(element, GLOBAL_SETTINGS.SDC, "");
            ParameterUtilsAc.SetParameterValue(element, GLOBAL_SETTINGS.ASSEMBLY_CREATED, "");
        }
    }
}
