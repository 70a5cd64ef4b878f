using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.Common.DTO;
using LanmeNo.Utilities;
using LanmeNo.Utilities.SerializationUtils;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance
{
    public class FrameAssemblyInfo
    {
        private const string _fieldDataName = "Info";
        public string AssemblyName { get; set; } = "-";
        public FrameAssemblyInfo() { }

        public FrameAssemblyInfo(EntryGuidAndName assemblyConfiguration)
        {
            AssemblyConfiguration = assemblyConfiguration;
        }

        public EntryGuidAndName AssemblyConfiguration { get; set; }
        public FrameAssemblyType FrameAssemblyType { get; set; }

        public static void PeristStatic(AssemblyInstance assembly, EntryGuidAndName assemblyConfiguration)
        {
            new FrameAssemblyInfo(assemblyConfiguration).Perist(assembly);
        }
    }
    /// <summary>
    /// automatic serialize to xml on perist and deserialize on get
    /// </summary>
    public static class FrameAssemblyInfoExtensions
    {
        private const string _fieldDataName = "Info";

        public static void Perist(this FrameAssemblyInfo info, AssemblyInstance assembly)
        {
            try
            {
                info.AssemblyName = assembly.AssemblyTypeName;

                var schema = FrameAssemblyPeristance.GetOrCreateSchema();
                if (schema != null)
                {
                    var entity = new Entity(schema);

                    var exisitngEntity = assembly.GetEntity(schema);
                    IDictionary<string, string> ent = new Dictionary<string, string>();
                    var fld = schema.GetField(FrameAssemblyPeristance.FieldName);
                    if (exisitngEntity.IsValid())
                    {
                        entity = exisitngEntity;
                        ent = entity.Get<IDictionary<string, string>>(fld);
                    }

                    if (ent.ContainsKey(_fieldDataName))
                    {
                        ent[_fieldDataName] = LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(info);
                    }
                    else
                    {
                        ent.Add(_fieldDataName, LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(info));
                    };

                    entity.Set(fld, ent);
                    assembly.SetEntity(entity);
                }
            }
            catch { }
        }

        public static FrameAssemblyInfo Get(this Element assembly)
        {
            var def = new FrameAssemblyInfo();
            try
            {
                if (assembly != null)
                {
                    var schema = FrameAssemblyPeristance.GetSchema();
                    if (schema != null)
                    {
                        var en = assembly.GetEntity(schema);
                        if (en != null && en.IsValid())
                        {
                            var ent = en.Get<IDictionary<string, string>>(FrameAssemblyPeristance.FieldName);
                            try
                            {
                                def = (FrameAssemblyInfo)LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(ent[_fieldDataName], typeof(FrameAssemblyInfo), true);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
            return def;
        }

        public static bool HasExtendedData(this Element assembly)
        {
            try
            {
                if (assembly != null)
                {
                    var schema = FrameAssemblyPeristance.GetSchema();
                    if (schema != null)
                    {
                        var en = assembly.GetEntity(schema);

                        if (en != null && en.IsValid())
                        {
                            return true;
                        }
                    }
                }
            }
            catch { }
            return false;
        }
    }
}
