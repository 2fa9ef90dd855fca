// Stand-in for SQL Server, which can't be had on these machines. It speaks just enough TDS on
// 127.0.0.1:1433 for System.Data.SqlClient: pre-login, login (the Integrated Security NTLM
// exchange is accepted unchecked), SQL batches and sp_executesql calls with NVARCHAR parameters.
// The SQL goes on to SQLite, one in-memory database per Initial Catalog, kept while it runs.
// Usage: SqlServer SCRIPT.sql ...  (each script is run on the catalog named after its file)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    class Program
    {
        static readonly Dictionary<string, SqliteConnection> Catalogs = new Dictionary<string, SqliteConnection>(StringComparer.OrdinalIgnoreCase);
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        // PRELOGIN answer: VERSION, ENCRYPTION = not supported, MARS = off, terminator, then their data.
        static readonly byte[] PreLogin = { 0, 0, 16, 0, 6, 1, 0, 22, 0, 1, 4, 0, 23, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2, 0 };

        static void Main(string[] args)
        {
            foreach (string script in args)
            {
                using (SqliteCommand cmd = Catalog(Path.GetFileNameWithoutExtension(script)).CreateCommand())
                {
                    cmd.CommandText = File.ReadAllText(script);
                    cmd.ExecuteNonQuery();
                }
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, 1433);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:1433");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static SqliteConnection Catalog(string name)
        {
            lock (Catalogs)
            {
                if (!Catalogs.TryGetValue(name, out SqliteConnection db))
                {
                    db = new SqliteConnection("Data Source=:memory:");
                    db.Open();
                    Catalogs[name] = db;
                }
                return db;
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                SqliteConnection db = null;
                try
                {
                    while (true)
                    {
                        byte[] msg = Read(stream, out byte type);
                        MemoryStream reply = new MemoryStream();
                        BinaryWriter w = new BinaryWriter(reply);
                        switch (type)
                        {
                            case 0x12:
                                // The same fixed answer goes back whatever the client asked for,
                                // so a client that requires encryption can't connect; SQL Server
                                // can negotiate TLS at this step.
                                w.Write(PreLogin);
                                break;
                            case 0x10:
                                // LOGIN7: the database name's offset and length stand at 68, the SSPI length at 80.
                                db = Catalog(Encoding.Unicode.GetString(msg, BitConverter.ToUInt16(msg, 68), BitConverter.ToUInt16(msg, 70) * 2));
                                if (BitConverter.ToUInt16(msg, 80) > 0)
                                    Challenge(w);
                                else
                                    LoginAck(w);
                                break;
                            case 0x11:
                                LoginAck(w);
                                break;
                            case 0x01:
                                SqliteCommand batch = db.CreateCommand();
                                batch.CommandText = Encoding.Unicode.GetString(msg, AllHeaders(msg), msg.Length - AllHeaders(msg));
                                Run(db, batch, w);
                                break;
                            case 0x03:
                                Rpc(db, msg, w);
                                break;
                            default:
                                Done(w, 0x20, 0);
                                break;
                        }
                        Send(stream, reply.ToArray());
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        static byte[] Read(Stream stream, out byte type)
        {
            MemoryStream msg = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                stream.ReadExactly(header);
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                stream.ReadExactly(body);
                msg.Write(body);
            } while ((header[1] & 1) == 0);
            type = header[0];
            return msg.ToArray();
        }

        static void Send(Stream stream, byte[] data)
        {
            int offset = 0;
            byte id = 1;
            do
            {
                // Packets are cut at 4096 bytes whatever packet size the client asked for at
                // login; SQL Server uses the size it agreed to.
                int size = Math.Min(4088, data.Length - offset);
                byte last = (byte)(offset + size == data.Length ? 1 : 0);
                stream.Write(new byte[] { 4, last, (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, id++, 0 });
                stream.Write(data, offset, size);
                offset += size;
            } while (offset < data.Length);
        }

        static int AllHeaders(byte[] msg)
        {
            return BitConverter.ToInt32(msg, 0);
        }

        // Answers the NTLM NEGOTIATE with a CHALLENGE inside a SPNEGO negTokenResp (accept-incomplete).
        static void Challenge(BinaryWriter w)
        {
            byte[] name = Encoding.Unicode.GetBytes("STANDIN");
            MemoryStream info = new MemoryStream();
            BinaryWriter infoWriter = new BinaryWriter(info);
            foreach (short id in new short[] { 2, 1 })
            {
                infoWriter.Write(id);
                infoWriter.Write((short)name.Length);
                infoWriter.Write(name);
            }
            infoWriter.Write(0);
            MemoryStream ntlm = new MemoryStream();
            BinaryWriter ntlmWriter = new BinaryWriter(ntlm);
            ntlmWriter.Write(Encoding.ASCII.GetBytes("NTLMSSP\0"));
            ntlmWriter.Write(2);
            ntlmWriter.Write((short)name.Length);
            ntlmWriter.Write((short)name.Length);
            ntlmWriter.Write(56);
            ntlmWriter.Write(0xE2898235);
            ntlmWriter.Write(Random.Shared.NextInt64());
            ntlmWriter.Write(0L);
            ntlmWriter.Write((short)info.Length);
            ntlmWriter.Write((short)info.Length);
            ntlmWriter.Write(56 + name.Length);
            ntlmWriter.Write(new byte[] { 6, 1, 0xB1, 0x1D, 0, 0, 0, 15 });
            ntlmWriter.Write(name);
            ntlmWriter.Write(info.ToArray());
            byte[] token = Der(0xA1, Der(0x30,
                Der(0xA0, Der(0x0A, new byte[] { 1 })),
                Der(0xA1, Der(0x06, new byte[] { 0x2B, 6, 1, 4, 1, 0x82, 0x37, 2, 2, 0x0A })),
                Der(0xA2, Der(0x04, ntlm.ToArray()))));
            w.Write((byte)0xED);
            w.Write((short)token.Length);
            w.Write(token);
        }

        static byte[] Der(byte tag, params byte[][] parts)
        {
            MemoryStream content = new MemoryStream();
            foreach (byte[] part in parts)
                content.Write(part);
            int length = (int)content.Length;
            MemoryStream der = new MemoryStream();
            der.WriteByte(tag);
            if (length < 128)
                der.WriteByte((byte)length);
            else
                der.Write(new byte[] { 0x82, (byte)(length >> 8), (byte)length });
            content.WriteTo(der);
            return der.ToArray();
        }

        static void LoginAck(BinaryWriter w)
        {
            w.Write((byte)0xE3);
            w.Write((short)8);
            w.Write((byte)7);
            w.Write((byte)5);
            w.Write(Collation);
            w.Write((byte)0);
            byte[] name = Encoding.Unicode.GetBytes("SQL Server stand-in");
            w.Write((byte)0xAD);
            w.Write((short)(10 + name.Length));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0, 0, 4 });
            w.Write((byte)(name.Length / 2));
            w.Write(name);
            w.Write(new byte[] { 16, 0, 0, 0 });
            Done(w, 0, 0);
        }

        // sp_executesql: after the procedure id come @stmt, @params, then the values, all NVARCHAR.
        static void Rpc(SqliteConnection db, byte[] msg, BinaryWriter w)
        {
            SqliteCommand cmd = db.CreateCommand();
            // The six bytes after the headers, the procedure id and option flags, are skipped
            // unread, so any RPC is run as sp_executesql; SQL Server runs the procedure that the
            // call names.
            int pos = AllHeaders(msg) + 6;
            for (int index = 0; pos < msg.Length; index++)
            {
                string name = Encoding.Unicode.GetString(msg, pos + 1, msg[pos] * 2);
                pos += 2 + msg[pos] * 2;
                if (msg[pos] != 0xE7)
                {
                    Error(w, "The stand-in takes only NVARCHAR parameters, not type 0x" + msg[pos].ToString("X2"));
                    Done(w, 2, 0);
                    return;
                }
                int length = BitConverter.ToUInt16(msg, pos + 8);
                object value = length == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(msg, pos + 10, length);
                pos += 10 + (length == 0xFFFF ? 0 : length);
                // The @params declaration at index 1 is dropped, so declared types go unchecked,
                // unlike SQL Server, which binds the values by them.
                if (index == 0)
                    cmd.CommandText = (string)value;
                else if (index > 1)
                    cmd.Parameters.AddWithValue(name, value);
            }
            Run(db, cmd, w);
        }

        static void Run(SqliteConnection db, SqliteCommand cmd, BinaryWriter w)
        {
            // All sessions on a catalog share one SQLite connection, so one client's open
            // transaction or temporary table is seen by every other client, which SQL Server would
            // keep per session.
            lock (db)
            {
                try
                {
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount > 0)
                                Rows(reader, w);
                        } while (reader.NextResult());
                        Done(w, (short)(reader.RecordsAffected < 0 ? 0 : 0x10), Math.Max(0, reader.RecordsAffected));
                    }
                }
                catch (Exception e)
                {
                    Error(w, e.Message);
                    Done(w, 2, 0);
                }
            }
        }

        // One result set: int columns go as 4-byte INT, the rest as NVARCHAR.
        static void Rows(SqliteDataReader reader, BinaryWriter w)
        {
            bool[] isInt = new bool[reader.FieldCount];
            w.Write((byte)0x81);
            w.Write((short)isInt.Length);
            for (int i = 0; i < isInt.Length; i++)
            {
                isInt[i] = reader.GetDataTypeName(i).ToUpperInvariant().Contains("INT");
                w.Write(0);
                w.Write((short)1);
                if (isInt[i])
                    w.Write(new byte[] { 0x26, 4 });
                else
                {
                    w.Write((byte)0xE7);
                    w.Write((short)8000);
                    w.Write(Collation);
                }
                w.Write((byte)reader.GetName(i).Length);
                w.Write(Encoding.Unicode.GetBytes(reader.GetName(i)));
            }
            long rows = 0;
            for (; reader.Read(); rows++)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < isInt.Length; i++)
                {
                    if (reader.IsDBNull(i))
                        w.Write(isInt[i] ? new byte[] { 0 } : new byte[] { 0xFF, 0xFF });
                    else if (isInt[i])
                    {
                        w.Write((byte)4);
                        // SQLite integers are cast to 32 bits, so a value outside the int range
                        // comes out changed; SQL Server would send a BIGINT column at full width.
                        w.Write((int)reader.GetInt64(i));
                    }
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
                        w.Write((short)text.Length);
                        w.Write(text);
                    }
                }
            }
            Done(w, 0x11, rows);
        }

        static void Error(BinaryWriter w, string message)
        {
            w.Write((byte)0xAA);
            w.Write((short)(14 + message.Length * 2));
            // Every error goes out as number 50000, state 1, severity 16, where SQL Server sends
            // the number and severity of the error that actually occurred.
            w.Write(50000);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((short)message.Length);
            w.Write(Encoding.Unicode.GetBytes(message));
            w.Write((short)0);
            w.Write(0);
        }

        static void Done(BinaryWriter w, short status, long rows)
        {
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write((short)0);
            w.Write(rows);
        }
    }
}
