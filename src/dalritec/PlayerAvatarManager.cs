/*
 * Singleton that shows power-up visuals on the player avatar. Each power-up method first calls
 * PwrDone, which resets every visual and cancels pending timers, so only one power-up shows at a
 * time. It then enables its own visual, and the timed ones schedule PwrDone after duration
 * seconds.
 */
using UnityEngine;
using MoreMountains.Tools;
using DG.Tweening;

namespace dalritec
{
  public class PlayerAvatarManager : Singleton<PlayerAvatarManager>
  {
    public GameObject bigKey;
    public GameObject cart;
    public SpriteRenderer player;
    public GameObject magnet;
    public GameObject shieldProj;
    public GameObject shieldImp;
    public GameObject fastTravel;

    // Use this for initialization
    void Start ()
    {
    
    }

    // Update is called once per frame
    void Update ()
    {
    
    }
    void OnEnable(){
    }
    void OnDisable(){
    }
    public void BigKey(float duration){
      PwrDone ();
      bigKey.SetActive (true);
      this.Invoke ("PwrDone", duration);
    }
    public void Invis(float duration){
      PwrDone ();
      // Fades the sprite to half opacity over one second; PwrDone fades it back.
      player.DOFade (0.5f, 1f);
      this.Invoke ("PwrDone", duration);
    }
    public void Cart(float duration){
      PwrDone ();
      cart.SetActive (true);
      player.gameObject.SetActive (false);
      this.Invoke ("PwrDone", duration);
    }
    public void Attract(float duration){
      PwrDone ();
      magnet.SetActive (true);
      this.Invoke ("PwrDone", duration);
    }

    /// <summary>
    /// CancelInvoke drops every pending Invoke on this component, so an older timer cannot end a
    /// newer power-up early.
    /// </summary>
    private void PwrDone(){
      CancelInvoke ();
      bigKey.SetActive (false);
      player.gameObject.SetActive (true);
      player.DOFade (1f, 1f);
      magnet.SetActive (false);
      cart.SetActive (false);
      shieldImp.SetActive (false);
      shieldProj.SetActive (false);
      fastTravel.SetActive (false);
    }

    public void Wings(float duration){
      PwrDone ();
    }

    /// <summary>
    /// No timer is scheduled, so the shield stays until another power-up or ClearShield.
    /// </summary>
    public void ImpactShield(float duration){
      PwrDone ();
      shieldImp.SetActive (true);
    }
    public void ProjectShield(float duration){
      PwrDone ();
      shieldProj.SetActive (true);
    }

    public void ClearShield(){
      shieldImp.SetActive (false);
      shieldProj.SetActive (false);
    }
    public void FastTravel(float duration){
      PwrDone ();
      fastTravel.SetActive (true);
      this.Invoke ("PwrDone", duration);
    }
  }
}
