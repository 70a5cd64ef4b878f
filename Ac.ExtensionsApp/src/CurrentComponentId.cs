/*
 * The id of the running add-in's component: the name of the add-in's assembly, which is the id its
 * component carries in the package file.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Ac.ExtensionsApp
{
    public static class CurrentComponentId
    {
        /// <summary>Without inlining, GetCallingAssembly names the add-in that asks.</summary>
        public static string Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Assembly.GetCallingAssembly().GetName().Name;
        }
    }
}
