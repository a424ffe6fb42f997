/*
 * Shows the child for the selected level, with level 1 as child 0, and activates the selected bus.
 */
using UnityEngine;
public class levelManager : MonoBehaviour
{
    public GameObject[] Bus;
    // Use this for initialization
        void Start()
    {

        transform.GetChild(GameManager.instance.getSelectedLevel()-1).gameObject.SetActive(true);
        Bus[GameManager.instance.getSelectedBus()].SetActive(true);
        
    }
  
}
