/*
 * JSON boolean value, written as the literal true or false.
 */
public class JSONBooleanFieldValue : IJSONFieldValue
{
    public bool value;

    ///Create a new boolean with the specified value
    public JSONBooleanFieldValue(bool val)
    {
        value = val;
    }

    ///Serializes the field to a string suitable for writing to a JSON stream.
    public string Serialize()
    {
        return value ? "true" : "false";
    }
}
