using UnityEngine;
/// <summary>
/// Shows and hides the fade overlay behind the level's panels.
/// </summary>
public class CameraFade : MonoBehaviour
{
    public GameObject fadePnl;

    public void showPnl()
    {
        fadePnl.SetActive(true);
    }

    public void hidePnl()
    {
        fadePnl.SetActive(false);
    }
}
