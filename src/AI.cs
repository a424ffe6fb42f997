using UnityEngine;
/// <summary>
/// A soldier that, once given a target, walks to it each frame.
/// </summary>
public class AI : MonoBehaviour
{
    public float speed = 2;
    private Transform target;

    public void setStartPostiton(Transform start)
    {
        transform.position = start.position;
        transform.rotation = start.rotation;
    }

    public void setTarget(Transform t)
    {
        target = t;
    }

    void Update()
    {
        if (target)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
    }
}
