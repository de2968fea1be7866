/*
 * Plain record of a finger's screen position, offset, held state and id.
 */
using UnityEngine;

public sealed class Finger
{
    public Vector2 position;
    public Vector2 offset;
    public bool held;
    public int fingerID;
}
