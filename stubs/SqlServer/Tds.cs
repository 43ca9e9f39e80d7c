// Stand-in for Microsoft SQL Server: TDS 7.4 packets, tokens and parameter values
using System.Numerics;
using System.Text;

class TdsOut
{
    public MemoryStream M = new();
    public void B(int v) => M.WriteByte((byte)v);
    public void U16(int v) { B(v); B(v >> 8); }
    public void I32(int v) => M.Write(BitConverter.GetBytes(v));
    public void I64(long v) => M.Write(BitConverter.GetBytes(v));
    public void Bytes(byte[] b) => M.Write(b);
    public void BStr(string s) { B(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UStr(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public void Done(int tok, int status, int cur, long count) { B(tok); U16(status); U16(cur); I64(count); }
    public void Env(int type, string nv, string ov) { var e = new TdsOut(); e.B(type); e.BStr(nv); e.BStr(ov); B(0xE3); U16((int)e.M.Length); Bytes(e.M.ToArray()); }
    public void Error(string msg, int num = 50000, int cls = 16)
    {
        var e = new TdsOut();
        e.I32(num); e.B(1); e.B(cls); e.UStr(msg); e.BStr("SQLSTANDIN"); e.BStr(""); e.I32(1);
        B(0xAA); U16((int)e.M.Length); Bytes(e.M.ToArray());
    }

    public void Send(Stream s)
    {
        var d = M.ToArray();
        int off = 0, id = 1;
        do
        {
            int n = Math.Min(4088, d.Length - off);
            // Packets are always cut at 4,096 bytes including the 8-byte header and carry SPID 0,
            // whereas SQL Server splits at the packet size agreed at login and puts the session's
            // SPID in the header.
            var h = new byte[] { 4, (byte)(off + n == d.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)id++, 0 };
            s.Write(h);
            s.Write(d, off, n);
            off += n;
        } while (off < d.Length);
        s.Flush();
        M.SetLength(0);
    }

    public void Set(List<string> names, List<Type> types, List<object[]> rows)
    {
        int n = names.Count;
        var kind = new int[n];
        var scale = new int[n];
        B(0x81); U16(n);
        for (int i = 0; i < n; i++)
        {
            var t = types[i];
            // Each column gets user type 0 and flags 1, marking it nullable, rather than the flags
            // SQL Server takes from the column's definition.
            I32(0); U16(1);
            if (t == typeof(int) || t == typeof(short) || t == typeof(long)) { kind[i] = t == typeof(int) ? 4 : t == typeof(long) ? 8 : 2; B(0x26); B(kind[i]); }
            else if (t == typeof(bool)) { kind[i] = 1; B(0x68); B(1); }
            else if (t == typeof(double) || t == typeof(float)) { kind[i] = t == typeof(double) ? 18 : 14; B(0x6D); B(kind[i] - 10); }
            else if (t == typeof(DateTime)) { kind[i] = 20; B(0x6F); B(8); }
            else if (t == typeof(decimal))
            {
                kind[i] = 30;
                scale[i] = rows.Select(r => r[i] is decimal m ? m.Scale : 0).DefaultIfEmpty(0).Max();
                B(0x6C); B(17); B(38); B(scale[i]);
            }
            else
            {
                // String columns are typed by the data sent: any value longer than 4,000
                // characters makes the column nvarchar(max), otherwise nvarchar(4000), always with
                // one fixed collation, where SQL Server uses the declared column type and its
                // collation.
                kind[i] = rows.Any(r => r[i] != null && r[i].ToString().Length > 4000) ? 41 : 40;
                B(0xE7); U16(kind[i] == 41 ? 0xFFFF : 8000); Bytes(Collation);
            }
            BStr(names[i]);
        }
        foreach (var r in rows)
        {
            B(0xD1);
            for (int i = 0; i < n; i++)
            {
                var v = r[i];
                int k = kind[i];
                if (v == null) { if (k == 40) U16(0xFFFF); else if (k == 41) I64(-1); else B(0); continue; }
                if (k <= 8) { B(k); Bytes(BitConverter.GetBytes(Convert.ToInt64(v)).Take(k).ToArray()); }
                else if (k == 18) { B(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); }
                else if (k == 14) { B(4); Bytes(BitConverter.GetBytes((float)v)); }
                else if (k == 20)
                {
                    var dt = (DateTime)v;
                    if (dt.Kind == DateTimeKind.Utc) dt = dt.ToLocalTime();
                    B(8); I32((dt.Date - new DateTime(1900, 1, 1)).Days); I32((int)(dt.TimeOfDay.Ticks * 3 / 100000));
                }
                else if (k == 30)
                {
                    var m = (decimal)v;
                    var bits = decimal.GetBits(m);
                    var mag = (new BigInteger((uint)bits[2]) << 64 | new BigInteger((uint)bits[1]) << 32 | (uint)bits[0]) * BigInteger.Pow(10, scale[i] - m.Scale);
                    var b = new byte[16];
                    mag.ToByteArray(true).CopyTo(b, 0);
                    B(17); B(m < 0 ? 0 : 1); Bytes(b);
                }
                else if (k == 1) B(1, (bool)v ? 1 : 0);
                else
                {
                    var b = Encoding.Unicode.GetBytes(v is DateTime dt ? dt.ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                    if (k == 40) { U16(b.Length); Bytes(b); }
                    else { I64(b.Length); if (b.Length > 0) { I32(b.Length); Bytes(b); } I32(0); }
                }
            }
        }
    }

    void B(int len, int v) { B(len); B(v); }
}

class TdsIn
{
    public byte[] D;
    public int P;
    public TdsIn(byte[] d, int p) { D = d; P = p; }
    public int B() => D[P++];
    public int U16() { P += 2; return BitConverter.ToUInt16(D, P - 2); }
    public int I32() { P += 4; return BitConverter.ToInt32(D, P - 4); }
    public byte[] Bytes(int n) { P += n; return D[(P - n)..P]; }
    public string BStr() => Encoding.Unicode.GetString(Bytes(B() * 2));
    public string UStr() => Encoding.Unicode.GetString(Bytes(U16() * 2));

    public object Value()
    {
        int t = B(), len = 0, scale = 0;
        bool plp = false;
        if (t == 0x26 || t == 0x68 || t == 0x6D || t == 0x6F || t == 0x6E || t == 0x24) B();
        else if (t == 0x6A || t == 0x6C) { B(); B(); scale = B(); }
        else if (t == 0xA7 || t == 0xAF || t == 0xE7 || t == 0xEF || t == 0xA5 || t == 0xAD)
        {
            plp = U16() == 0xFFFF;
            if (t != 0xA5 && t != 0xAD) P += 5;
        }
        else if (t == 0x29 || t == 0x2A || t == 0x2B) scale = B();
        byte[] v;
        if (plp)
        {
            if (BitConverter.ToInt64(D, P) == -1) { P += 8; return null; }
            P += 8;
            var ms = new MemoryStream();
            for (int n; (n = I32()) > 0;) ms.Write(Bytes(n));
            v = ms.ToArray();
        }
        else if (t >= 0xA0)
        {
            len = U16();
            if (len == 0xFFFF) return null;
            v = Bytes(len);
        }
        else
        {
            len = t switch { 0x30 => 1, 0x32 => 1, 0x34 => 2, 0x38 => 4, 0x7F => 8, 0x3B => 4, 0x3E => 8, 0x3D => 8, 0x3C => 8, 0x1F => 0, _ => B() };
            if (len == 0) return null;
            v = Bytes(len);
        }
        switch (t)
        {
            case 0xE7: case 0xEF: return Encoding.Unicode.GetString(v);
            case 0xA7: case 0xAF: return Encoding.Latin1.GetString(v);
            case 0x68: case 0x32: return v[0] != 0;
            case 0x6D: case 0x3B: case 0x3E: return len == 4 ? BitConverter.ToSingle(v) : BitConverter.ToDouble(v);
            case 0x6F: case 0x3D:
                return len == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(v)).AddMinutes(BitConverter.ToUInt16(v, 2))
                    : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(v)).AddTicks(BitConverter.ToUInt32(v, 4) * 100000L / 3);
            case 0x6A: case 0x6C:
                var m = new byte[16];
                Array.Copy(v, 1, m, 0, len - 1);
                return new decimal(BitConverter.ToInt32(m), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), v[0] == 0, (byte)scale);
            case 0x6E: case 0x3C: return (len == 4 ? BitConverter.ToInt32(v) : ((long)BitConverter.ToInt32(v) << 32 | BitConverter.ToUInt32(v, 4))) / 10000m;
            case 0x24: return new Guid(v);
            case 0x28: return new DateTime(1, 1, 1).AddDays(v[0] | v[1] << 8 | v[2] << 16);
            case 0x2A:
                var tk = new byte[8];
                Array.Copy(v, tk, len - 3);
                return new DateTime(1, 1, 1).AddDays(v[len - 3] | v[len - 2] << 8 | v[len - 1] << 16).AddTicks(BitConverter.ToInt64(tk) * (long)Math.Pow(10, 7 - scale));
            case 0xA5: case 0xAD: return v;
            default: return len switch { 1 => (long)v[0], 2 => BitConverter.ToInt16(v), 4 => BitConverter.ToInt32(v), _ => BitConverter.ToInt64(v) };
        }
    }
}
