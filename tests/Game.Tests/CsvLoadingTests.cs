/*
 * Checks that CSV text becomes model objects or string dictionaries. CsvBaseLoader.ReadCsvString
 * reads the header row and renames and converts the columns listed in a CsvColumn map. It passes
 * every other column through under its header name and hands each finished row to the callback.
 */
using System.Collections.Generic;
using Xunit;

// Configuration rows come from CSV text through CsvBaseLoader and CsvColumn (the game's table loading).
public class CsvLoadingTests
{
    [Fact]
    public void RowsAreMappedOntoTheModelThroughColumnNamesAndTransforms()
    {
        // Two data rows: "abc" is no integer, so the second row's fontSize is expected to stay 0,
        // and its empty last field leaves strokeEffectDistance unset. The trailing newline adds no
        // third row.
        var csv = "code,size,fontId,strokeEffectDistance\ntitle,24,2,1.5|-2\nbody,abc,1,\n";
        // Only listed headers are converted: size becomes fontSize, and fontId keeps its name.
        // Code and strokeEffectDistance fall through unlisted; the latter is expected to split
        // "1.5|-2" into x 1.5 and y -2.
        var columns = new Dictionary<string, CsvColumn>
        {
            { "size", new CsvColumn("fontSize", CsvColumn.ToInt32) },
            { "fontId", new CsvColumn(CsvColumn.ToInt32) },
        };
        var styles = new List<TextStyle>();

        new CsvBaseLoader().ReadCsvString<TextStyle>(csv, columns, styles.Add);

        Assert.Equal(2, styles.Count);
        Assert.Equal("title", styles[0].code);
        Assert.Equal(24, styles[0].fontSize);
        Assert.Equal(2, styles[0].fontId);
        Assert.Equal(1.5f, styles[0].strokeEffectDistance.x);
        Assert.Equal(-2f, styles[0].strokeEffectDistance.y);
        Assert.Equal(0, styles[1].fontSize);
    }

    [Fact]
    public void UnmatchedColumnsPassThroughAsTextIntoDictionaryRows()
    {
        var rows = new List<Dictionary<string, string>>();

        // The quoted field keeps its comma, and the unlisted text column keeps its header as the
        // key.
        new CsvBaseLoader().ReadCsvString<Dictionary<string, string>>("key,text\nBTN_01,\"OK, go\"\n",
            new Dictionary<string, CsvColumn> { { "key", new CsvColumn("id") } }, rows.Add);

        Assert.Single(rows);
        Assert.Equal("BTN_01", rows[0]["id"]);
        Assert.Equal("OK, go", rows[0]["text"]);
    }

    [Fact]
    public void AnEmptyGridHandsNothingOn()
    {
        var rows = new List<TextStyle>();

        new CsvBaseLoader().ReadCsvString<TextStyle>("", new Dictionary<string, CsvColumn>(), rows.Add);

        Assert.Empty(rows);
    }
}
