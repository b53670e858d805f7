/*
 * A trigger zone. While the player-tagged collider is inside, it sets the InBase flag on the UI
 * object's UI component and shows the guide text; both are cleared when the player leaves.
 */
using UnityEngine;

public class ShlterCheck : MonoBehaviour
{
    public GameObject UI ;
    public GameObject GuideText;

    private void OnTriggerEnter(Collider other)
    {
          if (other.tag == "Player")
        {
         
            UI.GetComponent<UI>().InBase = true;
            GuideText.SetActive(true);
          
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            UI.GetComponent<UI>().InBase = false;
            GuideText.SetActive(false);
        }

       

    }
}
