// Stand-in for the Unity engine's UI: the image whose sprite the menu sets.
namespace UnityEngine.UI;

public class Image : Behaviour
{
    public Sprite sprite;
}
