/*
 * Node of a parsed JSON tree: the named fields of one object, kept in document order so that they
 * can be read by name or by position. parent is set by JSONInStream.Start so that End can return.
 */
using System.Collections.Generic;

public class JSONNode
{
    public JSONNode parent;

    private List<string> names;
    private List<IJSONFieldValue> values;

    ///Create a node without fields
    public JSONNode()
    {
        names = new List<string>();
        values = new List<IJSONFieldValue>();
    }

    ///Create a node around a single value. An object exposes its own fields; any other value
    ///becomes the node's one unnamed field, at index 0.
    public JSONNode(IJSONFieldValue element)
    {
        JSONObjectFieldValue obj = element as JSONObjectFieldValue;
        if (obj != null)
        {
            // Shares the object's field lists rather than copying them.
            names = obj.value.names;
            values = obj.value.values;
        }
        else
        {
            names = new List<string> { null };
            values = new List<IJSONFieldValue> { element };
        }
    }

    ///Appends a field after the existing ones.
    public void AddField(string name, IJSONFieldValue value)
    {
        names.Add(name);
        values.Add(value);
    }

    ///Gets the field with the given name, or null when there is none. A repeated name reads as
    ///its last value.
    public IJSONFieldValue GetField(string name)
    {
        int idx = names.LastIndexOf(name);
        return idx < 0 ? null : values[idx];
    }

    ///Gets the field at the given position.
    public IJSONFieldValue GetField(int idx)
    {
        return values[idx];
    }

    ///Gets the name of the field at the given position.
    public string GetFieldName(int idx)
    {
        return names[idx];
    }

    public int GetFieldCount()
    {
        return values.Count;
    }
}
