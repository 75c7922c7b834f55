/// <summary>
/// JSON null value whose serialized form is always the literal null.
/// </summary>
public class JSONNullFieldValue : IJSONFieldValue
{
    ///Serializes the field to a string suitable for writing to a JSON stream.
    public string Serialize()
    {
        return "null";
    }
}
