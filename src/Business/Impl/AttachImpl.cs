/*
 * Attachment data access: it builds the empty column layout for the photo grid and records each
 * uploaded file in attach_file through DbHelper, which opens a new connection for every insert.
 */
namespace Talsanix.Business.Impl
{
    using System;
    using System.Data;
    using Npgsql;
    using Talsanix.Data;

    /// <summary>
    /// 附件业务
    /// </summary>
    public static class AttachImpl
    {
        /// <summary>
        /// 拍摄照片表格的空数据源，定义其列
        /// </summary>
        public static DataTable GetCameraFileData()
        {
            var dataTable = new DataTable();
            // Readers look up cells by exactly these names, so the lower-case key column must keep
            // its case.
            dataTable.Columns.Add("Id", typeof(int));
            dataTable.Columns.Add("Name", typeof(string));
            dataTable.Columns.Add("Created", typeof(DateTime));
            dataTable.Columns.Add("key", typeof(string));
            return dataTable;
        }

        /// <summary>
        /// 记录一个已上传的文件，返回插入的行数
        /// </summary>
        public static int InsertUpLoadFile(string fileName, int dirId, long fileSize, string spesiesNo)
        {
            // Values go in as Npgsql parameters, so quotes in file names need no escaping; a
            // single insert returns 1.
            return DbHelper.ExecuteNonQuery(
                "INSERT INTO attach_file (file_name, dir_id, file_size, spesies_no) VALUES (@fileName, @dirId, @fileSize, @spesiesNo)",
                new NpgsqlParameter("fileName", fileName),
                new NpgsqlParameter("dirId", dirId),
                new NpgsqlParameter("fileSize", fileSize),
                new NpgsqlParameter("spesiesNo", spesiesNo));
        }
    }
}
