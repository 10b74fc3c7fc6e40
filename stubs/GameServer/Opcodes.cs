// Stand-in for the game server's protocol tables: opcode names and text tags, read from the game's own enums.
using System;
using System.Text;

namespace GameServer
{
    /// <summary>
    /// Resolves message names to numbers and back with the game's enums (ObneTra.C2SProtocol,
    /// ObneTra.S2CProtocol, ObneTra.TextProtocolDataType), found by reflection in the Game
    /// assembly because C2SProtocol is internal. Numbers are accepted wherever a name is.
    /// </summary>
    public static class Opcodes
    {
        private static readonly Type c2s = FindEnum("ObneTra.C2SProtocol");
        private static readonly Type s2c = FindEnum("ObneTra.S2CProtocol");
        private static readonly Type tags = FindEnum("ObneTra.TextProtocolDataType");

        public static readonly int C2STextProtocol = C2S("C2S_TextProtocol");
        public static readonly int C2SPing = C2S("C2S_Ping");
        public static readonly int S2CTextProtocol = S2C("S2C_TextProtocol");
        public static readonly int S2CPing = S2C("S2C_Ping");

        public static int C2S(string token)
        {
            return Resolve(c2s, token);
        }

        public static int S2C(string token)
        {
            return Resolve(s2c, token);
        }

        /// <summary>Tag byte of a text item: "TPDT_Integer", "TPDT_Float" or "TPDT_String".</summary>
        public static byte TextTag(string name)
        {
            return (byte)Resolve(tags, name);
        }

        /// <summary>
        /// The key of a message: the text-protocol name for a text message, else the opcode's
        /// name in the given direction (or its number when the enum has no such value).
        /// </summary>
        public static string Describe(byte[] message, bool fromClient)
        {
            if (message.Length == 0)
            {
                return "(empty)";
            }
            int opcode = message[0];
            if (opcode == (fromClient ? C2STextProtocol : S2CTextProtocol))
            {
                string name = TextName(message);
                if (name != null)
                {
                    return name;
                }
            }
            string known = Enum.GetName(fromClient ? c2s : s2c, Enum.ToObject(fromClient ? c2s : s2c, opcode));
            return known != null ? known : opcode.ToString();
        }

        /// <summary>
        /// Name of a text message, laid out the same both ways:
        /// [opcode][i16 length][u8 tag][i32 name length][UTF-8 name]... Null if malformed.
        /// </summary>
        public static string TextName(byte[] message)
        {
            if (message.Length < 8)
            {
                return null;
            }
            int length = BitConverter.ToInt32(message, 4);
            if (length < 0 || 8 + length > message.Length)
            {
                return null;
            }
            return Encoding.UTF8.GetString(message, 8, length);
        }

        private static int Resolve(Type type, string token)
        {
            int number;
            if (int.TryParse(token, out number))
            {
                return number;
            }
            object value;
            if (!Enum.TryParse(type, token, false, out value) || !Enum.IsDefined(type, value))
            {
                throw new FormatException("unknown " + type.Name + " name: " + token);
            }
            return Convert.ToInt32(value);
        }

        private static Type FindEnum(string name)
        {
            Type type = Type.GetType(name + ", Game");
            if (type == null)
            {
                throw new InvalidOperationException(name + " not found: the Game assembly must sit next to the server");
            }
            return type;
        }
    }
}
