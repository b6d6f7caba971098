// Stand-in for Xamarin's Android.Database and Android.Database.Sqlite, handed on to
// Microsoft.Data.Sqlite. SQL errors surface as SQLiteException, as on Android.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Microsoft.Data.Sqlite;

namespace Android.Database
{
    public interface ICursor : Runtime.IJavaObject
    {
        int Count { get; }

        string GetColumnName(int columnIndex);

        int GetColumnIndex(string columnName);

        bool MoveToFirst();

        bool MoveToNext();

        string GetString(int columnIndex);

        void Close();
    }
}

namespace Android.Database.Sqlite
{
    public class SQLiteException : Exception
    {
        public SQLiteException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class SQLiteDatabase : Java.Lang.Object
    {
        readonly SqliteConnection connection;

        SQLiteDatabase(string path)
        {
            connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
            Run(connection.Open);
        }

        public interface ICursorFactory { }

        public static SQLiteDatabase OpenOrCreateDatabase(string path, ICursorFactory factory) => new SQLiteDatabase(path);

        public void ExecSQL(string sql) => Command(sql, null, command => command.ExecuteNonQuery());

        /// <summary>
        /// Errors throw SQLiteException here, where Android's Insert returns -1. nullColumnHack is
        /// ignored, so empty values give invalid SQL instead of a row of nulls.
        /// </summary>
        public long Insert(string table, string nullColumnHack, ContentValues values) => Write("INSERT", table, values);

        public long Replace(string table, string nullColumnHack, ContentValues values) => Write("REPLACE", table, values);

        public int Update(string table, ContentValues values, string whereClause, string[] whereArgs)
        {
            var set = string.Join(", ", values.Values.Keys.Select((key, i) => $"\"{key}\" = $v{i}"));
            var where = string.IsNullOrEmpty(whereClause) ? "" : " WHERE " + whereClause;
            // whereArgs is ignored, unlike Android, which binds them to the ? placeholders in
            // whereClause.
            return Command($"UPDATE \"{table}\" SET {set}{where}", values, command => command.ExecuteNonQuery());
        }

        public void Close() => connection.Dispose();

        /// <summary>
        /// selectionArgs is ignored, so ? placeholders are not bound to the given strings as
        /// Android binds them.
        /// </summary>
        public ICursor RawQuery(string sql, string[] selectionArgs) => Command(sql, null, command =>
        {
            using var reader = command.ExecuteReader();
            var columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
            var rows = new List<string[]>();
            while (reader.Read())
                rows.Add(columns.Select((_, i) => reader.IsDBNull(i) ? null : reader.GetValue(i).ToString()).ToArray());
            return new Cursor(columns, rows);
        });

        long Write(string verb, string table, ContentValues values)
        {
            var columns = string.Join(", ", values.Values.Keys.Select(key => $"\"{key}\""));
            var names = string.Join(", ", values.Values.Keys.Select((_, i) => $"$v{i}"));
            return Command($"{verb} INTO \"{table}\" ({columns}) VALUES ({names}); SELECT last_insert_rowid()", values,
                command => (long)command.ExecuteScalar());
        }

        T Command<T>(string sql, ContentValues values, Func<SqliteCommand, T> execute)
        {
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            foreach (var (value, i) in (values?.Values.Values ?? Enumerable.Empty<object>()).Select((value, i) => (value, i)))
                command.Parameters.AddWithValue($"$v{i}", value ?? DBNull.Value);
            return Run(() => execute(command));
        }

        static void Run(Action action) => Run(() => { action(); return 0; });

        static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException e)
            {
                throw new SQLiteException(e.Message, e);
            }
        }

        sealed class Cursor : Java.Lang.Object, ICursor
        {
            readonly string[] columns;
            readonly List<string[]> rows;
            int position = -1;

            public Cursor(string[] columns, List<string[]> rows)
            {
                this.columns = columns;
                this.rows = rows;
            }

            public int Count => rows.Count;

            public string GetColumnName(int columnIndex) => columns[columnIndex];

            public int GetColumnIndex(string columnName) =>
                Array.FindIndex(columns, name => string.Equals(name, columnName, StringComparison.OrdinalIgnoreCase));

            public bool MoveToFirst() => Move(0);

            public bool MoveToNext() => Move(position + 1);

            public string GetString(int columnIndex) => rows[position][columnIndex];

            public void Close() => rows.Clear();

            bool Move(int to)
            {
                position = Math.Min(to, rows.Count);
                return position < rows.Count;
            }
        }
    }
}
