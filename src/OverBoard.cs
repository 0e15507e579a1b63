using UnityEngine;

/// <summary>
/// The overworld's pan limits, as four marker transforms: the x of minX and maxX and the y of
/// minY and maxY bound the camera.
/// </summary>
[System.Serializable]
public class OverBoard
{
    public Transform minX;
    public Transform minY;
    public Transform maxX;
    public Transform maxY;
}
