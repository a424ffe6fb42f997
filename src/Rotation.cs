/*
 * Spins the object every frame about the chosen local axis at speed degrees per second.
 */
using UnityEngine;
public class Rotation : MonoBehaviour
{
    public enum Axis
    {
        x,
        y,
        z,
    }
    public Axis RotateAround;

    public int speed = 2;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (RotateAround == Axis.x)
        {
            // Scaling by deltaTime keeps the turn rate independent of frame rate, so a speed of 2
            // turns the object 2 degrees each second.
            transform.Rotate(new Vector3(1f, 0f, 0f), Time.deltaTime * speed);
        }
        if (RotateAround == Axis.y)
        {
            transform.Rotate(new Vector3(0f, 1f, 0f), Time.deltaTime * speed);
        }
        if (RotateAround == Axis.z)
        {
            transform.Rotate(new Vector3(0f, 0f, 1f), Time.deltaTime * speed);

        }
    }
}
