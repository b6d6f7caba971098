using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SydeRio.Tests
{
    /// <summary>Each test starts the app from Division with an empty files folder and a fresh copy of the service seed.</summary>
    public abstract class AppTest : IDisposable
    {
        // One files folder for the whole run, as on a phone: some screens keep its path in static fields.
        static readonly string Files = Directory.CreateTempSubdirectory("syderio-files-").FullName;

        protected readonly string Folder = Directory.CreateTempSubdirectory("syderio-").FullName;

        protected AppTest()
        {
            SqliteConnection.ClearAllPools();
            Array.ForEach(Directory.GetFiles(Files), File.Delete);
            Environment.SetEnvironmentVariable("ANDROID_FILES_DIR", Files);
            Environment.SetEnvironmentVariable("SERVICE_DB", Path.Combine(Folder, "service.db"));
            Launch();
        }

        public void Dispose()
        {
            SqliteConnection.ClearAllPools();
            Directory.Delete(Folder, true);
        }

        protected static void Launch() => Host.Launch(typeof(Division).Assembly);

        protected static string Extra(string name) => Host.Top.Intent.GetStringExtra(name);

        protected static string[] Extras(params string[] names) => names.Select(Extra).ToArray();

        protected static string Text(string id) => ((TextView)Host.Find(id)).Text;

        protected static bool Visible(string id) => Host.Views().Any(v => Host.IdName(v) == id);

        protected static void Saw(string text) => Assert.Contains(Host.Shown, shown => shown.Contains(text));

        protected static int Count(string text) => Host.Shown.Count(shown => shown.Contains(text));

        /// <summary>Points the service at its database, or at a folder that doesn't exist so that every call fails.</summary>
        protected void Reachable(bool reachable) =>
            Environment.SetEnvironmentVariable("SERVICE_DB", Path.Combine(Folder, reachable ? "" : "missing", "service.db"));

        protected static View Cell(string text) => Host.Views().OfType<TextView>().First(v => v.Text == text);

        protected static string Number(View view) => (Host.Views().IndexOf(view) + 1).ToString();

        /// <summary>The table's rows, each as its cells' texts joined by '|'.</summary>
        protected static string[] Rows(string table) => Children((ViewGroup)Host.Find(table)).OfType<TableRow>()
            .Select(row => string.Join("|", Children(row).OfType<TextView>().Select(cell => cell.Text))).ToArray();

        protected static View[] Children(ViewGroup group) => Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt).ToArray();

        protected static void Employee(string user, string password)
        {
            Host.Tap("empbtn");
            Login(user, password);
        }

        protected static void Login(string user, string password)
        {
            Host.Type("username", user);
            Host.Type("password", password);
            Host.Tap("loginbtn");
        }

        /// <summary>Taps each step: a view's id name, else the view showing that text.</summary>
        protected static void Go(params string[] steps)
        {
            foreach (var step in steps)
                if (Host.Dialog != null || Visible(step))
                    Host.Tap(step);
                else
                    Host.Tap(Cell(step));
        }

        protected object Query(string database, string sql)
        {
            var folder = database == "userinfo.db" ? Files : Folder;
            using var connection = new SqliteConnection("Data Source=" + Path.Combine(folder, database));
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            return command.ExecuteScalar();
        }
    }
}
