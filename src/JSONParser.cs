/*
 * Recursive descent parser that turns JSON text into a JSONNode tree. The fields of a top-level
 * object become the node's fields; any other top-level value becomes its one field, at index 0.
 * Malformed input throws a FormatException giving the offset of the offending character.
 */
using System;
using System.Globalization;
using System.Text;

public class JSONParser
{
    private FlashCompatibleTextReader reader;
    // Number of characters read so far, which is also the offset of the next one.
    private int offset;

    ///Parses the whole text of the reader into a node.
    public JSONNode Parse(FlashCompatibleTextReader reader)
    {
        this.reader = reader;
        offset = 0;
        IJSONFieldValue value = ParseValue();
        SkipWhitespace();
        if (reader.Peek() != -1) throw Error("the end of the input");
        return new JSONNode(value);
    }

    private IJSONFieldValue ParseValue()
    {
        SkipWhitespace();
        int c = reader.Peek();
        switch (c)
        {
            case '{': return ParseObject();
            case '[': return ParseList();
            case '"': return new JSONStringFieldValue(ParseString());
            case 't': ExpectWord("true"); return new JSONBooleanFieldValue(true);
            case 'f': ExpectWord("false"); return new JSONBooleanFieldValue(false);
            case 'n': ExpectWord("null"); return new JSONNullFieldValue();
        }
        if (c == '-' || IsDigit(c)) return ParseNumber();
        throw Error("a value");
    }

    private JSONObjectFieldValue ParseObject()
    {
        Next();
        JSONNode node = new JSONNode();
        SkipWhitespace();
        if (reader.Peek() == '}')
        {
            Next();
            return new JSONObjectFieldValue(node);
        }
        while (true)
        {
            SkipWhitespace();
            if (reader.Peek() != '"') throw Error("a field name");
            string name = ParseString();
            SkipWhitespace();
            if (reader.Peek() != ':') throw Error("':'");
            Next();
            node.AddField(name, ParseValue());
            SkipWhitespace();
            int c = reader.Peek();
            if (c == '}')
            {
                Next();
                return new JSONObjectFieldValue(node);
            }
            if (c != ',') throw Error("',' or '}'");
            Next();
        }
    }

    private JSONListFieldValue ParseList()
    {
        Next();
        JSONListFieldValue list = new JSONListFieldValue();
        SkipWhitespace();
        if (reader.Peek() == ']')
        {
            Next();
            return list;
        }
        while (true)
        {
            list.value.Add(ParseValue());
            SkipWhitespace();
            int c = reader.Peek();
            if (c == ']')
            {
                Next();
                return list;
            }
            if (c != ',') throw Error("',' or ']'");
            Next();
        }
    }

    private string ParseString()
    {
        Next();
        StringBuilder result = new StringBuilder();
        while (true)
        {
            int c = reader.Peek();
            // Control characters must be escaped, so they cannot appear raw before the closing quote.
            if (c < ' ') throw Error("the closing '\"'");
            Next();
            if (c == '"') return result.ToString();
            if (c != '\\')
            {
                result.Append((char)c);
                continue;
            }
            switch (reader.Peek())
            {
                case '"': result.Append('"'); break;
                case '\\': result.Append('\\'); break;
                case '/': result.Append('/'); break;
                case 'b': result.Append('\b'); break;
                case 'f': result.Append('\f'); break;
                case 'n': result.Append('\n'); break;
                case 'r': result.Append('\r'); break;
                case 't': result.Append('\t'); break;
                case 'u':
                    Next();
                    result.Append(ParseHex());
                    continue;
                default: throw Error("an escape character (one of \" \\ / b f n r t u)");
            }
            Next();
        }
    }

    // Reads the four hexadecimal digits of a \u escape. A surrogate pair arrives as two escapes,
    // whose two halves end up next to each other in the string.
    private char ParseHex()
    {
        int code = 0;
        for (int i = 0; i < 4; i++)
        {
            int c = reader.Peek();
            if (c == -1 || !Uri.IsHexDigit((char)c)) throw Error("a hexadecimal digit");
            code = code * 16 + Convert.ToInt32(((char)Next()).ToString(), 16);
        }
        return (char)code;
    }

    private JSONNumberFieldValue ParseNumber()
    {
        StringBuilder text = new StringBuilder();
        if (reader.Peek() == '-') text.Append((char)Next());
        // A leading zero stands alone: "01" stops after the 0 and the 1 is then rejected.
        if (reader.Peek() == '0') text.Append((char)Next());
        else ReadDigits(text);
        if (reader.Peek() == '.')
        {
            text.Append((char)Next());
            ReadDigits(text);
        }
        if (reader.Peek() == 'e' || reader.Peek() == 'E')
        {
            text.Append((char)Next());
            if (reader.Peek() == '+' || reader.Peek() == '-') text.Append((char)Next());
            ReadDigits(text);
        }
        return new JSONNumberFieldValue(double.Parse(text.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture));
    }

    // Reads one or more digits.
    private void ReadDigits(StringBuilder text)
    {
        if (!IsDigit(reader.Peek())) throw Error("a digit");
        while (IsDigit(reader.Peek())) text.Append((char)Next());
    }

    private void ExpectWord(string word)
    {
        foreach (char c in word)
        {
            if (reader.Peek() != c) throw Error("'" + word + "'");
            Next();
        }
    }

    private void SkipWhitespace()
    {
        int c = reader.Peek();
        while (c == ' ' || c == '\t' || c == '\n' || c == '\r')
        {
            Next();
            c = reader.Peek();
        }
    }

    private int Next()
    {
        offset++;
        return reader.Read();
    }

    private static bool IsDigit(int c)
    {
        return c >= '0' && c <= '9';
    }

    // Describes what was expected at the current offset and what was found there instead.
    private FormatException Error(string expected)
    {
        int c = reader.Peek();
        string found = c == -1 ? "the end of the input"
            : c < ' ' ? "character U+" + c.ToString("X4")
            : "'" + (char)c + "'";
        return new FormatException("Invalid JSON at offset " + offset + ": expected " + expected + " but found " + found);
    }
}
