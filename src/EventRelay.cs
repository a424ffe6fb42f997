using UnityEngine;
/// <summary>
/// Relays game events from the objects that cause them to the scripts that subscribe.
/// </summary>
public class EventRelay
{
    public enum GameState
    {
        LeveFailed,
        LevelComplete,
    }

    public delegate void EventAction(GameState state, MonoBehaviour sender);
    public static event EventAction OnEventAction;

    public static void eventRelay(GameState state, MonoBehaviour sender)
    {
        if (OnEventAction != null)
        {
            OnEventAction(state, sender);
        }
    }
}
