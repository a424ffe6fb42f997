/*
 * Places the vehicle at the start pose of the selected level, freezes its physics, and from level
 * two on hands the soldiers that level's start positions.
 */
using UnityEngine;
public class PositionManager : MonoBehaviour
{
    public GameObject[] Positions;

    public GameObject Vichel;
    public SoldierController sc;
    public LevelStartPosition[] levelSoldierPosition;
    // Use this for initialization
    void Start()
    {

        if (Positions.Length > 0)
        {
            int selectedLevel = GameManager.instance.getSelectedLevel();

            // Levels are counted from 1, so level 1 uses Positions[0].
            Vichel.transform.position = Positions[selectedLevel-1].transform.position;
            Vichel.transform.rotation = Positions[selectedLevel-1].transform.rotation;
            // Being kinematic keeps the vehicle from being moved by physics.
            Vichel.GetComponent< Rigidbody>().isKinematic = true;
           // The soldier table is offset by two: level 2 uses entry 0, and level 1 sets no soldier
           // positions.
           if(selectedLevel > 1)
            sc.setStartPosition(levelSoldierPosition[selectedLevel-2].startPositionSoldier);


        }
    }
}
