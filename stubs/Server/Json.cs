// Stand-in for the game's servers: JSON helpers for the stand-in's data files and HTTP replies.
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace StandIn
{
    static class Json
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        public static T Read<T>(string text)
        {
            return JsonSerializer.Deserialize<T>(text, Options);
        }

        public static string Write(object o)
        {
            return JsonSerializer.Serialize(o, o.GetType(), Options);
        }

        /// <summary>Writes through a temporary file so a crash never leaves half a file.</summary>
        public static void WriteFile(string path, object o)
        {
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, Write(o));
            File.Move(tmp, path, true);
        }
    }
}
