/*
 * Character reader over a string, used by JSONParser to peek at and read the text one character
 * at a time.
 */
using System.IO;

public class FlashCompatibleTextReader : StringReader
{
    public FlashCompatibleTextReader(string text) : base(text)
    {
    }
}
