// Stand-in for SQL Server: speaks as much TDS 7.4 as the project's SqlClient callers need
// (PRELOGIN, LOGIN7 with its Kerberos token taken unchecked, SQL batches, sp_executesql with
// nvarchar parameters, result sets of integer and text columns, row counts, errors) and keeps
// the SimWebLink database in an SQLite file through Mono.Data.Sqlite.
// Started as: mono SqlServer.exe [port (1433)] [database file (SimWebLink.sqlite)]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServer
{
    class Program
    {
        // SQL_Latin1_General_CP1_CI_AS
        static readonly byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static SqliteConnection db;

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? Convert.ToInt32(args[0]) : 1433;
            string file = args.Length > 1 ? args[1] : "SimWebLink.sqlite";
            bool create = !File.Exists(file);
            db = new SqliteConnection("Data Source=" + file);
            db.Open();
            if (create)
            {
                // the schema script's T-SQL types in SQLite's words
                string schema = new StreamReader(typeof(Program).Assembly.GetManifestResourceStream("SimWebLink.sql")).ReadToEnd();
                schema = schema.Replace("[dbo].", "").Replace("int IDENTITY(1,1)", "INTEGER").Replace("(max)", "");
                new SqliteCommand(schema, db).ExecuteNonQuery();
            }

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:{0}, database {1}", port, file);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)).Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                Stream stream = client.GetStream();
                int type;
                byte[] message;
                while ((message = ReadMessage(stream, out type)) != null)
                {
                    MemoryStream reply = new MemoryStream();
                    BinaryWriter w = new BinaryWriter(reply);
                    if (type == 0x12) Prelogin(w);
                    else if (type == 0x10) Login(w);
                    else if (type == 0x01) Run(w, Encoding.Unicode.GetString(message, BitConverter.ToInt32(message, 0), message.Length - BitConverter.ToInt32(message, 0)), new List<string>());
                    else if (type == 0x03) Rpc(w, message);
                    else Done(w, 0x20, 0);
                    Send(stream, reply.ToArray());
                }
            }
        }

        // one message: the payloads of packets up to the one marked end of message
        static byte[] ReadMessage(Stream stream, out int type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFull(stream, header)) return null;
                type = header[0];
                byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFull(stream, payload)) return null;
                message.Write(payload, 0, payload.Length);
            } while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        static bool ReadFull(Stream stream, byte[] buffer)
        {
            try
            {
                for (int n, read = 0; read < buffer.Length; read += n)
                    if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0) return false;
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        // a reply (packet type 4) in packets of the 4096 bytes the login announces
        static void Send(Stream stream, byte[] data)
        {
            int offset = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(4088, data.Length - offset);
                byte[] packet = new byte[n + 8];
                packet[0] = 4;
                packet[1] = (byte)(offset + n == data.Length ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[6] = id++;
                Buffer.BlockCopy(data, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < data.Length);
        }

        static void Prelogin(BinaryWriter w)
        {
            // VERSION (6 bytes at 11), ENCRYPTION (1 byte at 17) = 2: not supported
            w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 2 });
        }

        static void Login(BinaryWriter w)
        {
            // The login message is not read at all: the stub reports a change from master to
            // SimWebLink whatever database was asked for. SQL Server would switch to the requested
            // database or refuse the login.
            EnvChange(w, 1, "SimWebLink", "master");
            Token(w, 0xE3, t => { t.Write((byte)7); t.Write((byte)5); t.Write(collation); t.Write((byte)0); });
            Token(w, 0xAD, t => { t.Write((byte)1); t.Write(new byte[] { 0x74, 0, 0, 4 }); BVarChar(t, "SimWebLink"); t.Write(new byte[] { 15, 0, 0, 0 }); });
            EnvChange(w, 4, "4096", "4096");
            Done(w, 0, 0);
        }

        // sp_executesql: the statement, its declarations, then the values of the named parameters
        static void Rpc(BinaryWriter w, byte[] message)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(message));
            // Any RPC is treated as sp_executesql, and the procedure name or id after the headers
            // is skipped unread. SQL Server would run the procedure the request names.
            r.ReadBytes(r.ReadInt32() - 4);
            r.ReadBytes(6);
            List<string> values = new List<string>();
            while (r.BaseStream.Position < message.Length)
            {
                values.Add(Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)));
                r.ReadByte();
                if (r.ReadByte() != 0xE7)
                {
                    Error(w, "SQL Server stand-in: only nvarchar parameters are supported");
                    return;
                }
                bool plp = r.ReadUInt16() == 0xFFFF;
                r.ReadBytes(5);
                values.Add(plp ? ReadPlp(r) : ReadUs(r));
            }
            Run(w, values[1], values.GetRange(4, values.Count - 4));
        }

        static string ReadUs(BinaryReader r)
        {
            ushort length = r.ReadUInt16();
            return length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
        }

        static string ReadPlp(BinaryReader r)
        {
            if (r.ReadUInt64() == ulong.MaxValue) return null;
            MemoryStream value = new MemoryStream();
            for (int n; (n = r.ReadInt32()) > 0; ) value.Write(r.ReadBytes(n), 0, n);
            return Encoding.Unicode.GetString(value.ToArray());
        }

        // parameters: pairs of name and value
        static void Run(BinaryWriter w, string sql, List<string> parameters)
        {
            sql = Regex.Replace(sql, @"\[dbo\]\.", "", RegexOptions.IgnoreCase);
            Match top = Regex.Match(sql, @"^\s*Select\s+Top\s+(\d+)\s", RegexOptions.IgnoreCase);
            if (top.Success) sql = "Select " + sql.Substring(top.Length) + " Limit " + top.Groups[1].Value;

            MemoryStream result = new MemoryStream();
            BinaryWriter rw = new BinaryWriter(result);
            try
            {
                lock (db)
                {
                    SqliteCommand command = new SqliteCommand(sql, db);
                    for (int i = 0; i < parameters.Count; i += 2)
                        command.Parameters.AddWithValue(parameters[i], parameters[i + 1]);
                    // Only the reader's first result set is sent, while SQL Server answers a batch
                    // of several selects with one result set per statement.
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        long count = 0;
                        if (reader.FieldCount > 0)
                        {
                            bool[] integer = new bool[reader.FieldCount];
                            rw.Write((byte)0x81);
                            rw.Write((ushort)reader.FieldCount);
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                Type type = reader.GetFieldType(i);
                                integer[i] = type == typeof(long) || type == typeof(int);
                                rw.Write(0);
                                rw.Write((ushort)1);
                                // Each column goes out as either integer or text, so a float or
                                // date column reaches the client as strings, where SQL Server
                                // would send its own type.
                                if (integer[i]) rw.Write(new byte[] { 0x26, 8 });
                                else
                                {
                                    rw.Write((byte)0xE7);
                                    rw.Write((ushort)0xFFFF);
                                    rw.Write(collation);
                                }
                                BVarChar(rw, reader.GetName(i));
                            }
                            for (; reader.Read(); count++)
                            {
                                rw.Write((byte)0xD1);
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    object value = reader.GetValue(i);
                                    if (integer[i] && value is DBNull) rw.Write((byte)0);
                                    else if (integer[i])
                                    {
                                        rw.Write((byte)8);
                                        rw.Write(Convert.ToInt64(value));
                                    }
                                    else if (value is DBNull) rw.Write(ulong.MaxValue);
                                    else
                                    {
                                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                                        rw.Write((ulong)text.Length);
                                        if (text.Length > 0)
                                        {
                                            rw.Write(text.Length);
                                            rw.Write(text);
                                        }
                                        rw.Write(0);
                                    }
                                }
                            }
                        }
                        else count = reader.RecordsAffected;
                        Done(rw, 0x10, count);
                    }
                }
                w.Write(result.ToArray());
            }
            catch (SqliteException e)
            {
                Error(w, e.Message);
            }
        }

        static void Error(BinaryWriter w, string message)
        {
            Token(w, 0xAA, t =>
            {
                t.Write(50000);
                t.Write((byte)1);
                t.Write((byte)16);
                t.Write((ushort)message.Length);
                t.Write(Encoding.Unicode.GetBytes(message));
                BVarChar(t, "SimWebLink");
                BVarChar(t, "");
                t.Write(1);
            });
            Done(w, 0x02, 0);
        }

        static void Done(BinaryWriter w, ushort status, long count)
        {
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write((ushort)0);
            w.Write(count);
        }

        static void EnvChange(BinaryWriter w, byte type, string value, string oldValue)
        {
            Token(w, 0xE3, t => { t.Write(type); BVarChar(t, value); BVarChar(t, oldValue); });
        }

        static void Token(BinaryWriter w, byte token, Action<BinaryWriter> body)
        {
            MemoryStream content = new MemoryStream();
            body(new BinaryWriter(content));
            w.Write(token);
            w.Write((ushort)content.Length);
            w.Write(content.ToArray());
        }

        static void BVarChar(BinaryWriter w, string value)
        {
            w.Write((byte)value.Length);
            w.Write(Encoding.Unicode.GetBytes(value));
        }
    }
}
