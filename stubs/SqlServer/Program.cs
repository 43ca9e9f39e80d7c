// Stand-in for Microsoft SQL Server: listener and sessions (login, SQL batches, RPC) running every statement on PostgreSQL
using System.Net;
using System.Net.Sockets;
using System.Text;
using Npgsql;
using NpgsqlTypes;

var port = int.Parse(args[Array.IndexOf(args, "--port") + 1]);
var pg = args[Array.IndexOf(args, "--pg") + 1];
using (var c = new NpgsqlConnection(pg))
{
    c.Open();
    new NpgsqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "compat.sql")), c).ExecuteNonQuery();
}
var l = new TcpListener(IPAddress.Loopback, port);
l.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
while (true)
{
    var s = l.AcceptTcpClient();
    new Thread(() => { try { new Session(s.GetStream(), pg).Run(); } catch (Exception e) { Console.Error.WriteLine(e.Message); } finally { s.Close(); } }) { IsBackground = true }.Start();
}

class Session(NetworkStream net, string pgConn)
{
    NpgsqlConnection pg;
    NpgsqlTransaction tx;
    readonly TdsOut w = new();

    byte[] ReadExact(int n)
    {
        var b = new byte[n];
        for (int o = 0, k; o < n; o += k) if ((k = net.Read(b, o, n - o)) == 0) return null;
        return b;
    }

    public void Run()
    {
        try { Loop(); } finally { pg?.Dispose(); }
    }

    void Loop()
    {
        while (true)
        {
            var ms = new MemoryStream();
            byte[] h;
            do
            {
                h = ReadExact(8);
                if (h == null) return;
                ms.Write(ReadExact((h[2] << 8 | h[3]) - 8));
            } while ((h[1] & 1) == 0);
            var d = ms.ToArray();
            switch (h[0])
            {
                case 0x12: w.Bytes(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 2, 0, 0 }); break;
                case 0x10: if (!Login(d)) { w.Send(net); return; } break;
                case 0x01:
                    int hl = BitConverter.ToInt32(d, 0);
                    Batch(Encoding.Unicode.GetString(d, hl, d.Length - hl), null, 0xFD);
                    break;
                case 0x03: Rpc(new TdsIn(d, BitConverter.ToInt32(d, 0))); break;
                default: w.Done(0xFD, h[0] == 6 ? 0x20 : 0, 0, 0); break;
            }
            w.Send(net);
        }
    }

    bool Login(byte[] d)
    {
        // Only the database name is read from the login packet; the user name and password are not
        // checked, unlike SQL Server, which authenticates every login.
        var db = Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, 68), BitConverter.ToUInt16(d, 70) * 2);
        if (!db.Equals("enterprise", StringComparison.OrdinalIgnoreCase))
        {
            w.Error($"Cannot open database \"{db}\" requested by the login. The login failed.", 4060, 11);
            w.Done(0xFD, 2, 0, 0);
            return false;
        }
        pg = new NpgsqlConnection(pgConn);
        pg.Open();
        new NpgsqlCommand("set datestyle to 'ISO, MDY'", pg).ExecuteNonQuery();
        w.Env(1, db, "master");
        w.B(0xE3); w.U16(8); w.B(7); w.B(5); w.Bytes(TdsOut.Collation); w.B(0);
        var a = new TdsOut();
        a.B(1); a.Bytes(new byte[] { 0x74, 0, 0, 4 }); a.BStr("Microsoft SQL Server"); a.Bytes(new byte[] { 15, 0, 7, 0xD0 });
        w.B(0xAD); w.U16((int)a.M.Length); w.Bytes(a.M.ToArray());
        w.Env(4, BitConverter.ToInt32(d, 8).ToString(), "4096");
        w.Done(0xFD, 0, 0, 0);
        return true;
    }

    bool Batch(string sql, Dictionary<string, object> vals, int tok)
    {
        var toks = TSql.Lex(sql);
        var ids = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        TSql.Ids(toks, ids);
        var stmts = TSql.Split(toks);
        for (int k = 0; k < stmts.Count; k++)
        {
            var ps = new List<object>();
            var names = new List<string>();
            var text = TSql.Rewrite(stmts[k], vals == null ? null : n =>
            {
                int i = names.FindIndex(x => x.Equals(n, StringComparison.OrdinalIgnoreCase));
                if (i < 0) { names.Add(n); ps.Add(vals.GetValueOrDefault(n.ToLowerInvariant())); i = ps.Count - 1; }
                return "$" + (i + 1);
            });
            if (!Exec(text, ps, ids, tok, tok == 0xFF || k < stmts.Count - 1)) return false;
        }
        if (stmts.Count == 0) w.Done(tok, 0, 0, 0);
        return true;
    }

    NpgsqlCommand Cmd(string sql, List<object> ps)
    {
        var c = new NpgsqlCommand(sql, pg, tx);
        foreach (var v in ps)
            c.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = v switch
            {
                null => DBNull.Value,
                DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                bool b => b ? "1" : "0",
                _ => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)
            } });
        return c;
    }

    bool Exec(string sql, List<object> ps, Dictionary<string, string> ids, int tok, bool more, List<string> cursors = null)
    {
        try
        {
            using var r = Cmd(sql, ps).ExecuteReader();
            if (r.FieldCount == 0)
            {
                r.Close();
                w.Done(tok, (more ? 1 : 0) | (r.RecordsAffected >= 0 ? 0x10 : 0), 0xC3, Math.Max(0, r.RecordsAffected));
                return true;
            }
            var names = Enumerable.Range(0, r.FieldCount).Select(i => r.GetName(i)).Select(n => n == n.ToLowerInvariant() ? ids.GetValueOrDefault(n, n) : n).ToList();
            var types = Enumerable.Range(0, r.FieldCount).Select(i => r.GetFieldType(i) == typeof(DateOnly) ? typeof(DateTime) : r.GetFieldType(i)).ToList();
            var rows = new List<object[]>();
            while (r.Read()) rows.Add(Enumerable.Range(0, r.FieldCount).Select(i => r.IsDBNull(i) ? null : r.GetValue(i) is DateOnly d ? d.ToDateTime(TimeOnly.MinValue) : r.GetValue(i)).ToArray());
            if (cursors != null) { cursors.AddRange(rows.Select(x => (string)x[0])); return true; }
            w.Set(names, types, rows);
            w.Done(tok, (more ? 1 : 0) | 0x10, 0xC1, rows.Count);
            return true;
        }
        catch (Exception e) { return Err(e, tok); }
    }

    bool Err(Exception e, int tok)
    {
        if (tx != null) { tx.Rollback(); tx = null; }
        if (pg.State != System.Data.ConnectionState.Open) { pg.Dispose(); pg = new NpgsqlConnection(pgConn); pg.Open(); new NpgsqlCommand("set datestyle to 'ISO, MDY'", pg).ExecuteNonQuery(); }
        w.Error(e is PostgresException p ? p.MessageText : e.Message);
        w.Done(tok, 2, 0, 0);
        return false;
    }

    void Rpc(TdsIn r)
    {
        int nl = r.U16();
        string proc = nl == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : Encoding.Unicode.GetString(r.Bytes(nl * 2));
        proc = proc.Split('.')[^1].Trim('[', ']');
        r.U16();
        var pars = new List<(string n, object v)>();
        while (r.P < r.D.Length && r.D[r.P] < 0x80)
        {
            var n = r.BStr().TrimStart('@');
            r.B();
            pars.Add((n, r.Value()));
        }
        bool ok;
        int status = 0;
        if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            ok = Batch((string)pars[0].v, pars.Skip(2).ToDictionary(p => p.n.ToLowerInvariant(), p => p.v), 0xFF);
        else ok = Proc(proc, pars, ref status);
        if (!ok) { w.Done(0xFE, 2, 0, 0); return; }
        w.B(0x79); w.I32(status);
        w.Done(0xFE, status > 0 && proc != "sp_executesql" ? 0x10 : 0, 0xE0, status);
    }

    bool Proc(string proc, List<(string n, object v)> pars, ref int status)
    {
        string name = null, ret = null, def = "";
        string[] argn = [], modes = [];
        bool set = false;
        using (var c = Cmd("select p.proname, p.proargnames, p.proargmodes::text[], p.proretset, p.prorettype::regtype::text, p.prosrc from pg_proc p join pg_namespace s on s.oid = p.pronamespace where lower(p.proname) = lower($1) and s.nspname not in ('pg_catalog', 'information_schema') limit 1", [proc]))
        using (var q = c.ExecuteReader())
            if (q.Read())
            {
                name = q.GetString(0); argn = q.IsDBNull(1) ? [] : (string[])q[1]; modes = q.IsDBNull(2) ? [] : (string[])q[2];
                set = q.GetBoolean(3); ret = q.GetString(4); def = q.GetString(5);
            }
        if (name == null)
        {
            w.Error($"Could not find stored procedure '{proc}'.", 2812);
            return false;
        }
        var ids = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        TSql.Ids(TSql.Lex(def), ids);
        var args = pars.Select((p, i) =>
        {
            int k = Array.FindIndex(argn, a => a.Equals(p.n, StringComparison.OrdinalIgnoreCase) && (modes.Length == 0 || modes[Array.IndexOf(argn, a)] is "i" or "b" or "v"));
            return "\"" + (k < 0 ? p.n : argn[k]) + "\" => $" + (i + 1);
        });
        var sql = $"select * from \"{name}\"({string.Join(", ", args)})";
        var vals = pars.Select(p => p.v).ToList();
        if (ret == "refcursor")
        {
            tx = pg.BeginTransaction();
            var cur = new List<string>();
            if (!Exec(sql, vals, ids, 0xFF, false, cur)) return false;
            foreach (var cn in cur) if (!Exec($"fetch all from \"{cn}\"", [], ids, 0xFF, true)) return false;
            tx.Commit();
            tx = null;
            return true;
        }
        // A function returning void or a single integer gives that integer as the RPC return
        // status and sends no result set, unlike a SQL Server procedure, whose RETURN value is
        // separate from the rows it selects.
        if (ret == "void" || !set && ret is "integer" or "smallint" or "bigint")
        {
            try
            {
                var v = Cmd(ret == "void" ? sql.Replace("select *", "select") : sql, vals).ExecuteScalar();
                status = ret == "void" || v is DBNull ? 0 : Convert.ToInt32(v);
                return true;
            }
            catch (Exception e) { return Err(e, 0xFF); }
        }
        return Exec(sql, vals, ids, 0xFF, true);
    }
}
