/*
 * JSON object value that wraps a node and writes its fields out as {"name":value,...} in order.
 */
public class JSONObjectFieldValue : IJSONFieldValue
{
    public JSONNode value;

    ///Create a new object around the specified node
    public JSONObjectFieldValue(JSONNode val)
    {
        value = val;
    }

    ///Serializes the field to a string suitable for writing to a JSON stream.
    public string Serialize()
    {
        string result = "{";
        for (int i = 0; i < value.GetFieldCount(); i++)
        {
            if (i > 0) result += ",";
            // The name goes through the string value so that it is quoted and escaped the same way.
            result += new JSONStringFieldValue(value.GetFieldName(i)).Serialize() + ":" + value.GetField(i).Serialize();
        }
        return result + "}";
    }
}
