/*
 * Runs parameterized non-query SQL against PostgreSQL, opening and disposing a new connection on
 * each call, so callers share no connection state.
 */
namespace Talsanix.Data
{
    using System.Configuration;
    using Npgsql;

    /// <summary>
    /// 数据库访问，连接串取自配置 connectionStrings 的 Talsanix
    /// </summary>
    public static class DbHelper
    {
        /// <summary>
        /// 执行带参数的 SQL，返回受影响的行数
        /// </summary>
        public static int ExecuteNonQuery(string sql, params NpgsqlParameter[] parameters)
        {
            // If configuration has no Talsanix entry, the indexer returns null and this line
            // throws.
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Talsanix"].ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }
    }
}
