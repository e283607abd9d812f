using System;
using System.IO;
using SQLite;
using Xunit;

namespace CalvoTia.Tests
{
    /// <summary>
    /// The service keeps its SQLite files in &lt;exe dir&gt;/BD and &lt;exe dir&gt;/Configuracion and serves &lt;exe dir&gt;/wwwroot;
    /// under the test runner the exe dir is the test output folder. Tests that touch those files share this collection.
    /// </summary>
    [CollectionDefinition(Name)]
    public class ServiceFolder
    {
        public const string Name = "service folder";

        public static string BD => Path.Combine(AppContext.BaseDirectory, "BD");

        public static void Prepare()
        {
            Directory.CreateDirectory(BD);
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "wwwroot"));
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Configuracion"));
        }

        /// <summary>Runs SQL on a SQLite file under BD, as the README start command does with sqlite3.</summary>
        public static void Exec(string file, string sql, params object[] args)
        {
            Prepare();
            using (var db = new SQLiteConnection(Path.Combine(BD, file)))
                db.Execute(sql, args);
        }
    }
}
