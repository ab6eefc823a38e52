/*
 * Checks the config data in two ways. One test boots a game and, for each TSV in data/config,
 * reads the table manager named after the file plus CfgMgr. It compares the manager's Dict with
 * the file: first the key count, then every cell of every row against the row object's field named
 * in the header line. The other test writes binary values with BinaryWriter, reads them back
 * through DynamicPacket and checks the list-splitting helpers.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

public class ConfigTests
{
    /// <summary>
    /// CallerFilePath fills in this source file's path at compile time; the two GetDirectoryName
    /// calls climb from the file to the folder above tests.
    /// </summary>
    static string Root([System.Runtime.CompilerServices.CallerFilePath] string file = "") => Path.GetDirectoryName(Path.GetDirectoryName(file));

    /// <summary>Boots the game and compares every table with its data/config TSV, cell by cell.</summary>
    [Fact]
    public void BootLoadsEveryTableWithTheRowsOfItsTsv()
    {
        using var run = new GameRun();
        run.Do("wait 1");
        foreach (string file in Directory.GetFiles(Path.Combine(Root(), "data", "config"), "*.tsv"))
        {
            string[] lines = File.ReadAllLines(file).Where(l => l != "").ToArray();
            string[] names = lines[1].Split('\t');
            var manager = run.Static(Path.GetFileNameWithoutExtension(file) + "CfgMgr", "Instance");
            var dict = (IDictionary)manager.GetType().GetProperty("Dict").GetValue(manager);
            // Each key is counted once, so a TSV with a repeated id still matches a Dict that
            // holds one entry for it.
            Assert.Equal(lines.Skip(2).Select(l => l.Split('\t')[0]).Distinct().Count(), dict.Count);
            foreach (string line in lines.Skip(2))
            {
                string[] cells = line.Split('\t');
                object row = dict[int.Parse(cells[0])];
                for (int c = 0; c < cells.Length; c++)
                {
                    object value = row.GetType().GetField(names[c]).GetValue(row);
                    string expected = cells[c];
                    // Lists are joined with & and bools are written as 1 or 0, so a list of 3 and
                    // 4 compares as "3&4".
                    string actual = value is IList list
                        ? string.Join("&", list.Cast<object>().Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)))
                        : value is bool b ? (b ? "1" : "0") : Convert.ToString(value, CultureInfo.InvariantCulture);
                    // Floats are compared as numbers, so "1.50" in the file matches 1.5f.
                    if (value is float f)
                    {
                        Assert.Equal(float.Parse(expected, CultureInfo.InvariantCulture), f);
                    }
                    else
                    {
                        Assert.True(expected == actual || expected == "true" && actual == "1" || expected == "false" && actual == "0",
                            $"{Path.GetFileName(file)} row {cells[0]} {names[c]}: '{expected}' read as '{actual}'");
                    }
                }
            }
        }
    }

    [Fact]
    public void PacketReadsLittleEndianFieldsAndSplitsLists()
    {
        var bytes = new MemoryStream();
        var w = new BinaryWriter(bytes);
        // BinaryWriter writes little-endian values and a bool as one byte. The 0 is an empty
        // string's int length, and the text follows as an int byte count plus UTF-8 bytes, not in
        // BinaryWriter's own string format.
        w.Write(-7);
        w.Write(1.5f);
        w.Write(true);
        w.Write(0);
        byte[] text = Encoding.UTF8.GetBytes("日本 3&4");
        w.Write(text.Length);
        w.Write(text);
        var packet = new DynamicPacket(bytes.ToArray());
        Assert.Equal(-7, packet.PackReadInt32());
        Assert.Equal(1.5f, packet.PackReadFloat());
        Assert.True(packet.PackReadBoolean());
        Assert.Equal("", packet.PackReadString());
        Assert.Equal("日本 3&4", packet.PackReadString());
        // An empty input gives no ints, while a trailing & gives an empty last string.
        Assert.Empty(SheetGenCommonFunc.GetListInt("", '&'));
        Assert.Equal(new[] { 3, 4 }, SheetGenCommonFunc.GetListInt("3&4", '&'));
        Assert.Equal(new[] { "a", "" }, SheetGenCommonFunc.GetListString("a&", '&'));
    }
}
