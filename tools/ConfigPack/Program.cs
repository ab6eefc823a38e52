/*
 * Converts each table listed in Tables into one binary file. Main reads the tab-separated files in
 * that fixed order and writes each table's non-empty rows through a BinaryWriter into an in-memory
 * buffer. The destination file is written only after every table has been converted. If a row has
 * the wrong number of cells, a column type is unknown or a value fails to parse, Main reports the
 * file and 1-based line and returns 1 without writing any output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

// Packs data/config/<Table>.tsv (line 1 column types, line 2 column names, then rows) into
// Config.data: a 4-byte header, then per table an int32 row count and the rows field by field.
class Program
{
    // ConfigManager.Deserialize's order.
    static readonly string[] Tables =
    {
        "Achievement", "CharacterArchive", "CommonPool", "ConditionInfo", "DeadPanel", "Effect", "GameResult",
        "Gift", "InventoryInfo", "CharacterDoubt", "CharacterLove", "DoubtJump", "PhotoAlbum", "Qte", "Rank",
        "SequenceEffect", "DialogueContent", "Task", "UIPrefab", "PhoneCharacterInfo", "PhoneCharacterMoment",
        "PhoneOther", "LanguageItem", "LanguageType", "LanguageImg", "MovieClip", "SelectItemClip",
        "CharacterCard", "MiniGame", "MusicGame", "MusicGame_Easy", "MusicGameCheckDatas", "GoldGame",
        "ColorFillingGame",
    };

    static int Main(string[] args)
    {
        // Both defaults are relative paths, so running without arguments depends on the working
        // directory.
        string src = args.Length > 0 ? args[0] : "data/config";
        string dst = args.Length > 1 ? args[1] : "StreamingAssets/Config/Config.data";
        var mem = new MemoryStream();
        var w = new BinaryWriter(mem);
        // The header is a single int32 zero, and nothing rewrites it later.
        w.Write(0);
        foreach (string table in Tables)
        {
            string file = Path.Combine(src, table + ".tsv");
            string[] lines = File.ReadAllText(file, Encoding.UTF8).Replace("\r", "").Split('\n');
            // Only the type line is used; the column-name line is never read.
            string[] types = lines[0].Split('\t');
            var rows = new List<int>();
            // Starting at index 2 skips both header lines. Blank lines, including the one left by
            // a trailing newline, are dropped so that the count written first matches the rows
            // emitted.
            for (int i = 2; i < lines.Length; i++)
            {
                if (lines[i] != "")
                {
                    rows.Add(i);
                }
            }
            w.Write(rows.Count);
            foreach (int i in rows)
            {
                string[] cells = lines[i].Split('\t');
                if (cells.Length != types.Length)
                {
                    Console.Error.WriteLine($"{file}:{i + 1}: {cells.Length} cells, {types.Length} columns");
                    return 1;
                }
                try
                {
                    for (int c = 0; c < cells.Length; c++)
                    {
                        string v = cells[c];
                        switch (types[c])
                        {
                            case "int": w.Write(int.Parse(v, CultureInfo.InvariantCulture)); break;
                            case "float": w.Write(float.Parse(v, CultureInfo.InvariantCulture)); break;
                            // "1" gives true and "0" gives false; other text goes to bool.Parse,
                            // so "True" passes and "yes" throws a FormatException.
                            case "bool": w.Write(v == "1" || v != "0" && bool.Parse(v)); break;
                            case "string":
                                // Strings are written as an int32 byte count followed by UTF-8
                                // bytes, not with BinaryWriter's own length prefix.
                                byte[] b = Encoding.UTF8.GetBytes(v);
                                w.Write(b.Length);
                                w.Write(b);
                                break;
                            default:
                                Console.Error.WriteLine($"{file}: unknown type {types[c]}");
                                return 1;
                        }
                    }
                }
                catch (FormatException e)
                {
                    Console.Error.WriteLine($"{file}:{i + 1}: {e.Message}");
                    return 1;
                }
            }
            Console.WriteLine($"{table}: {rows.Count}");
        }
        // GetFullPath ensures that a bare file name still has a parent directory to create.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dst)));
        File.WriteAllBytes(dst, mem.ToArray());
        return 0;
    }
}
