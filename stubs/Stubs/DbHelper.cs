// Stand-in for CyviVio.Utils' database helper: SQLite files through Mono.Data.Sqlite, with every
// value bound as a parameter.
using Mono.Data.Sqlite;
using System.Collections.Generic;
using System.IO;

namespace CyviVio.Utils
{
    public class DbHelper
    {
        public static DbHelper Instance { get; } = new DbHelper();

        /// <summary>
        /// Creates the folder and the database file when they are absent, then runs createSql.
        /// </summary>
        public void InitializeDbFile(string path, string createSql)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LocalPath(path)));
            ExecuteSqlNonQuery(path, createSql, new Dictionary<string, object>());
        }

        public int ExecuteSqlNonQuery(string path, string sql, Dictionary<string, object> parameters)
        {
            using (var connection = Open(path))
            using (var command = new SqliteCommand(sql, connection))
            {
                foreach (var parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                }
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Every row, its columns in the order the query names them.
        /// </summary>
        public List<object[]> ExecuteSqlWithQuery(string path, string sql)
        {
            var rows = new List<object[]>();
            using (var connection = Open(path))
            using (var command = new SqliteCommand(sql, connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }

        private static SqliteConnection Open(string path)
        {
            var connection = new SqliteConnection("Data Source=" + LocalPath(path));
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The callers name Windows paths; native SQLite sees no path mapping, so this one is done
        /// here.
        /// </summary>
        private static string LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
