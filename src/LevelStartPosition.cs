using UnityEngine;
/// <summary>
/// The soldiers' start points of one level.
/// </summary>
[System.Serializable]
public class LevelStartPosition
{
    public Transform[] startPositionSoldier;
}
