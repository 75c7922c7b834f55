/*
 * Common interface of every JSON value held in a JSONNode field or a JSONListFieldValue element.
 */
public interface IJSONFieldValue
{
    ///Serializes the field to a string suitable for writing to a JSON stream.
    string Serialize();
}
