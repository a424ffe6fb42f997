using UnityEngine;
using System.Collections;
public class WaterController : MonoBehaviour {
    public GameObject waterSplash;
    private Renderer rend;
    public float scrollSpeed=10;
    
	void Start () {
        rend = GetComponent<Renderer>();
        StartCoroutine(waterEffect());


    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Waiting zero seconds resumes every frame, scrolling the texture by game time divided by 100.
    /// </summary>
    private IEnumerator waterEffect(){
        while(true){
           yield return new WaitForSeconds(0.0f);
           rend.material.SetTextureOffset("_MainTex", new Vector2(0, Time.time /100));
          
        }
    }

    /// <summary>
    /// Only an object tagged Player is handled, and it must carry the car controller; controls
    /// stop, then the level fails after 3 seconds. A car whose controls already stopped is not
    /// handled again.
    /// </summary>
    private void OnTriggerEnter(Collider Enter)
    {
        if (Enter.gameObject.tag == "Player" && Enter.gameObject.GetComponent<RCCCarControllerV2>().enabled)
        {
            Enter.gameObject.GetComponent<RCCCarControllerV2>().enabled =false;
            Instantiate(waterSplash, Enter.gameObject.transform.position,Quaternion.identity);


            StartCoroutine(waitForAnimation());
        }
    
    }

    private IEnumerator waitForAnimation(){
       
        yield return new WaitForSeconds(3);
        EventRelay.eventRelay(EventRelay.GameState.LeveFailed, this);
       

    }
}
