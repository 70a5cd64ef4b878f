/*
 * Key provider carrying a sort direction from System.Data.SqlClient.SortOrder.
 */
using System.Data.SqlClient;

namespace LanmeNo.Common.Grouping {
    public interface ISortingKeyProvider<T> : IKeyProvider<T> {
        SortOrder Order { get; set; }
    }
}
