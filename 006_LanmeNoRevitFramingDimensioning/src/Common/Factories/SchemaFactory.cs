/*
 * Builds extensible-storage schemas with public read and write access, a name fixed when the
 * factory is made, and one map field from Guid keys to values of T. Create(id) hands off to
 * Create<string>, so text values are the default.
 */
using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace LanmeNo.Revit.FramingDimensioning.Common.Factories
{
    /// <summary>
    /// 架构工厂
    /// </summary>
    public class SchemaFactory:IFactory<Schema,Guid>
    {
        /// <summary>
        /// Every schema this instance builds gets this name, so they all share it.
        /// </summary>
        private string _name;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">架构名称</param>
        public SchemaFactory(string name)
        {
            _name = name;
        }

        /// <summary>
        /// 创建具有指定 ID 的架构
        /// </summary>
        /// <param name="id">架构 ID</param>
        /// <returns>创建的架构</returns>
        public Schema Create(Guid id) => Create<string>(id);

        /// <summary>
        /// 创建具有指定 ID 和数据类型的架构
        /// </summary>
        /// <param name="id">架构 ID</param>
        /// <typeparam name="T">存储字段的数据类型</typeparam>
        /// <returns>创建的架构</returns>
        public Schema Create<T>(Guid id)
        {
            var b = new SchemaBuilder(id);
            b.SetReadAccessLevel(AccessLevel.Public);
            b.SetWriteAccessLevel(AccessLevel.Public);
            b.SetSchemaName(_name);
            b.AddMapField("name",typeof(Guid),typeof(T));
            return b.Finish();
        }
    }
}
