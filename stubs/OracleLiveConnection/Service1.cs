// Stands in for the company's Oracle-backed SOAP web service and its generated client (Service1).
// Each XAsync call does its work at once on a SQLite file and posts XCompleted to the caller's
// SynchronizationContext, the way the generated event-based proxy did.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.Data.Sqlite;

namespace SydeRio.OracleLiveConnection;

public class Service1
{
    public event EventHandler<ForgotPasswordCompletedEventArgs> ForgotPasswordCompleted;
    public event EventHandler<ForgotPasswordValidationCompletedEventArgs> ForgotPasswordValidationCompleted;
    public event EventHandler<PasswordResetCompletedEventArgs> PasswordResetCompleted;
    public event EventHandler<validationCompletedEventArgs> validationCompleted;
    public event EventHandler<getcalllogstatusCompletedEventArgs> getcalllogstatusCompleted;
    public event EventHandler<opencallmisCompletedEventArgs> opencallmisCompleted;
    public event EventHandler<getHistoryCompletedEventArgs> getHistoryCompleted;
    public event EventHandler<getPendingTasksCompletedEventArgs> getPendingTasksCompleted;
    public event EventHandler<getuserserialnumbersCompletedEventArgs> getuserserialnumbersCompleted;
    public event EventHandler<getprinterdtlsCompletedEventArgs> getprinterdtlsCompleted;
    public event EventHandler<sendnewcustaddrCompletedEventArgs> sendnewcustaddrCompleted;
    public event EventHandler<LogaCallCompletedEventArgs> LogaCallCompleted;
    public event EventHandler<sendspareorderCompletedEventArgs> sendspareorderCompleted;
    public event EventHandler<LoginCompletedEventArgs> LoginCompleted;
    public event EventHandler<getsparesCompletedEventArgs> getsparesCompleted;

    public void ForgotPasswordAsync(string username)
    {
        Call(db =>
        {
            object[] user = Row(db, "SELECT userid, mobile FROM users WHERE username = $0", username);
            if (user == null)
            {
                return new ForgotPasswordDetails { status = "Username not found", userid = "" };
            }
            string code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString(CultureInfo.InvariantCulture);
            Exec(db, "UPDATE users SET resetcode = $0 WHERE userid = $1", code, user[0]);
            Console.Error.WriteLine($"SMS to {user[1]}: Your SydeRio password reset code is {code}");
            return new ForgotPasswordDetails { status = "Success", userid = Text(user[0]) };
        }, (r, e) => new ForgotPasswordCompletedEventArgs(r, e), () => ForgotPasswordCompleted);
    }

    public void ForgotPasswordValidationAsync(string username, string code)
    {
        Call(db =>
        {
            object[] user = Row(db, "SELECT userid, password FROM users WHERE username = $0 "
                + "AND resetcode IS NOT NULL AND resetcode = $1", username, code);
            return user == null
                ? new ValidateResetCode { status = "Invalid reset code", userid = "", currentpass = "" }
                : new ValidateResetCode { status = "Success", userid = Text(user[0]), currentpass = Text(user[1]) };
        }, (r, e) => new ForgotPasswordValidationCompletedEventArgs(r, e), () => ForgotPasswordValidationCompleted);
    }

    public void PasswordResetAsync(string userid, string currentpass, string newpass)
    {
        Call(db =>
        {
            int changed = Exec(db, "UPDATE users SET password = $0 WHERE userid = $1 AND password = $2",
                newpass, userid, currentpass);
            return new PasswordChange
            {
                status = changed == 1 ? "New password updated sucessfully" : "Current password is incorrect"
            };
        }, (r, e) => new PasswordResetCompletedEventArgs(r, e), () => PasswordResetCompleted);
    }

    public void validationAsync(string mobno, string userid, string otp)
    {
        Call(db =>
        {
            object[] sent = Row(db, "SELECT 1 FROM otps WHERE mobile = $0 AND userid = $1 AND otp = $2",
                mobno, userid, otp);
            return new OTPValidation { status = sent != null ? "Verfied Successfully" : "Invalid OTP" };
        }, (r, e) => new validationCompletedEventArgs(r, e), () => validationCompleted);
    }

    public void getcalllogstatusAsync(string userid, string fromdate, string todate)
    {
        Call(db => new CallLogDetails
        {
            res = Query(db, "SELECT serial_number AS SERIAL_NUMBER, task_number AS TASK_NUMBER, "
                + "task_type AS TASK_TYPE, task_status AS TASK_STATUS FROM tasks "
                + "WHERE logged_by = $0 AND logged_date BETWEEN $1 AND $2 ORDER BY task_number",
                userid, IsoDate(fromdate), IsoDate(todate))
        }, (r, e) => new getcalllogstatusCompletedEventArgs(r, e), () => getcalllogstatusCompleted);
    }

    public void opencallmisAsync(string userid)
    {
        Call(db =>
        {
            bool known = Row(db, "SELECT 1 FROM users WHERE userid = $0", userid) != null;
            DataSet counts = Query(db, "SELECT u.category AS CATEGORY, "
                + "SUM(t.task_status = 'Open') AS OPEN_CALLS, "
                + "SUM(t.task_status = 'Open' AND t.logged_date < date('now', 'localtime')) AS CF_CALLS, "
                + "SUM(t.task_status = 'Closed' AND " + ClosedDays + " <= 1) AS CALLS_CLOSED_IN_1DAY, "
                + "SUM(t.task_status = 'Closed' AND " + ClosedDays + " = 2) AS CALLS_CLOSED_IN_2DAY, "
                + "SUM(t.task_status = 'Closed' AND " + ClosedDays + " > 2) AS CALLS_CLOSED_MORETHAN_2DAY, "
                + "COUNT(*) AS TOTAL_CALLS "
                + "FROM tasks t JOIN users u ON u.userid = t.assigned_to "
                + "WHERE $0 GROUP BY u.category ORDER BY u.category", known);
            return new OpenCalls { calldetails = counts, status = known ? "Success" : "Unknown user id" };
        }, (r, e) => new opencallmisCompletedEventArgs(r, e), () => opencallmisCompleted);
    }

    public void getHistoryAsync(string taskno, string type)
    {
        Call(db => new PartHistory
        {
            hist = Query(db, "SELECT s.description AS ITEM_DESC, p.quantity AS REQUIRED_QUANTITY, "
                + "p.status AS PART_ORDER_STATUS, p.shipment_date AS ACTUAL_SHIPMENT_DATE "
                + "FROM part_orders p JOIN spares s ON s.code = p.code "
                + "WHERE p.task_number = $0 AND p.order_type = $1 ORDER BY p.id", taskno, type)
        }, (r, e) => new getHistoryCompletedEventArgs(r, e), () => getHistoryCompleted);
    }

    public void getPendingTasksAsync(int uid, bool flag)
    {
        Call(db => new PendingTasks
        {
            ptask = Query(db, "SELECT task_number AS TASK_NUMBER, customer_name AS INCIDENT_CUSTOMER_NAME "
                + "FROM tasks WHERE assigned_to = $0 AND (NOT $1 OR task_status = 'Open') "
                + "ORDER BY task_number", uid, flag)
        }, (r, e) => new getPendingTasksCompletedEventArgs(r, e), () => getPendingTasksCompleted);
    }

    public void getuserserialnumbersAsync(string id)
    {
        Call(db => new FetchSerialNumbers
        {
            serialnumber = Query(db, "SELECT serial_number AS SERIAL_NUMBER FROM printers "
                + "WHERE contract_id = $0 OR engineer_id = $0 ORDER BY serial_number", id)
        }, (r, e) => new getuserserialnumbersCompletedEventArgs(r, e), () => getuserserialnumbersCompleted);
    }

    public void getprinterdtlsAsync(string serial)
    {
        Call(db => new FetchPrinterDetails
        {
            prntrdtls = Query(db, "SELECT serial_number AS SERIAL_NUMBER, printer_type AS PRINTER_TYPE, "
                + "party_name AS PARTY_NAME, address AS PRINTER_ADDRESS FROM printers "
                + "WHERE serial_number = $0", serial)
        }, (r, e) => new getprinterdtlsCompletedEventArgs(r, e), () => getprinterdtlsCompleted);
    }

    public void sendnewcustaddrAsync(string userid, string serial, string partyname, string address,
        string city, string state, string pincode, string country)
    {
        Call(db =>
        {
            int added = Exec(db, "INSERT INTO address_requests (userid, serial_number, party_name, address, "
                + "city, state, pincode, country, requested_on) SELECT $0, serial_number, $2, $3, $4, $5, $6, $7, "
                + "date('now', 'localtime') FROM printers WHERE serial_number = $1",
                userid, serial, partyname, address, city, state, pincode, country);
            return added == 1
                ? new AddressChange { status = "SUCCESS", req = Text(Row(db, "SELECT last_insert_rowid()")[0]) }
                : new AddressChange { status = "Unknown serial number", req = "-1" };
        }, (r, e) => new sendnewcustaddrCompletedEventArgs(r, e), () => sendnewcustaddrCompleted);
    }

    public void LogaCallAsync(string userid, string serial, string calltype, string summary, string mobile,
        string email, string tonertemplate, string pagecount, string addrreq, string problem)
    {
        Call(db =>
        {
            int added = Exec(db, "INSERT INTO tasks (serial_number, task_type, task_status, assigned_to, "
                + "customer_name, logged_by, logged_date, summary, mobile, email, toner_template, page_count, "
                + "addr_req, problem) SELECT serial_number, $1, 'Open', engineer_id, party_name, $0, "
                + "date('now', 'localtime'), $2, $3, $4, $5, $6, $7, $8 FROM printers WHERE serial_number = $9",
                userid, calltype, summary, mobile, email, tonertemplate, pagecount, addrreq, problem, serial);
            return added == 1
                ? new LogCall
                {
                    pstat = "S",
                    outmsg = "Call logged successfully. Task number: " + Text(Row(db, "SELECT last_insert_rowid()")[0])
                }
                : new LogCall { pstat = "E", outmsg = "Unknown serial number: " + serial };
        }, (r, e) => new LogaCallCompletedEventArgs(r, e), () => LogaCallCompleted);
    }

    public void sendspareorderAsync(string taskno, string items, string qtys, string userid, string mobno)
    {
        Call(db =>
        {
            string[] codes = (items ?? "").Split(',').Select(s => s.Trim()).ToArray();
            string[] counts = (qtys ?? "").Split(',').Select(s => s.Trim()).ToArray();
            if (Row(db, "SELECT 1 FROM tasks WHERE task_number = $0", taskno) == null)
            {
                return SpareError("Unknown task: " + taskno);
            }
            if (codes.Length != counts.Length)
            {
                return SpareError("Items and quantities do not match");
            }
            var lines = new List<string>();
            for (int i = 0; i < codes.Length; i++)
            {
                if (Row(db, "SELECT 1 FROM spares WHERE code = $0", codes[i]) == null)
                {
                    return SpareError("Unknown spare code: " + codes[i]);
                }
                if (!int.TryParse(counts[i], NumberStyles.None, CultureInfo.InvariantCulture, out int qty) || qty < 1)
                {
                    return SpareError("Invalid quantity for " + codes[i] + ": " + counts[i]);
                }
                lines.Add(codes[i] + " x " + qty);
            }
            using SqliteTransaction tx = db.BeginTransaction();
            for (int i = 0; i < codes.Length; i++)
            {
                Exec(db, "INSERT INTO part_orders (task_number, code, quantity, order_type, status, shipment_date, "
                    + "ordered_by, mobile) VALUES ($0, $1, $2, 'Support', 'ORDERED', NULL, $3, $4)",
                    taskno, codes[i], int.Parse(counts[i], CultureInfo.InvariantCulture), userid, mobno);
            }
            tx.Commit();
            return new SendSpareDetails
            {
                status = "S",
                disp_status = "Spare order placed for task " + taskno + ": " + string.Join(", ", lines)
            };
        }, (r, e) => new sendspareorderCompletedEventArgs(r, e), () => sendspareorderCompleted);
    }

    public void LoginAsync(string username, string password)
    {
        Call(db =>
        {
            object[] user = Row(db, "SELECT userid, mobile, profile, category FROM users "
                + "WHERE username = $0 AND password = $1", username, password);
            if (user == null)
            {
                return new LoginDetails
                {
                    status = "Invalid username or password", userid = "", mobno = "", userprofile = "", category = ""
                };
            }
            return new LoginDetails
            {
                status = "Success", userid = Text(user[0]), mobno = Text(user[1]),
                userprofile = Text(user[2]), category = Text(user[3])
            };
        }, (r, e) => new LoginCompletedEventArgs(r, e), () => LoginCompleted);
    }

    public void getsparesAsync()
    {
        Call(db => new FetchSpares
        {
            spares = Query(db, "SELECT code || '||' || description AS \"DESC\" FROM spares ORDER BY code")
        }, (r, e) => new getsparesCompletedEventArgs(r, e), () => getsparesCompleted);
    }

    // Whole days between logging and closing a task.
    private const string ClosedDays = "(julianday(t.closed_date) - julianday(t.logged_date))";

    // Does the work now, catching any error into the event args, and raises the event on the
    // caller's context. The handler is read only then, so it may be attached after the call.
    private void Call<T, TArgs>(Func<SqliteConnection, T> work, Func<T, Exception, TArgs> wrap,
        Func<EventHandler<TArgs>> handler) where TArgs : AsyncCompletedEventArgs
    {
        AsyncOperation op = AsyncOperationManager.CreateOperation(null);
        T result = default(T);
        Exception error = null;
        try
        {
            using SqliteConnection db = Open();
            result = work(db);
        }
        catch (Exception ex)
        {
            // Errors caught here come from SQLite, from parsing or from the work itself; a real
            // call's Result would rethrow network or SOAP faults instead.
            error = ex;
        }
        TArgs args = wrap(result, error);
        op.PostOperationCompleted(_ => handler()?.Invoke(this, args), null);
    }

    // Opens SERVICE_DB (default service.db); a new file gets the schema and rows of seed.sql.
    private static SqliteConnection Open()
    {
        string path = Environment.GetEnvironmentVariable("SERVICE_DB");
        if (string.IsNullOrEmpty(path))
        {
            path = "service.db";
        }
        bool fresh = !File.Exists(path);
        string seed = fresh ? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.sql")) : null;
        var db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
        try
        {
            db.Open();
            if (fresh)
            {
                Exec(db, seed);
            }
            return db;
        }
        catch
        {
            db.Dispose();
            if (fresh && File.Exists(path))
            {
                File.Delete(path);
            }
            throw;
        }
    }

    private static SqliteCommand Command(SqliteConnection db, string sql, object[] args)
    {
        SqliteCommand cmd = db.CreateCommand();
        cmd.CommandText = sql;
        for (int i = 0; i < args.Length; i++)
        {
            cmd.Parameters.AddWithValue("$" + i, args[i] ?? DBNull.Value);
        }
        return cmd;
    }

    private static int Exec(SqliteConnection db, string sql, params object[] args)
    {
        using SqliteCommand cmd = Command(db, sql, args);
        return cmd.ExecuteNonQuery();
    }

    // First row of the result as values, or null when there is none.
    private static object[] Row(SqliteConnection db, string sql, params object[] args)
    {
        using SqliteCommand cmd = Command(db, sql, args);
        using SqliteDataReader reader = cmd.ExecuteReader();
        if (!reader.Read())
        {
            return null;
        }
        var values = new object[reader.FieldCount];
        reader.GetValues(values);
        return values;
    }

    // The whole result as the first table of a DataSet; a column's type is that of its first value.
    private static DataSet Query(SqliteConnection db, string sql, params object[] args)
    {
        using SqliteCommand cmd = Command(db, sql, args);
        using SqliteDataReader reader = cmd.ExecuteReader();
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var values = new object[reader.FieldCount];
            reader.GetValues(values);
            rows.Add(values);
        }
        var table = new DataTable("Table");
        for (int i = 0; i < reader.FieldCount; i++)
        {
            object first = rows.Select(r => r[i]).FirstOrDefault(v => v != DBNull.Value);
            table.Columns.Add(reader.GetName(i), first?.GetType() ?? typeof(string));
        }
        rows.ForEach(values => table.Rows.Add(values));
        var set = new DataSet();
        set.Tables.Add(table);
        return set;
    }

    private static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

    // The screens send dates as "dd-MMM-yyyy" in the current culture; they are stored as yyyy-MM-dd.
    private static string IsoDate(string date) =>
        DateTime.ParseExact(date, "dd-MMM-yyyy", CultureInfo.CurrentCulture).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    private static SendSpareDetails SpareError(string message) => new SendSpareDetails { status = "E", disp_status = message };
}
