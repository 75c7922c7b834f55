/*
 * Readers for the engine's math types, which JSON holds as arrays of numbers: [x,y] for a Vector2,
 * [x,y,z] for a Vector3, [x,y,z,w] for a Quaternion, [r,g,b,a] for a Color and
 * [x,y,width,height] for a Rect. As with the other number reads, a field of another type or a
 * short array throws to the caller.
 */
using UnityEngine;

public partial class JSONInStream {
    ///Reads a Vector2 from the stream
    public JSONInStream Content(int idx, out Vector2 value) {
        float[] n = Numbers(idx, 2);
        value = new Vector2(n[0], n[1]);
        return this;
    }

    ///Reads a Vector3 from the stream
    public JSONInStream Content(int idx, out Vector3 value) {
        float[] n = Numbers(idx, 3);
        value = new Vector3(n[0], n[1], n[2]);
        return this;
    }

    ///Reads a Quaternion from the stream
    public JSONInStream Content(int idx, out Quaternion value) {
        float[] n = Numbers(idx, 4);
        value = new Quaternion(n[0], n[1], n[2], n[3]);
        return this;
    }

    ///Reads a Color from the stream
    public JSONInStream Content(int idx, out Color value) {
        float[] n = Numbers(idx, 4);
        value = new Color(n[0], n[1], n[2], n[3]);
        return this;
    }

    ///Reads a Rect from the stream
    public JSONInStream Content(int idx, out Rect value) {
        float[] n = Numbers(idx, 4);
        value = new Rect(n[0], n[1], n[2], n[3]);
        return this;
    }

    // Reads the first count numbers of the array at idx.
    private float[] Numbers(int idx, int count) {
        JSONListFieldValue list = (JSONListFieldValue)node.GetField(idx);
        float[] result = new float[count];
        for (int i = 0; i < count; i++) result[i] = (float)((JSONNumberFieldValue)list.value[i]).value;
        return result;
    }
}
