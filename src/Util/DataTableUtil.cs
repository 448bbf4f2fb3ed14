/*
 * Turns any sequence into a DataTable, using reflection over the public properties of the element
 * type.
 */
namespace Talsanix.Util
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// 列表转 DataTable
    /// </summary>
    public static class DataTableUtil
    {
        /// <summary>
        /// 每个公共属性一列，每个元素一行
        /// </summary>
        public static DataTable ToDataTable<T>(this IEnumerable<T> items)
        {
            var dataTable = new DataTable();
            // The property order here decides both the column order and the order of values in
            // every row added below.
            var properties = typeof(T).GetProperties();
            foreach (var property in properties)
                dataTable.Columns.Add(property.Name, property.PropertyType);
            foreach (var item in items)
                dataTable.Rows.Add(System.Array.ConvertAll(properties, p => p.GetValue(item)));
            return dataTable;
        }
    }
}
