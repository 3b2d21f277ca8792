/*
 * Start finds the Button on the same object and routes each click to ButtonHit, which subclasses
 * override. Overrides of Start must call the base method to keep the subscription.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;

namespace dalritec
{
  public class ButtonConnectBase : MonoBehaviour 
  {
    Button btn;
    public virtual void Start()
    {
      this.btn = this.GetComponent<Button>();
      this.btn.OnClickAsObservable().Subscribe (i => { this.ButtonHit (); });
    }
    public virtual void ButtonHit(){}
  }
}
