/*
 * JSON string value, written out quoted with the characters JSON requires escaped.
 */
using System.Text;

public class JSONStringFieldValue : IJSONFieldValue
{
    public string value;

    ///Create a new string with the specified value
    public JSONStringFieldValue(string val)
    {
        value = val;
    }

    ///Serializes the field to a string suitable for writing to a JSON stream.
    public string Serialize()
    {
        StringBuilder result = new StringBuilder("\"");
        foreach (char c in value)
        {
            switch (c)
            {
                case '"': result.Append("\\\""); break;
                case '\\': result.Append("\\\\"); break;
                case '\b': result.Append("\\b"); break;
                case '\f': result.Append("\\f"); break;
                case '\n': result.Append("\\n"); break;
                case '\r': result.Append("\\r"); break;
                case '\t': result.Append("\\t"); break;
                default:
                    // Other control characters may not appear raw inside a JSON string.
                    if (c < ' ') result.Append("\\u").Append(((int)c).ToString("x4"));
                    else result.Append(c);
                    break;
            }
        }
        return result.Append('"').ToString();
    }
}
