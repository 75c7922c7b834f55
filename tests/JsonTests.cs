/*
 * Tests of reading JSON through JSONInStream: fields by name and index, nested objects, lists,
 * nulls, the engine's math types and malformed input.
 */
using System;
using System.Collections.Generic;
using Xunit;
using UnityEngine;

public class JsonTests
{
    [Fact]
    public void ReadsFieldsByNameIndexAndNesting()
    {
        // The escapes read back as a quote, the letter A and a newline, and -1.5e1 reads as -15.
        JSONInStream s = new JSONInStream(" { \"name\" : \"a\\\"b\\u0041\\n\", \"n\": -1.5e1,\n\"ok\": true, \"inner\": {\"x\": 3, \"deep\": {\"y\": 4}}, \"last\": 7 } ");
        s.Content("name", out string name).Content("n", out float n).Content("ok", out bool ok);
        Assert.Equal("a\"bA\n", name);
        Assert.Equal(-15f, n);
        Assert.True(ok);
        // Fields can also be read by position: 0 is name and 1 is n, read here as an int.
        s.Content(0, out string first).Content(1, out int second);
        Assert.Equal(name, first);
        Assert.Equal(-15, second);

        s.Start("inner").Content("x", out int x).Start("deep").Content(0, out int y).End().End();
        Assert.Equal(3, x);
        Assert.Equal(4, y);
        // After the two End calls the stream is back at the outer object, with its 5 fields.
        Assert.Equal(5, s.Count);
        s.Content("last", out int last);
        Assert.Equal(7, last);
    }

    [Fact]
    public void ListsObjectsAndNumbers()
    {
        JSONInStream s = new JSONInStream("{\"items\": [{\"id\": 1}, {\"id\": 2}], \"nums\": [4, 5.5, 0], \"none\": []}");
        List<int> ids = new List<int>();
        // The callback gets each element's index and its own stream: 0*10+1 gives 1 and 1*10+2
        // gives 12.
        s.List("items", (i, e) => { e.Content("id", out int id); ids.Add(i * 10 + id); });
        Assert.Equal(new[] { 1, 12 }, ids);

        List<float> nums = new List<float>();
        // Index 2 is the empty none list, so its callback never runs and no -1 is added.
        s.List("nums", (i, e) => { e.Content(out float v); nums.Add(v); }).List(2, (i, e) => nums.Add(-1));
        Assert.Equal(new[] { 4f, 5.5f, 0f }, nums);
    }

    [Fact]
    public void NullAndMissingFieldsReadAsNullString()
    {
        JSONInStream s = new JSONInStream("{\"a\": null}");
        // A null value and an absent field both give null and still return the stream for
        // chaining.
        Assert.Same(s, s.Content("a", out string a));
        Assert.Null(a);
        Assert.Same(s, s.Content("missing", out string missing));
        Assert.Null(missing);
    }

    [Fact]
    public void ReadsVectorsAndColors()
    {
        JSONInStream s = new JSONInStream("{\"pos\": [1, 2.5, -3], \"colors\": [[1, 0, 0.5, 1]]}");
        // Read without a name, the vector comes from pos, the first field.
        s.Content(out Vector3 pos);
        Assert.Equal(new Vector3(1, 2.5f, -3), pos);
        Color color = default(Color);
        s.List("colors", (i, e) => e.Content(out color));
        Assert.Equal(new Color(1, 0, 0.5f, 1), color);
    }

    [Fact]
    public void MalformedInputThrows()
    {
        // Among them are a trailing comma, a leading zero, a point with no digits after it, text
        // after the object and an unquoted key.
        string[] bad = { "", "{\"a\":}", "[1,2", "{\"a\" 1}", "{\"a\":1,}", "\"abc", "\"a\\q\"", "\"\\u12G4\"", "tru", "01", "-", "1.", "{} x", "{a:1}" };
        foreach (string text in bad)
        {
            FormatException ex = Assert.Throws<FormatException>(() => new JSONInStream(text));
            Assert.StartsWith("Invalid JSON at offset", ex.Message);
        }
    }
}
