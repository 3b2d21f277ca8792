using UnityEngine;

namespace ShowRandomlyOnEnable
{
  public class ShowRandomlyOnEnable : MonoBehaviour
  {
    public GameObject objectToShow;
    // Use this for initialization
    void Start ()
    {

    }
  
    // Update is called once per frame
    void Update ()
    {
    }

    void OnEnable(){

      // Rerolled on every enable; the object shows when the roll is above 0.6, about 40% of the
      // time.
      float randomNum = Random.Range(0f,1f);
      objectToShow.SetActive (randomNum > 0.6f);


    }
    void OnDisable(){
    }

  }

}
