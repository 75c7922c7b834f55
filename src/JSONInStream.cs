/*
 * Reads typed values from a parsed JSON tree through a cursor node. The string constructor parses
 * text into the root. Content and ContentOptional read fields by name or by index, Start moves the
 * cursor into a nested object, End moves it back out, and List hands each array element to a
 * callback through a fresh stream. Most methods return this so that reads can be chained. String
 * reads log errors and may return null, while number and boolean reads let cast and null errors
 * reach the caller.
 */
using System;
using UnityEngine;

///Stream for reading a JSON formatted data source.
///
//See http://www.json.org/
public partial class JSONInStream {
    /// <summary>
    /// Current position in the tree. Start and End move it, and every read resolves its tag or
    /// index against it.
    /// </summary>
    public JSONNode node;

    ///Initializes a new instance of the <see cref="JSONInStream"/> class. For use with JSON format
    public JSONInStream(string input) {
        JSONParser parser = new JSONParser();
        node = parser.Parse(new FlashCompatibleTextReader(input));
    }

    ///Initializes a new instance of the <see cref="JSONInStream"/> class based around the specified node.
    ///For use with JSON format
    public JSONInStream(JSONNode node) {
        this.node = node;
    }
    
    
    
    ///Reads a string from stream.
    public JSONInStream Content(string tag, out string value) {
        // Tries the field as a string first. Any exception, including a failed cast or a null
        // field, falls through to the null check.
        try {
            JSONStringFieldValue n = (JSONStringFieldValue)node.GetField(tag);
            value = n.value;
        } catch (Exception ex) {
            try {	
                // A JSON null field casts here and yields a null string. If GetField returns null
                // for a missing tag, this cast also succeeds, so the missing field reads as null
                // and the chain continues.
                JSONNullFieldValue n = (JSONNullFieldValue)node.GetField(tag);
                value = null;
            }
            catch (Exception ex2) {
                Debug.LogError ("Error JSONInStream " + tag + " " + ex.ToString() + " " + ex2.ToString());
                value = null;	
                // Returning null stops the chain, so the caller must check the result before
                // making the next read.
                return null;
            }
        }
        return this;
    }

    public JSONInStream ContentOptional(string tag, ref string value) {
        try {
            JSONStringFieldValue n = (JSONStringFieldValue)node.GetField(tag);
            // If GetField returns null for a missing field, the caller's value is left unchanged;
            // that is why value is ref rather than out.
            if (n==null) return this;
            value = n.value;
        } catch (Exception ex) {
            try {	
                JSONNullFieldValue n = (JSONNullFieldValue)node.GetField(tag);
                value = null;
            }
            catch (Exception ex2) {
                Debug.LogError ("Error JSONInStream " + tag + " " + ex.ToString() + " " + ex2.ToString());
                // Unlike Content, this path leaves value as it was when the field has some other
                // type.
                return null;
            }
        }
        return this;
    }

    ///Reads a string from stream.
    public JSONInStream Content(out string value) {
        // Reads the first field, at index 0; the other overloads without a tag or index do the
        // same.
        return Content(0, out value);
    }

    ///Reads a string from stream.
    public JSONInStream Content(int idx, out string value) {
        try {
            JSONStringFieldValue n = (JSONStringFieldValue)node.GetField(idx);
            value = n.value;
        } catch (Exception ex) {
            try {	
                JSONNullFieldValue n = (JSONNullFieldValue)node.GetField(idx);
                value = null;
            }
            catch (Exception ex2) {
                Debug.LogError ("Error JSONInStream " + idx + " " + ex.ToString() + " " + ex2.ToString());
                value = null;
                return null;
            }
        }
        return this;
    }

    ///Reads a number from the stream.
    public JSONInStream Content(string tag, out float value) {
        // There is no fallback here: a field of another type throws InvalidCastException, and that
        // exception reaches the caller.
        JSONNumberFieldValue n = (JSONNumberFieldValue)node.GetField(tag);
        value = (float)n.value;
        return this;
    }

    ///Reads a number from the stream.
    public JSONInStream Content(out float value) {
        return Content(0, out value);
    }

    ///Reads a number from the stream.
    public JSONInStream Content(int idx, out float value) {
        JSONNumberFieldValue n = (JSONNumberFieldValue)node.GetField(idx);
        value = (float)n.value;
        return this;
    }

    public JSONInStream ContentOptional(string tag, ref float value) {
        JSONNumberFieldValue n = (JSONNumberFieldValue)node.GetField(tag);
        // Only a numeric field that is present overwrites value; otherwise the caller's default
        // stays.
        if (n!=null) value = (float)n.value;
        return this;
    }


    ///Reads a number from the stream.
    public JSONInStream Content(string tag, out int value) {
        JSONNumberFieldValue n = (JSONNumberFieldValue)node.GetField(tag);
        // The number is narrowed to int by an explicit cast; for a floating value such as 2.7,
        // this drops the fraction and gives 2.
        value = (int)n.value;
        return this;
    }

    ///Reads a number from the stream.
    public JSONInStream Content(out int value) {
        return Content(0, out value);
    }

    ///Reads a number from the stream.
    public JSONInStream Content(int idx, out int value) {
        JSONNumberFieldValue n = (JSONNumberFieldValue)node.GetField(idx);
        value = (int)n.value;
        return this;
    }

    public JSONInStream ContentOptional(string tag, ref int value) {
        JSONNumberFieldValue n = (JSONNumberFieldValue)node.GetField(tag);
        if (n!=null) value = (int)n.value;
        return this;
    }

    
    ///Reads a boolean from the stream.
    public JSONInStream Content(string tag, out bool value) {
        JSONBooleanFieldValue n = (JSONBooleanFieldValue)node.GetField(tag);
        value = n.value;
        return this;
    }

    ///Reads a boolean from the stream.
    public JSONInStream Content(out bool value) {
        return Content(0, out value);
    }

    ///Reads a boolean from the stream.
    public JSONInStream Content(int idx, out bool value) {
        JSONBooleanFieldValue n = (JSONBooleanFieldValue)node.GetField(idx);
        value = n.value;
        return this;
    }

    public JSONInStream ContentOptional(string tag, ref bool value) {
        JSONBooleanFieldValue n = (JSONBooleanFieldValue)node.GetField(tag);
        if (n!=null) value = n.value;
        return this;
    }
    
    ///Reads a Vector2 from the stream
    public JSONInStream Content(out Vector2 value) {
        // The Vector2, Vector3, Quaternion, Color and Rect readers all forward to their index
        // overloads at position 0.
        return Content(0, out value);
    }

    ///Reads a Vector3 from the stream
    public JSONInStream Content(out Vector3 value) {
        return Content(0, out value);
    }

    ///Reads a Quaternion from the stream
    public JSONInStream Content(out Quaternion value) {
        return Content(0, out value);
    }

    ///Reads a Color from the stream
    public JSONInStream Content(out Color value) {
        return Content(0, out value);
    }

    ///Read a Rect from the stream
    public JSONInStream Content(out Rect value) {
        return Content(0, out value);
    }

    ///Iterate over elements in a nested list.
    ///callback(index, stream)
    public JSONInStream List(string tag, Action<int, JSONInStream> callback) {
        // The cast throws InvalidCastException when the tag names anything other than an array.
        JSONListFieldValue list = (JSONListFieldValue)node.GetField(tag);
        int count = 0;
        foreach (IJSONFieldValue element in list.value) {
            // Each element gets its own node and stream, so the callback reads it by index 0 or by
            // tag without moving this stream's cursor. Indexes count from 0: a three-element array
            // calls back with 0, 1 and 2.
            callback(count++, new JSONInStream(new JSONNode(element)));
        }
        return this;
    }

    ///Iterate over elements in a nested list.
    ///callback(index, stream)
    public JSONInStream List(int idx, Action<int, JSONInStream> callback) {
        JSONListFieldValue list = (JSONListFieldValue)node.GetField(idx);
        int count = 0;
        foreach (IJSONFieldValue element in list.value) {
            callback(count++, new JSONInStream(new JSONNode(element)));
        }
        return this;
    }

    ///Enters a object
    public JSONInStream Start(string tag) {
        JSONObjectFieldValue obj = (JSONObjectFieldValue)node.GetField(tag);
        // Linking the child to the current node is what lets End come back here, so each Start
        // needs a matching End.
        obj.value.parent = node;
        node = obj.value;
        return this;
    }
    ///Enters nested object

    ///The starting object at idx must exist.
    public JSONInStream Start(int idx) {
        JSONObjectFieldValue obj = (JSONObjectFieldValue)node.GetField(idx);
        obj.value.parent = node;
        node = obj.value;
        return this;
    }
    

    ///Leaves the current nested object.
    public JSONInStream End() {
        // With no parent set, End leaves the cursor where it is instead of failing.
        if (node.parent != null) node = node.parent;
        return this;
    }

    
    ///Gets the number of children in the current node (node/class). So if `Start`
    ///has been called, it is the number of fields in the nested class. Otherwise, it's
    ///the number of fields in the document.
    public int Count {
        get {
            return node.GetFieldCount();
        }
    }

}
