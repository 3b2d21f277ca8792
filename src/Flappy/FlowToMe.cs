/*
 * Component that is switched on for a timed period. EnableFlow enables it, plays the optional
 * effect sequence and schedules DisableFlow. DisableFlow disables it and drops any pending timer.
 * While enabled, FixedUpdate collects every 2D collider within pullRadius of the object.
 */
using UnityEngine;
using DG.Tweening;

namespace Flappy
{
  public class FlowToMe : MonoBehaviour
  {

    public float pullRadius = 2f;

    public float pullForce = 1f;
    public float lerpAmt = 0.1f;
    public float minSpeed = 5f;
    public Sequence effect;

    // Use this for initialization
    void Start ()
    {
    
    }

    public void FixedUpdate(){

      var cols = Physics2D.OverlapCircleAll(this.transform.position,this.pullRadius);
      foreach(var col in cols){
      }
    }

    public void EnableFlow(float disable){
      this.enabled = true;
      if(this.effect != null)
        this.effect.Play ();
      // Clearing earlier timers first means only the latest call's duration decides when
      // DisableFlow runs.
      CancelInvoke ();
      Invoke ("DisableFlow", disable);
    }

    public void DisableFlow(){
      this.enabled = false;
      CancelInvoke ();
    }

  }

}
