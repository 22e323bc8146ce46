// Stand-in for Microsoft SQL Server: a console program that speaks TDS 7.4 on 127.0.0.1 to SqlClient
// (pre-login without encryption, any SQL login, SQL batches, sp_executesql RPCs) and keeps each
// database in <data>/<name>.sqlite. The T-SQL runs through Engine.cs and Tlumacz.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        public static string Dane = "data", Schemat;

        static int Main(string[] args)
        {
            int port = 1433;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--data") Dane = args[++i];
                else if (args[i] == "--schema") Schemat = args[++i];
            }
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Schemat = Schemat ?? ZnajdzSchemat(Directory.GetCurrentDirectory()) ?? ZnajdzSchemat(AppContext.BaseDirectory);
            Directory.CreateDirectory(Dane);
            var l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + ", data " + Path.GetFullPath(Dane) + ", schema " + (Schemat ?? "(none)"));
            while (true)
            {
                var c = l.AcceptTcpClient();
                new Thread(() => { try { new Sesja(c).Run(); } catch (Exception ex) { if (!(ex is IOException || ex is EndOfStreamException)) Console.Error.WriteLine(ex); } finally { c.Close(); } }) { IsBackground = true }.Start();
            }
        }

        static string ZnajdzSchemat(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                string f = Path.Combine(d.FullName, "stubs", "InsERT", "Subiekt.sql");
                if (File.Exists(f)) return f;
            }
            return null;
        }
    }

    /// <summary>One client connection: TDS packets in, token streams out.</summary>
    class Sesja
    {
        readonly NetworkStream s;
        int rozmiarPakietu = 4096;
        Baza baza;
        public Sesja(TcpClient c) { s = c.GetStream(); c.NoDelay = true; }

        byte Typ;
        byte[] Czytaj()
        {
            var ms = new MemoryStream();
            byte[] h = new byte[8];
            while (true)
            {
                Pelne(h, 8);
                Typ = h[0];
                int len = (h[2] << 8) | h[3];
                byte[] b = new byte[len - 8];
                Pelne(b, b.Length);
                ms.Write(b, 0, b.Length);
                if ((h[1] & 1) != 0) return ms.ToArray();
            }
        }

        void Pelne(byte[] b, int n)
        {
            for (int o = 0; o < n;)
            {
                int r = s.Read(b, o, n - o);
                if (r <= 0) throw new EndOfStreamException();
                o += r;
            }
        }

        void Wyslij(byte typ, byte[] dane)
        {
            int max = rozmiarPakietu - 8, o = 0, id = 1;
            do
            {
                int n = Math.Min(max, dane.Length - o);
                byte[] p = new byte[n + 8];
                p[0] = typ; p[1] = (byte)(o + n >= dane.Length ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = (byte)id++;
                Buffer.BlockCopy(dane, o, p, 8, n);
                s.Write(p, 0, p.Length);
                o += n;
            } while (o < dane.Length);
        }

        public void Run()
        {
            try { Petla(); }
            finally { baza?.Transakcja(this, false, false); }
        }

        void Petla()
        {
            while (true)
            {
                byte[] d = Czytaj();
                switch (Typ)
                {
                    case 0x12: PreLogin(); break;
                    case 0x10: Login(d); break;
                    case 0x01: Wsad(d); break;
                    case 0x03: Rpc(d); break;
                    // An attention packet is only answered with a DONE carrying the attention
                    // flag; each request runs to completion before the next packet is read, so
                    // nothing is cancelled here, unlike SQL Server, which stops the running batch.
                    case 0x06: { var w = new Tokeny(); w.Done(0x20, 0, -1); Wyslij(4, w.Bajty()); break; }
                    case 0x0E: Transakcja(d); break;
                    default: Console.Error.WriteLine("TDS: packet type " + Typ + " not handled"); break;
                }
            }
        }

        void PreLogin()
        {
            // VERSION, ENCRYPTION (NOT_SUP), INSTOPT, THREADID, MARS, terminator
            var o = new List<byte>();
            // The pre-login reply always declares encryption not supported and a fixed server
            // version, whatever the client offers, unlike SQL Server, which can negotiate TLS at
            // this step.
            byte[][] v = { new byte[] { 16, 0, 0x0F, 0xA0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
            int off = v.Length * 5 + 1;
            for (int i = 0; i < v.Length; i++) { o.Add((byte)i); o.Add((byte)(off >> 8)); o.Add((byte)off); o.Add(0); o.Add((byte)v[i].Length); off += v[i].Length; }
            o.Add(0xFF);
            foreach (var b in v) o.AddRange(b);
            Wyslij(4, o.ToArray());
        }

        static string Str(byte[] d, int poz)
        {
            int off = BitConverter.ToUInt16(d, poz), len = BitConverter.ToUInt16(d, poz + 2);
            return Encoding.Unicode.GetString(d, off, len * 2);
        }

        void Login(byte[] d)
        {
            int pakiet = BitConverter.ToInt32(d, 8);
            // Only the database name and packet size are read from LOGIN7; the user name and
            // password are never checked, so any SQL login succeeds, unlike SQL Server, which
            // rejects unknown logins and wrong passwords.
            string nazwa = Str(d, 68);
            if (nazwa.Length == 0) nazwa = "master";
            var w = new Tokeny();
            try
            {
                baza = Baza.Otworz(nazwa);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("login: " + ex.Message);
                w.Blad(4060, "Cannot open database \"" + nazwa + "\" requested by the login. " + ex.Message);
                w.Done(2, 0, -1);
                Wyslij(4, w.Bajty());
                return;
            }
            if (pakiet >= 512 && pakiet <= 32767) rozmiarPakietu = pakiet;
            // The collation announced next is always the fixed one in Sortowanie, whichever
            // database is opened, where SQL Server reports the database's own collation.
            w.EnvStr(1, baza.Nazwa, "master");
            w.EnvBin(7, Tokeny.Sortowanie);
            w.EnvStr(4, rozmiarPakietu.ToString(), "4096");
            w.LoginAck();
            w.Done(0, 0, -1);
            Wyslij(4, w.Bajty());
        }

        static int PominNaglowki(byte[] d) => d.Length >= 4 ? BitConverter.ToInt32(d, 0) : 0;

        void Wsad(byte[] d)
        {
            int o = PominNaglowki(d);
            string sql = Encoding.Unicode.GetString(d, o, d.Length - o);
            Wykonaj(sql, new Dictionary<string, Zmienna>(), false);
        }

        void Wykonaj(string sql, Dictionary<string, Zmienna> par, bool rpc)
        {
            var w = new Tokeny();
            try
            {
                foreach (var r in baza.Wykonaj(sql, par, this))
                {
                    if (r.Kolumny != null) w.Wynik(r);
                    if (rpc) w.DoneInProc(r.Ilosc, r.Kolumny != null ? 0xC1 : 0xC5); else w.Done(0x01, r.Kolumny != null ? 0xC1 : 0, r.Ilosc);
                }
                // Each sp_executesql call reports return status 0; the error path below does the
                // same, adding only the error flag on DONEPROC.
                if (rpc) { w.ReturnStatus(0); w.DoneProc(0); } else w.Done(0, 0, -1);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("SQL error: " + ex.Message + "\n  in: " + sql.Trim().Replace("\n", "\n      "));
                // Exceptions without their own error number are sent as 50000.
                w.Blad(ex is BladSql b ? b.Numer : 50000, ex.Message);
                if (rpc) { w.ReturnStatus(0); w.DoneProc(2); } else w.Done(2, 0, -1);
            }
            Wyslij(4, w.Bajty());
        }

        void Transakcja(byte[] d)
        {
            // TM_BEGIN_XACT, TM_COMMIT_XACT, TM_ROLLBACK_XACT on the session's database.
            int o = PominNaglowki(d);
            int typ = BitConverter.ToUInt16(d, o);
            var w = new Tokeny();
            try
            {
                // Only begin, commit and rollback act on the database; any other
                // transaction-manager request, such as a savepoint, gets a bare DONE and no
                // action, unlike SQL Server.
                if (typ == 5) { baza.Transakcja(this, true, false); w.EnvTran(8, true); }
                else if (typ == 7 || typ == 8) { baza.Transakcja(this, false, typ == 7); w.EnvTran(typ == 7 ? 9 : 10, false); }
                w.Done(0, 0, -1);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("transaction: " + ex.Message);
                w.Blad(ex is BladSql b ? b.Numer : 50000, ex.Message);
                w.Done(2, 0, -1);
            }
            Wyslij(4, w.Bajty());
        }

        void Rpc(byte[] d)
        {
            var r = new BinaryReader(new MemoryStream(d), Encoding.Unicode);
            r.BaseStream.Position = PominNaglowki(d);
            int nl = r.ReadUInt16();
            string proc = nl == 0xFFFF ? "#" + r.ReadUInt16() : new string(r.ReadChars(nl));
            r.ReadUInt16();
            var lista = new List<KeyValuePair<string, Zmienna>>();
            string blad = null;
            try
            {
                while (r.BaseStream.Position < d.Length)
                {
                    byte b = r.ReadByte();
                    if (b == 0x80 || b == 0xFF) break;
                    string nazwa = new string(r.ReadChars(b));
                    r.ReadByte();
                    lista.Add(new KeyValuePair<string, Zmienna>(nazwa, Parametr(r)));
                }
            }
            catch (Exception ex) { blad = ex.Message; }
            // Only sp_executesql, by name or by its procedure id 10, is run; every other procedure
            // gets error 2812, unlike SQL Server, which runs any stored procedure that exists.
            if (blad == null && (proc == "#10" || proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)))
            {
                var par = new Dictionary<string, Zmienna>();
                // The second argument, the parameter declaration string, is skipped, so each
                // parameter's type comes only from its TYPE_INFO; SQL Server instead checks the
                // values against that declaration.
                for (int i = 2; i < lista.Count; i++)
                    par[lista[i].Key.TrimStart('@').ToLowerInvariant()] = lista[i].Value;
                Wykonaj(lista.Count > 0 ? lista[0].Value.Wartosc as string ?? "" : "", par, true);
            }
            else
            {
                var w = new Tokeny();
                w.Blad(blad != null ? 50000 : 2812, blad ?? "Could not find stored procedure '" + proc + "'.");
                Console.Error.WriteLine("RPC " + proc + ": " + (blad ?? "not supported"));
                w.DoneProc(2);
                Wyslij(4, w.Bajty());
            }
        }

        static Encoding Kodowanie(byte[] kol)
        {
            int lcid = kol[0] | (kol[1] << 8) | ((kol[2] & 0x0F) << 16);
            try { return Encoding.GetEncoding(new System.Globalization.CultureInfo(lcid).TextInfo.ANSICodePage); } catch { return Encoding.GetEncoding(1250); }
        }

        static byte[] Plp(BinaryReader r)
        {
            ulong len = r.ReadUInt64();
            if (len == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (uint n; (n = r.ReadUInt32()) != 0;) ms.Write(r.ReadBytes((int)n), 0, (int)n);
            return ms.ToArray();
        }

        /// <summary>Reads TYPE_INFO and the value of one RPC parameter into a stand-in variable.</summary>
        static Zmienna Parametr(BinaryReader r)
        {
            byte t = r.ReadByte();
            switch (t)
            {
                case 0x26: case 0x30: case 0x34: case 0x38: case 0x7F:
                    {
                        int len = t == 0x26 ? r.ReadByte() : t == 0x30 ? 1 : t == 0x34 ? 2 : t == 0x38 ? 4 : 8;
                        int n = t == 0x26 ? r.ReadByte() : len;
                        string typ = len == 8 ? "bigint" : len == 2 ? "smallint" : len == 1 ? "tinyint" : "int";
                        if (n == 0) return new Zmienna(typ, null);
                        long v = n == 1 ? r.ReadByte() : n == 2 ? r.ReadInt16() : n == 4 ? r.ReadInt32() : r.ReadInt64();
                        return new Zmienna(typ, v);
                    }
                case 0x68: case 0x32:
                    {
                        if (t == 0x68) r.ReadByte();
                        int n = t == 0x68 ? r.ReadByte() : 1;
                        return new Zmienna("bit", n == 0 ? null : (object)(long)(r.ReadByte() != 0 ? 1 : 0));
                    }
                case 0x6D: case 0x3E: case 0x3B:
                    {
                        if (t == 0x6D) r.ReadByte();
                        int n = t == 0x6D ? r.ReadByte() : t == 0x3E ? 8 : 4;
                        return new Zmienna("float", n == 0 ? null : (object)(n == 4 ? r.ReadSingle() : r.ReadDouble()));
                    }
                case 0x6A: case 0x6C:
                    {
                        r.ReadByte(); r.ReadByte(); int skala = r.ReadByte();
                        int n = r.ReadByte();
                        if (n == 0) return new Zmienna("decimal", null);
                        bool plus = r.ReadByte() == 1;
                        byte[] m = r.ReadBytes(n - 1);
                        var bi = new System.Numerics.BigInteger(m, true);
                        decimal v = (decimal)bi;
                        for (int i = 0; i < skala; i++) v /= 10;
                        return new Zmienna("decimal", (double)(plus ? v : -v));
                    }
                case 0x6E: case 0x3C: case 0x7A:
                    {
                        if (t == 0x6E) r.ReadByte();
                        int n = t == 0x6E ? r.ReadByte() : t == 0x3C ? 8 : 4;
                        if (n == 0) return new Zmienna("money", null);
                        long v = n == 4 ? r.ReadInt32() : ((long)r.ReadInt32() << 32) | r.ReadUInt32();
                        return new Zmienna("money", v / 10000.0);
                    }
                case 0x6F: case 0x3D: case 0x3A:
                    {
                        if (t == 0x6F) r.ReadByte();
                        int n = t == 0x6F ? r.ReadByte() : t == 0x3D ? 8 : 4;
                        if (n == 0) return new Zmienna("datetime", null);
                        DateTime dt = n == 4 ? new DateTime(1900, 1, 1).AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16())
                            : new DateTime(1900, 1, 1).AddDays(r.ReadInt32()).AddMilliseconds(Math.Round(r.ReadUInt32() * 10 / 3.0));
                        return new Zmienna("datetime", Typy.Iso(dt));
                    }
                case 0x28: case 0x29: case 0x2A: case 0x2B:
                    {
                        int skala = t == 0x28 ? 0 : r.ReadByte();
                        int n = r.ReadByte();
                        if (n == 0) return new Zmienna("datetime", null);
                        byte[] b = r.ReadBytes(n);
                        int tl = t == 0x28 ? 0 : (skala <= 2 ? 3 : skala <= 4 ? 4 : 5);
                        long ticks = 0; for (int i = tl - 1; i >= 0; i--) ticks = (ticks << 8) | b[i];
                        for (int i = skala; i < 7; i++) ticks *= 10;
                        int dni = t == 0x29 ? 0 : b[tl] | (b[tl + 1] << 8) | (b[tl + 2] << 16);
                        var dt = new DateTime(1, 1, 1).AddDays(dni).AddTicks(ticks);
                        return t == 0x29 ? new Zmienna("varchar", dt.ToString("HH:mm:ss.fff")) : new Zmienna("datetime", Typy.Iso(dt));
                    }
                case 0x24:
                    {
                        r.ReadByte(); int n = r.ReadByte();
                        return new Zmienna("uniqueidentifier", n == 0 ? null : new Guid(r.ReadBytes(16)).ToString().ToUpperInvariant());
                    }
                case 0xE7: case 0xA7: case 0xEF: case 0xAF: case 0xA5: case 0xAD:
                    {
                        int max = r.ReadUInt16();
                        bool tekst = t != 0xA5 && t != 0xAD, uni = t == 0xE7 || t == 0xEF;
                        byte[] kol = tekst ? r.ReadBytes(5) : null;
                        byte[] b;
                        if (max == 0xFFFF) b = Plp(r);
                        else { int n = r.ReadUInt16(); b = n == 0xFFFF ? null : r.ReadBytes(n); }
                        string typ = !tekst ? "varbinary" : uni ? "nvarchar" : "varchar";
                        if (b == null) return new Zmienna(typ, null);
                        if (!tekst) return new Zmienna(typ, b);
                        return new Zmienna(typ, uni ? Encoding.Unicode.GetString(b) : Kodowanie(kol).GetString(b));
                    }
                case 0x63: case 0x23: case 0x22:
                    {
                        r.ReadInt32();
                        byte[] kol = t != 0x22 ? r.ReadBytes(5) : null;
                        int n = r.ReadInt32();
                        if (n < 0) return new Zmienna(t == 0x22 ? "varbinary" : "nvarchar", null);
                        byte[] b = r.ReadBytes(n);
                        if (t == 0x22) return new Zmienna("varbinary", b);
                        return new Zmienna("nvarchar", t == 0x63 ? Encoding.Unicode.GetString(b) : Kodowanie(kol).GetString(b));
                    }
            }
            throw new BladSql("Parameter type 0x" + t.ToString("X2") + " is not supported by the SQL Server stand-in.");
        }
    }

    /// <summary>Writes TDS tokens.</summary>
    class Tokeny
    {
        // Polish_CI_AS: LCID 0x415, ignore case/kana/width
        public static readonly byte[] Sortowanie = { 0x15, 0x04, 0xD0, 0x00, 0x00 };
        readonly MemoryStream ms = new MemoryStream();
        readonly BinaryWriter w;
        public Tokeny() { w = new BinaryWriter(ms, Encoding.Unicode); }
        public byte[] Bajty() => ms.ToArray();

        void BVar(string s) { w.Write((byte)s.Length); w.Write(s.ToCharArray()); }

        public void EnvStr(byte typ, string nowa, string stara)
        {
            w.Write((byte)0xE3); w.Write((ushort)(3 + 2 * (nowa.Length + stara.Length)));
            w.Write(typ); BVar(nowa); BVar(stara);
        }

        public void EnvBin(byte typ, byte[] nowa)
        {
            w.Write((byte)0xE3); w.Write((ushort)(3 + nowa.Length)); w.Write(typ);
            w.Write((byte)nowa.Length); w.Write(nowa); w.Write((byte)0);
        }

        public void EnvTran(int typ, bool nowa)
        {
            w.Write((byte)0xE3); w.Write((ushort)11); w.Write((byte)typ);
            // The transaction descriptor is always the fixed value 1, not a separate id for each
            // transaction as SQL Server sends.
            if (nowa) { w.Write((byte)8); w.Write(1L); w.Write((byte)0); } else { w.Write((byte)0); w.Write((byte)8); w.Write(1L); }
        }

        public void LoginAck()
        {
            const string prog = "Microsoft SQL Server";
            w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + prog.Length * 2 + 4));
            w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 4 }); BVar(prog);
            w.Write(new byte[] { 16, 0, 0x0F, 0xA0 });
        }

        public void Blad(int nr, string tekst)
        {
            if (tekst.Length > 4000) tekst = tekst.Substring(0, 4000);
            const string serwer = "SQLSTANDIN";
            w.Write((byte)0xAA); w.Write((ushort)(4 + 1 + 1 + 2 + tekst.Length * 2 + 1 + serwer.Length * 2 + 1 + 4));
            w.Write(nr); w.Write((byte)1); w.Write((byte)16);
            w.Write((ushort)tekst.Length); w.Write(tekst.ToCharArray());
            BVar(serwer); w.Write((byte)0); w.Write(1);
        }

        public void Done(int status, int cmd, long ilosc) => DoneT(0xFD, (ushort)status, (ushort)cmd, ilosc);
        public void DoneInProc(long ilosc, int cmd) => DoneT(0xFF, 0x01, (ushort)cmd, ilosc);
        public void DoneProc(ushort status) => DoneT(0xFE, status, 0xE0, -1);
        void DoneT(byte tok, ushort status, ushort cmd, long ilosc)
        {
            if (ilosc >= 0) status |= 0x10;
            w.Write(tok); w.Write(status); w.Write(cmd); w.Write(ilosc < 0 ? 0L : ilosc);
        }
        public void ReturnStatus(int v) { w.Write((byte)0x79); w.Write(v); }

        public void Wynik(Wynik r)
        {
            w.Write((byte)0x81); w.Write((ushort)r.Kolumny.Count);
            foreach (var k in r.Kolumny)
            {
                // Every result column is described as nullable, with one wire type per category:
                // text always as nvarchar(max) with the fixed collation, binary as varbinary(max),
                // decimals with precision 38 and datetimes as 8-byte datetime; SQL Server
                // describes each column by its declared type.
                w.Write(0); w.Write((ushort)(0x0001 | 0x0008));
                switch (k.Typ)
                {
                    case Typ.Int: w.Write((byte)0x26); w.Write((byte)k.Dlugosc); break;
                    case Typ.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                    case Typ.Data: w.Write((byte)0x6F); w.Write((byte)8); break;
                    case Typ.Dec: w.Write((byte)0x6A); w.Write((byte)17); w.Write((byte)38); w.Write((byte)k.Skala); break;
                    case Typ.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                    case Typ.Bin: w.Write((byte)0xA5); w.Write((ushort)0xFFFF); break;
                    default: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Sortowanie); break;
                }
                string n = k.Nazwa.Length > 128 ? k.Nazwa.Substring(0, 128) : k.Nazwa;
                BVar(n);
            }
            foreach (var row in r.Wiersze)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < r.Kolumny.Count; i++) Wartosc(r.Kolumny[i], row[i]);
            }
        }

        void Wartosc(Kolumna k, object v)
        {
            switch (k.Typ)
            {
                case Typ.Int:
                    if (v == null) { w.Write((byte)0); return; }
                    w.Write((byte)k.Dlugosc);
                    long l = (long)v;
                    if (k.Dlugosc == 8) w.Write(l); else if (k.Dlugosc == 4) w.Write((int)l); else if (k.Dlugosc == 2) w.Write((short)l); else w.Write((byte)l);
                    return;
                case Typ.Bit:
                    if (v == null) w.Write((byte)0); else { w.Write((byte)1); w.Write((byte)((bool)v ? 1 : 0)); }
                    return;
                case Typ.Data:
                    if (v == null) { w.Write((byte)0); return; }
                    var dt = (DateTime)v;
                    w.Write((byte)8); w.Write((int)(dt.Date - new DateTime(1900, 1, 1)).TotalDays);
                    w.Write((uint)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3));
                    return;
                case Typ.Dec:
                    {
                        if (v == null) { w.Write((byte)0); return; }
                        decimal d = (decimal)v;
                        for (int i = 0; i < k.Skala; i++) d *= 10;
                        var bi = new System.Numerics.BigInteger(Math.Round(Math.Abs(d)));
                        byte[] b = bi.ToByteArray();
                        w.Write((byte)17); w.Write((byte)(d < 0 ? 0 : 1));
                        byte[] m = new byte[16]; Buffer.BlockCopy(b, 0, m, 0, Math.Min(16, b.Length)); w.Write(m);
                        return;
                    }
                case Typ.Float:
                    if (v == null) w.Write((byte)0); else { w.Write((byte)8); w.Write((double)v); }
                    return;
                default:
                    {
                        if (v == null) { w.Write(ulong.MaxValue); return; }
                        byte[] b = v as byte[] ?? Encoding.Unicode.GetBytes((string)v);
                        w.Write((ulong)b.Length);
                        if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
                        w.Write(0);
                        return;
                    }
            }
        }
    }
}
