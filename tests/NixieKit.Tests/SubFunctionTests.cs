/*
 * Tests SubFunction's CSV conversion in both directions with xUnit: splitting one line into
 * trimmed, unquoted fields, and joining fields into a fully quoted line. On bad input the methods
 * are expected to return -1 and give empty or partial output.
 */
using NixieKit;
using Xunit;

public class SubFunctionTests
{
    [Fact]
    public void CsvToStringArray_SplitsQuotedAndPlainFields()
    {
        // The blanks around the quoted field are trimmed, and the doubled quote inside it becomes
        // a single quote, giving b"c.
        int ret = SubFunction.CsvToStringArray("a, \"b\"\"c\" ,d", out string[] fields, out int count);

        Assert.Equal(0, ret);
        Assert.Equal(3, count);
        Assert.Equal(new[] { "a", "b\"c", "d" }, fields);
    }

    [Fact]
    public void CsvToStringArray_TrimsBlanksAndStopsAtNewline()
    {
        Assert.Equal(0, SubFunction.CsvToStringArray("a \t,b\r\n", out string[] trimmed, out _));
        Assert.Equal(new[] { "a", "b" }, trimmed);

        // Only the text before the first newline is split, so the fields c and d are dropped.
        Assert.Equal(0, SubFunction.CsvToStringArray("a,b\nc,d", out string[] firstLine, out _));
        Assert.Equal(new[] { "a", "b" }, firstLine);

        // A trailing comma adds an empty last field, making the count 2 rather than 1.
        Assert.Equal(0, SubFunction.CsvToStringArray("a,", out string[] trailing, out int count));
        Assert.Equal(2, count);
        Assert.Equal(new[] { "a", "" }, trailing);
    }

    [Theory]
    [InlineData("a,\"b")]
    [InlineData(null)]
    public void CsvToStringArray_FailsOnUnclosedQuoteOrNull(string text)
    {
        int ret = SubFunction.CsvToStringArray(text, out string[] fields, out int count);

        Assert.Equal(-1, ret);
        Assert.Null(fields);
        Assert.Equal(0, count);
    }

    [Fact]
    public void StringArrayToCsv_QuotesEveryField()
    {
        int ret = SubFunction.StringArrayToCsv(new[] { "a", "b\"c" }, out string csvText);

        Assert.Equal(0, ret);
        // Each field is wrapped in quotes and any inner quote is doubled, so b"c becomes "b""c".
        Assert.Equal("\"a\",\"b\"\"c\"", csvText);
    }

    [Fact]
    public void StringArrayToCsv_HandlesEmptyAndNull()
    {
        Assert.Equal(0, SubFunction.StringArrayToCsv(new string[0], out string empty));
        Assert.Equal("", empty);

        Assert.Equal(-1, SubFunction.StringArrayToCsv(null, out string nullArray));
        Assert.Equal("", nullArray);

        // Joining stops at the null element, returning -1 with only the text built before it.
        Assert.Equal(-1, SubFunction.StringArrayToCsv(new[] { "a", null, "b" }, out string nullElement));
        Assert.Equal("\"a\"", nullElement);
    }
}
