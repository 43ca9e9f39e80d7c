// Stand-in for Microsoft SQL Server: T-SQL to PostgreSQL rewriting, token by token, string literals untouched
using System.Text;

static class TSql
{
    static bool W(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';
    static bool Ws(string t) => char.IsWhiteSpace(t[0]) || t.StartsWith("--") || t.StartsWith("/*");
    static readonly Dictionary<string, string> Types = new(StringComparer.OrdinalIgnoreCase)
    {
        ["datetime"] = "timestamp", ["smalldatetime"] = "timestamp", ["datetime2"] = "timestamp", ["nvarchar"] = "varchar",
        ["nchar"] = "char", ["ntext"] = "text", ["tinyint"] = "smallint", ["money"] = "numeric(19,4)"
    };

    public static List<string> Lex(string s)
    {
        var t = new List<string>();
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            int j = i + 1;
            if (char.IsWhiteSpace(c)) while (j < s.Length && char.IsWhiteSpace(s[j])) j++;
            else if (c == '-' && j < s.Length && s[j] == '-') { j = s.IndexOf('\n', i); if (j < 0) j = s.Length; }
            else if (c == '/' && j < s.Length && s[j] == '*') { j = s.IndexOf("*/", i + 2); j = j < 0 ? s.Length : j + 2; }
            else if (c == '\'' || c == '"')
                while (j < s.Length) { if (s[j] != c) j++; else if (j + 1 < s.Length && s[j + 1] == c) j += 2; else { j++; break; } }
            else if (c == '[') { j = s.IndexOf(']', i); t.Add(s.Substring(i + 1, j - i - 1)); i = j + 1; continue; }
            else if (char.IsDigit(c)) while (j < s.Length && (char.IsDigit(s[j]) || s[j] == '.')) j++;
            else if (W(c)) while (j < s.Length && W(s[j])) j++;
            else if (j < s.Length && new[] { "<>", "<=", ">=", "!=", "::", "||" }.Contains(s.Substring(i, 2))) j++;
            t.Add(s.Substring(i, j - i));
            i = j;
        }
        return t;
    }

    public static List<List<string>> Split(List<string> t)
    {
        var r = new List<List<string>> { new() };
        int d = 0;
        foreach (var x in t)
        {
            if (x == "(") d++;
            if (x == ")") d--;
            if (x == ";" && d == 0) r.Add(new());
            else r[^1].Add(x);
        }
        return r.Where(s => s.Any(x => !Ws(x))).ToList();
    }

    static int Next(List<string> t, int i, int end)
    {
        for (i++; i < end; i++) if (!Ws(t[i])) return i;
        return end;
    }

    public static void Ids(List<string> t, Dictionary<string, string> ids)
    {
        string prev = "";
        foreach (var x in t)
        {
            if (Ws(x)) continue;
            string n = x[0] == '\'' || x[0] == '"' ? x.Trim(x[0]) : x;
            if (n.Length > 0 && (char.IsLetter(n[0]) || n[0] == '_') && (prev == "as" || !ids.ContainsKey(n)) && (x[0] != '\'' || prev == "as")) ids[n] = n;
            prev = x.ToLowerInvariant();
        }
    }

    public static string Rewrite(List<string> t, Func<string, string> param) => Rewrite(t, 0, t.Count, param);

    static string Rewrite(List<string> t, int start, int end, Func<string, string> param)
    {
        var sb = new StringBuilder();
        var limits = new Stack<(int d, string n)>();
        int d = 0;
        string prev = "";
        for (int i = start; i < end; i++)
        {
            string x = t[i], lx = x.ToLowerInvariant();
            int nx = Next(t, i, end);
            string nt = nx < end ? t[nx] : "";
            if (x == "(") d++;
            if (x == ")")
            {
                while (limits.Count > 0 && limits.Peek().d == d) sb.Append(" limit " + limits.Pop().n + " ");
                d--;
            }
            if (lx == "top" && (prev == "select" || prev == "distinct")) { limits.Push((d, nt)); i = nx; continue; }
            if (lx == "convert" && nt == "(")
            {
                var args = new List<(int a, int b)>();
                int k = nx + 1, a = k, dd = 0;
                for (; ; k++)
                {
                    if (t[k] == "(") dd++;
                    else if (t[k] == ")" && dd-- == 0) { args.Add((a, k)); break; }
                    else if (t[k] == "," && dd == 0) { args.Add((a, k)); a = k + 1; }
                }
                string type = string.Concat(t.Skip(args[0].a).Take(args[0].b - args[0].a)).Trim();
                string e = Rewrite(t, args[1].a, args[1].b, param);
                string style = args.Count > 2 ? string.Concat(t.Skip(args[2].a).Take(args[2].b - args[2].a)).Trim() : "";
                bool str = type.ToLowerInvariant().Contains("char");
                // Only styles 106 and 6 are honoured, as day, abbreviated month and a four- or
                // two-digit year; SQL Server formats by every CONVERT style code, but here any
                // other style is ignored and the value is simply cast.
                if (str && (style == "106" || style == "6"))
                    sb.Append("to_char(cast((" + e + ") as timestamp),'DD Mon " + (style == "6" ? "YY" : "YYYY") + "')");
                else sb.Append("cast((" + e + ") as " + MapType(type) + ")");
                prev = ")";
                i = k;
                continue;
            }
            if (Ws(x)) { sb.Append(x); continue; }
            if ((lx == "isnull" || lx == "len") && nt == "(") sb.Append(lx == "len" ? "length" : "coalesce");
            else if (lx == "like") sb.Append("ilike");
            else if (lx == "n" && i + 1 < end && t[i + 1][0] == '\'') { }
            else if (x[0] == '\'' && prev == "as") sb.Append('"' + x.Trim('\'').ToLowerInvariant() + '"');
            else if (prev == "as" && Types.ContainsKey(x)) sb.Append(Types[x]);
            else if (x[0] == '@' && param != null) sb.Append(param(x.Substring(1)));
            else if (char.IsDigit(x[0]) && i + 1 < end && char.IsLetter(t[i + 1][0])) sb.Append(x + " ");
            else sb.Append(x);
            prev = lx;
        }
        while (limits.Count > 0) sb.Append(" limit " + limits.Pop().n);
        return sb.ToString();
    }

    static string MapType(string type)
    {
        int p = type.IndexOf('(');
        string w = p < 0 ? type : type.Substring(0, p).Trim();
        return (Types.TryGetValue(w, out var m) ? m : w) + (p < 0 || m != null && m.Contains('(') ? "" : type.Substring(p));
    }
}
