/*
 * JSON array value that holds a list of nested field values and writes them out in order.
 */
using System.Collections.Generic;

public class JSONListFieldValue : IJSONFieldValue
{
    public List<IJSONFieldValue> value;

    ///Create an empty List
    public JSONListFieldValue()
    {
        value = new List<IJSONFieldValue>();
    }

    ///Create a new List with the specified value
    public JSONListFieldValue(List<IJSONFieldValue> val)
    {
        // Keeps the given list reference rather than a copy, so later changes to that list show up
        // in Serialize.
        value = val;
    }

    ///Serializes the field to a string suitable for writing to a JSON stream.
    public string Serialize()
    {
        // Commas go only between elements: an empty list gives "[]", and two elements a and b give
        // "[a,b]".
        string result = "[";

        if (value.Count > 0) result += value[0].Serialize();
        for (int i = 1; i < value.Count; i++) result += "," + value[i].Serialize();

        return result + "]";
    }
}
