/*
 * Unity component for a player-owned level element, with a type, active flag and XML save hooks.
 */
using UnityEngine;

public class LevelElement : MonoBehaviour 
{
    public int IdPlayer = 0;

    protected Const.TYPE_LEVEL_ELEMENT _type;
    public Const.TYPE_LEVEL_ELEMENT Type { get { return _type; } }

    public bool Active = true;
    /////////////////////////////////
    // Methods
    public virtual XMLOutStream Serialize(XMLOutStream stream)
    {
        // Returns the same stream unchanged so calls can be chained.
        return stream;
    }

    public virtual void Deserialize(XMLInStream stream)
    {
    }
}
