// Stand-in for the game server's copy of the game data tables: it reads the same binary tables the
// client reads (StreamingAssets/Table/<Name>.bytes, column layout from Resources/TableRes.txt), so
// prices, rewards and error codes agree with what the client shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace StandIn
{
    /// <summary>One table row, by column name.</summary>
    sealed class Row : Dictionary<string, object>
    {
        public string Table;

        public int I(string col)
        {
            object v;
            return TryGetValue(col, out v) && v is int ? (int)v : 0;
        }

        public float F(string col)
        {
            object v;
            return TryGetValue(col, out v) && v is float ? (float)v : 0f;
        }

        public string S(string col)
        {
            object v;
            return TryGetValue(col, out v) && v is string ? (string)v : string.Empty;
        }

        /// <summary>A "[a,b,c]" list column as ints.</summary>
        public List<int> List(string col)
        {
            return S(col).Trim('[', ']').Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(s => { int n; return int.TryParse(s, out n) ? n : 0; }).ToList();
        }
    }

    static class Tables
    {
        static readonly Dictionary<string, List<Row>> tables = new Dictionary<string, List<Row>>();

        public static void Load(string tableDir, string schemaPath)
        {
            if (!File.Exists(schemaPath) || !Directory.Exists(tableDir))
            {
                Log.Line("tables: no schema or table folder (" + schemaPath + ", " + tableDir + ")");
                return;
            }
            string name = null;
            var cols = new List<KeyValuePair<string, string>>();
            foreach (string raw in File.ReadAllLines(schemaPath))
            {
                string line = raw.Trim();
                Match m;
                if ((m = Regex.Match(line, @"^struct\s+(\w+)")).Success)
                {
                    name = m.Groups[1].Value;
                    cols = new List<KeyValuePair<string, string>>();
                }
                else if (line.StartsWith("}") && name != null)
                {
                    string file = Path.Combine(tableDir, name + ".bytes");
                    if (File.Exists(file)) tables[name] = Read(File.ReadAllBytes(file), cols, name);
                    name = null;
                }
                else if (name != null && (m = Regex.Match(line, @"^(int|float|string)\s+(\w+)\s*;")).Success)
                {
                    cols.Add(new KeyValuePair<string, string>(m.Groups[2].Value, m.Groups[1].Value));
                }
            }
            Log.Line("tables: " + tables.Count + " loaded from " + tableDir);
        }

        static List<Row> Read(byte[] data, List<KeyValuePair<string, string>> cols, string table)
        {
            var rows = new List<Row>();
            using (var r = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
            {
                int count = r.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    var row = new Row { Table = table };
                    foreach (var c in cols)
                        row[c.Key] = c.Value == "int" ? r.ReadInt32() : c.Value == "float" ? r.ReadSingle() : (object)r.ReadString();
                    rows.Add(row);
                }
            }
            return rows;
        }

        public static List<Row> Rows(string table)
        {
            List<Row> rows;
            return tables.TryGetValue(table, out rows) ? rows : new List<Row>();
        }

        /// <summary>First row whose int column equals value, or null.</summary>
        public static Row Find(string table, string col, int value)
        {
            return Rows(table).FirstOrDefault(r => r.I(col) == value);
        }

        /// <summary>
        /// The code the server sends in "info" for an error table entry, found by the code itself;
        /// the client shows the table's text for it. Falls back to the code as given.
        /// </summary>
        public static string Error(int code)
        {
            Row r = Rows("ErrorCodeTable").FirstOrDefault(x => x.S("code") == code.ToString());
            return r != null ? r.S("code") : code.ToString();
        }
    }
}
