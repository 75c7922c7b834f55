/*
 * JSON number value, held as a double and written in the invariant culture.
 */
using System.Globalization;

public class JSONNumberFieldValue : IJSONFieldValue
{
    public double value;

    ///Create a new number with the specified value
    public JSONNumberFieldValue(double val)
    {
        value = val;
    }

    ///Serializes the field to a string suitable for writing to a JSON stream.
    public string Serialize()
    {
        // "R" round-trips the double; the invariant culture keeps the decimal point a '.'.
        return value.ToString("R", CultureInfo.InvariantCulture);
    }
}
