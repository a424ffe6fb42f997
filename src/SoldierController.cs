/*
 * Sends start positions and targets to the soldiers in the list, pairing each array entry with the
 * soldier at the same index, and activates soldiers. Each soldier used must carry an AI component.
 * The list must have at least as many soldiers as there are entries passed in.
 */
using UnityEngine;
using System.Collections.Generic;
public class SoldierController : MonoBehaviour {

    public List<GameObject> soldier;

    Transform[] targets;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void setStartPosition(params Transform[] position) {

        Debug.Log("length " + position.Length);
        // The number of positions decides how many soldiers are activated and placed.
        for(int i=0;i<position.Length;++i){

            soldier[i].SetActive(true);
            soldier[i].gameObject.GetComponent<AI>().setStartPostiton(position[i]);
            
        }

    }

    public void setPosition(Vector3 pos){
        // Every soldier in the list is moved to the same point.
        foreach (GameObject s in soldier)
        {
            s.transform.position = pos;   
        }
        Debug.Log("Position set");
     }

    public void setTarget(params Transform[] t){
        // The array is stored so that run activates the same number of soldiers.
        targets = t;
        for (int i = 0; i < targets.Length; ++i)
        {
            soldier[i].gameObject.GetComponent<AI>().setTarget(targets[i]);
        }
        Debug.Log("Target set");
     }

    /// <summary>
    /// setTarget must be called first, otherwise targets has no value.
    /// </summary>
    public void run(){
        Debug.Log("Run Called");
        // Only the first targets.Length soldiers are activated.
        for (int i = 0; i < targets.Length; ++i)
        {
            soldier[i].gameObject.SetActive(true);
        }
    }
}
