// Stand-in for the game server's logic: a reply script parsed into canned answers (the server itself has no game rules).
//
// Script syntax: plain text, one directive per line; '#' starts a comment (outside double quotes,
// at the start of a line or after a blank). Names are the game's enum names; a number is accepted
// wherever a name is.
//
//   on C2S_Login                      a block answering the binary request with this opcode
//   on text C2S_GetActionNoticeInfo   a block answering the C2S_TextProtocol request of this name
//   on C2S_UseGoldMoney i16 3         a block answering only the requests whose fields start with
//                                     these typed values (text: items, "on text NAME int 3"); where
//                                     several blocks fit, those with the longest such start answer
//     send S2C_Login u8 1 u8 0        one S2C message: the opcode, then typed fields in order
//     text S2C_GetActionNoticeInfo int 0
//                                     one S2C_TextProtocol message: the name, then items
//     drop                            close this client's connection after the block's messages
//   ping 20                           send S2C_Ping to every client every 20 s (1..59)
//   http GET /client.php {"Status":1} answer an HTTP request: method, path (query ignored), then the
//                                     rest of the line is the body, sent as is
//
// A block runs from its "on" line to the next "on", "ping" or "http" line. Several blocks for one
// request (or several "http" lines for one method and path) are used in turn: the first request
// gets the first, the second the second, and the last one repeats. The turn is counted over the
// whole server run, across connections. A request with no block gets no reply.
//
// Field types of "send":
//   u8 i8 u16 i16 u32 i32   an integer, little-endian (decimal, or hex with 0x)
//   f32                     a float
//   str<N>                  a string as UTF-8 zero-padded to N bytes (str64, str128, ...)
//   s16 s32                 a string as i16 / i32 byte count, then UTF-8
//   bytes                   raw bytes in hex, e.g. bytes 00ff10
// Item types of "text": int N, float F, string S.
// Strings are one token, or double-quoted with \" and \\ escapes ("" is the empty string).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace GameServer
{
    /// <summary>The messages of one "on" block.</summary>
    public sealed class ReplyBlock
    {
        public readonly List<byte[]> Messages = new List<byte[]>();
        public bool Drop;
        /// <summary>The bytes the request's fields must start with (empty: any request).</summary>
        public byte[] Match;
    }

    public sealed class ReplyScript
    {
        /// <summary>Blocks by request key: the opcode number for binary requests, "text NAME" for text ones.</summary>
        private readonly Dictionary<string, List<ReplyBlock>> blocks = new Dictionary<string, List<ReplyBlock>>();
        /// <summary>HTTP bodies by "METHOD /path".</summary>
        private readonly Dictionary<string, List<string>> http = new Dictionary<string, List<string>>();
        private readonly Dictionary<string, int> turns = new Dictionary<string, int>();

        public int PingSeconds;

        public static ReplyScript Load(string path)
        {
            return Parse(File.ReadAllText(path));
        }

        public static ReplyScript Parse(string text)
        {
            ReplyScript script = new ReplyScript();
            ReplyBlock block = null;
            string[] lines = text.Replace("\r", "").Split('\n');
            for (int i = 0; i < lines.Length; ++i)
            {
                string line = StripComment(lines[i]).Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                try
                {
                    List<string> tokens = Tokenize(line);
                    switch (tokens[0])
                    {
                        case "on":
                            block = new ReplyBlock();
                            Add(script.blocks, BlockKey(tokens, block), block);
                            break;
                        case "send":
                        case "text":
                            if (block == null)
                            {
                                throw new FormatException("\"" + tokens[0] + "\" outside an \"on\" block");
                            }
                            block.Messages.Add(BuildMessage(tokens));
                            break;
                        case "drop":
                            if (block == null)
                            {
                                throw new FormatException("\"drop\" outside an \"on\" block");
                            }
                            block.Drop = true;
                            break;
                        case "ping":
                            block = null;
                            script.PingSeconds = ParsePing(tokens);
                            break;
                        case "http":
                            block = null;
                            string[] parts = line.Split(new char[] { ' ', '\t' }, 4, StringSplitOptions.RemoveEmptyEntries);
                            if (parts.Length < 3)
                            {
                                throw new FormatException("usage: http METHOD /path body");
                            }
                            Add(script.http, parts[1].ToUpperInvariant() + " " + parts[2], parts.Length > 3 ? parts[3].Trim() : "");
                            break;
                        default:
                            throw new FormatException("unknown directive \"" + tokens[0] + "\"");
                    }
                }
                catch (FormatException e)
                {
                    throw new FormatException("script line " + (i + 1) + ": " + e.Message);
                }
            }
            return script;
        }

        /// <summary>
        /// Builds one S2C message from a "send ..." or "text ..." line (as typed on the console's
        /// "push" command). Throws FormatException on a bad line.
        /// </summary>
        public static byte[] BuildMessage(string line)
        {
            return BuildMessage(Tokenize(StripComment(line).Trim()));
        }

        /// <summary>
        /// The next block for a request key and the request's fields (after the opcode, or after a
        /// text request's name), or null when no block of the script fits.
        /// </summary>
        public ReplyBlock NextBlock(string key, byte[] fields)
        {
            lock (turns)
            {
                List<ReplyBlock> list;
                if (!blocks.TryGetValue(key, out list))
                {
                    return null;
                }
                int longest = -1;
                foreach (ReplyBlock block in list)
                {
                    if (block.Match.Length > longest && Starts(fields, block.Match))
                    {
                        longest = block.Match.Length;
                    }
                }
                List<ReplyBlock> fit = list.FindAll(block => block.Match.Length == longest && Starts(fields, block.Match));
                return fit.Count == 0 ? null : fit[NextTurn(key + " " + Convert.ToHexString(fit[0].Match), fit.Count)];
            }
        }

        private static bool Starts(byte[] fields, byte[] match)
        {
            return fields.Length >= match.Length && fields.AsSpan(0, match.Length).SequenceEqual(match);
        }

        /// <summary>The next body for an HTTP method and path (no query), or null.</summary>
        public string NextHttpBody(string method, string path)
        {
            lock (turns)
            {
                string key = method.ToUpperInvariant() + " " + path;
                List<string> list;
                return http.TryGetValue(key, out list) ? list[NextTurn("http " + key, list.Count)] : null;
            }
        }

        public static string BinaryKey(int opcode)
        {
            return opcode.ToString(CultureInfo.InvariantCulture);
        }

        public static string TextKey(string name)
        {
            return "text " + name;
        }

        private int NextTurn(string key, int count)
        {
            int turn;
            turns.TryGetValue(key, out turn);
            turns[key] = turn + 1;
            return Math.Min(turn, count - 1);
        }

        private static string BlockKey(List<string> tokens, ReplyBlock block)
        {
            bool text = tokens.Count > 2 && tokens[1] == "text";
            int first = text ? 3 : 2;
            if (tokens.Count < first || (tokens.Count - first) % 2 != 0)
            {
                throw new FormatException("usage: on C2S_NAME [fields...] | on text C2S_NAME [items...]");
            }
            MemoryStream match = new MemoryStream();
            for (int i = first; i < tokens.Count; i += 2)
            {
                if (text)
                {
                    WriteItem(match, tokens[i], tokens[i + 1]);
                }
                else
                {
                    WriteField(match, tokens[i], tokens[i + 1]);
                }
            }
            block.Match = match.ToArray();
            return text ? TextKey(tokens[2]) : BinaryKey(Opcodes.C2S(tokens[1]));
        }

        private static int ParsePing(List<string> tokens)
        {
            int seconds;
            if (tokens.Count != 2 || !int.TryParse(tokens[1], out seconds) || seconds < 1 || seconds > 59)
            {
                throw new FormatException("usage: ping N (1..59 seconds)");
            }
            return seconds;
        }

        private static byte[] BuildMessage(List<string> tokens)
        {
            if (tokens.Count < 2 || (tokens[0] != "send" && tokens[0] != "text"))
            {
                throw new FormatException("expected: send S2C_NAME fields... | text S2C_NAME items...");
            }
            if (tokens.Count % 2 != 0)
            {
                throw new FormatException("each field needs a type and a value");
            }
            MemoryStream output = new MemoryStream();
            if (tokens[0] == "send")
            {
                output.WriteByte(Opcode(Opcodes.S2C(tokens[1])));
                for (int i = 2; i < tokens.Count; i += 2)
                {
                    WriteField(output, tokens[i], tokens[i + 1]);
                }
                return output.ToArray();
            }

            // [S2C_TextProtocol][i16 payload length][u8 string tag][i32 name length][name][items],
            // as ProtocolEvent.onTextProtocol reads it; the length counts from the tag on.
            output.Write(new byte[3], 0, 3);
            output.WriteByte(Opcodes.TextTag("TPDT_String"));
            WriteText(output, 4, tokens[1]);
            for (int i = 2; i < tokens.Count; i += 2)
            {
                WriteItem(output, tokens[i], tokens[i + 1]);
            }
            byte[] message = output.ToArray();
            message[0] = Opcode(Opcodes.S2CTextProtocol);
            Array.Copy(BitConverter.GetBytes(checked((short)(message.Length - 3))), 0, message, 1, 2);
            return message;
        }

        private static byte Opcode(int value)
        {
            if (value < 0 || value > 255)
            {
                throw new FormatException("opcode " + value + " is not a byte");
            }
            return (byte)value;
        }

        private static void WriteField(MemoryStream output, string type, string value)
        {
            switch (type)
            {
                case "u8": output.WriteByte((byte)Integer(value, 0, byte.MaxValue)); return;
                case "i8": output.WriteByte((byte)(sbyte)Integer(value, sbyte.MinValue, sbyte.MaxValue)); return;
                case "u16": Write(output, BitConverter.GetBytes((ushort)Integer(value, 0, ushort.MaxValue))); return;
                case "i16": Write(output, BitConverter.GetBytes((short)Integer(value, short.MinValue, short.MaxValue))); return;
                case "u32": Write(output, BitConverter.GetBytes((uint)Integer(value, 0, uint.MaxValue))); return;
                case "i32": Write(output, BitConverter.GetBytes((int)Integer(value, int.MinValue, int.MaxValue))); return;
                case "f32": Write(output, BitConverter.GetBytes(Float(value))); return;
                case "s16": WriteText(output, 2, value); return;
                case "s32": WriteText(output, 4, value); return;
                case "bytes": Write(output, Convert.FromHexString(value)); return;
            }
            int size;
            if (type.StartsWith("str") && int.TryParse(type.Substring(3), out size) && size > 0)
            {
                byte[] text = Encoding.UTF8.GetBytes(value);
                if (text.Length > size)
                {
                    throw new FormatException("\"" + value + "\" is longer than " + size + " bytes");
                }
                byte[] slot = new byte[size];
                Array.Copy(text, slot, text.Length);
                Write(output, slot);
                return;
            }
            throw new FormatException("unknown field type \"" + type + "\"");
        }

        private static void WriteItem(MemoryStream output, string type, string value)
        {
            switch (type)
            {
                case "int":
                    output.WriteByte(Opcodes.TextTag("TPDT_Integer"));
                    Write(output, BitConverter.GetBytes((int)Integer(value, int.MinValue, int.MaxValue)));
                    return;
                case "float":
                    output.WriteByte(Opcodes.TextTag("TPDT_Float"));
                    Write(output, BitConverter.GetBytes(Float(value)));
                    return;
                case "string":
                    output.WriteByte(Opcodes.TextTag("TPDT_String"));
                    WriteText(output, 4, value);
                    return;
            }
            throw new FormatException("unknown text item type \"" + type + "\" (int, float, string)");
        }

        /// <summary>Byte count as i16 (prefix 2) or i32 (prefix 4), then the UTF-8 bytes.</summary>
        private static void WriteText(MemoryStream output, int prefix, string value)
        {
            byte[] text = Encoding.UTF8.GetBytes(value);
            Write(output, prefix == 2 ? BitConverter.GetBytes(checked((short)text.Length)) : BitConverter.GetBytes(text.Length));
            Write(output, text);
        }

        private static void Write(MemoryStream output, byte[] bytes)
        {
            output.Write(bytes, 0, bytes.Length);
        }

        private static long Integer(string value, long min, long max)
        {
            long number;
            bool ok = value.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? long.TryParse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out number)
                : long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
            if (!ok || number < min || number > max)
            {
                throw new FormatException("\"" + value + "\" is not an integer in " + min + ".." + max);
            }
            return number;
        }

        private static float Float(string value)
        {
            float number;
            if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException("\"" + value + "\" is not a number");
            }
            return number;
        }

        private static void Add<T>(Dictionary<string, List<T>> table, string key, T item)
        {
            List<T> list;
            if (!table.TryGetValue(key, out list))
            {
                list = new List<T>();
                table[key] = list;
            }
            list.Add(item);
        }

        /// <summary>Cuts a '#' comment that starts a line or follows a blank, outside quotes.</summary>
        private static string StripComment(string line)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; ++i)
            {
                char c = line[i];
                if (quoted && c == '\\')
                {
                    ++i;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == '#' && !quoted && (i == 0 || char.IsWhiteSpace(line[i - 1])))
                {
                    return line.Substring(0, i);
                }
            }
            return line;
        }

        /// <summary>Splits on blanks; a double-quoted token may hold blanks, \" and \\.</summary>
        private static List<string> Tokenize(string line)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i]))
                {
                    ++i;
                    continue;
                }
                StringBuilder token = new StringBuilder();
                if (line[i] == '"')
                {
                    ++i;
                    while (i < line.Length && line[i] != '"')
                    {
                        if (line[i] == '\\' && i + 1 < line.Length)
                        {
                            ++i;
                        }
                        token.Append(line[i]);
                        ++i;
                    }
                    if (i >= line.Length)
                    {
                        throw new FormatException("unterminated string");
                    }
                    ++i;
                }
                else
                {
                    while (i < line.Length && !char.IsWhiteSpace(line[i]))
                    {
                        token.Append(line[i]);
                        ++i;
                    }
                }
                tokens.Add(token.ToString());
            }
            return tokens;
        }
    }
}
