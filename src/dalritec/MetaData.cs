/*
 * Holds a run's stamina, keys, coins, chest coin range and consumables. Stamina, keys and coins
 * publish each change through BehaviorSubjects. Maximum stamina and the boolean modifiers are
 * LensedValues, so other code can add and later remove lenses to alter them. StaminaAdjust applies
 * damage unless the matching shield flag is on, in which case it signals a blocked hit instead.
 * Dispose completes the three event subjects.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;

namespace dalritec
{
  public class MetaData : IDisposable
  {
    float _stamina;
    /// <summary>
    /// Reads through the lenses. The setter only creates the LensedValue when none exists, so later
    /// assignments are ignored and the maximum changes only via lenses.
    /// </summary>
    float _maxStamina {
      get {
        return _modMaxStamina.GetValue ();
      }
      set {
        if (_modMaxStamina == null)
          this._modMaxStamina = new LensedValue<float>(value);
      }
    }
    int _keys;
    int _coins;
    int _minChestCoins;
    int _maxChestCoins;
    public bool allowEndSpawn;

    List<Item> _consumables = new List<Item>();
    LensedValue<float> _modMaxStamina;
    LensedValue<bool>  _ignoreKeys;
    LensedValue<bool>  _shieldedImpact = new LensedValue<bool>(false);
    LensedValue<bool> _shieldedProject = new LensedValue<bool>(false);
    LensedValue<bool> _ignoreStamina = new LensedValue<bool> (false);

    LensedValue<bool> _stealFromAuth = new LensedValue<bool> (false);

    public LensedValue<bool> ShieldedImpact
    {
      get
      {
        return _shieldedImpact;
      }
    }

    public LensedValue<bool> ShieldedProject
    {
      get
      {
        return _shieldedProject;
      }
    }

    public LensedValue<float> ModMaxStamina
    {
      get
      {
        return _modMaxStamina;
      }
    }

    public LensedValue<bool> ModIgnoreKeys {
      get {
        return _ignoreKeys;
      }
    }

    public LensedValue<bool> ModIgnoreStamina
    {
      get 
      {
        return _ignoreStamina;
      }
    }

    /// <summary>
    /// Assigning replaces the whole LensedValue, so lenses added to the previous one stop affecting
    /// StealFromAuth.
    /// </summary>
    public LensedValue<bool> ModStealFromAuth 
    {
      get
      {
        return _stealFromAuth;
      }
      set 
      {
        _stealFromAuth = value;
      }
    }

    public float Stamina 
    {
      get
      {
        return _stamina;
      }
      set
      {
        // Clamps to 0..max before publishing: with max 10, setting 12 stores 10 and setting -3
        // stores 0.
        _stamina = value;
        if (_stamina > this._maxStamina)
          _stamina = this._maxStamina;
        if (_stamina < 0)
          _stamina = 0;
        StaminaEvent.OnNext(this._stamina);
      }
    }

    public float StaminaPercent
    {
      get
      {
        // InverseLerp already yields a clamped 0..1 fraction, which Lerp(0,1) returns unchanged.
        // For example, stamina 5 of max 20 gives 0.25.
        var inLerp = Mathf.InverseLerp (0, _maxStamina, _stamina);
        return Mathf.Lerp (0, 1, inLerp);
      }
    }

    public int Keys {
      get {
        return _keys;
      }
      set {
        _keys = value;
        KeysEvent.OnNext (_keys);
      }
    }

    public int Coins {
      get {
        return _coins;
      }
      set {
        _coins = value;
        CoinsEvent.OnNext (_coins);
      }
    }

    public int MinChestCoins {
      get {
        return _minChestCoins;
      }
      set {
        _minChestCoins = value;
      }
    }
    public int MaxChestCoins {
      get {
        return _maxChestCoins;
      }
      set {
        _maxChestCoins = value;
      }
    }

    /// <summary>
    /// BehaviorSubjects replay the current value to each new subscriber.
    /// </summary>
    public BehaviorSubject<float> StaminaEvent;
    public BehaviorSubject<int> KeysEvent;
    public BehaviorSubject<int> CoinsEvent;

    public bool IgnoreKeys
    {
      get
      {
        return _ignoreKeys.GetValue ();
      }
    }

    public bool IgnoreStamina
    {
      get 
      {
        return _ignoreStamina.GetValue ();
      }
    }

    public bool StealFromAuth
    {
      get
      {
        return _stealFromAuth.GetValue ();
      }
    }


    public MetaData (
      float stamina, 
      int keys, 
      List<Item> consumables) 
    {
      _stamina = stamina;
      // Creates the max-stamina LensedValue from the starting stamina. The max getter and the
      // Stamina setter both need it.
      _maxStamina = stamina;
      _keys = keys;
      _consumables = new List<Item> (consumables);

      StaminaEvent = new BehaviorSubject<float>(_stamina);
      KeysEvent = new BehaviorSubject<int> (_keys);
      // Coins are not passed in, so this starts at zero.
      CoinsEvent = new BehaviorSubject<int> (_coins);

      this._ignoreKeys = new LensedValue<bool>(false);
    }
    /// <summary>
    /// Only the three event subjects are completed; the lens subjects are left open.
    /// </summary>
    public void Dispose(){
      StaminaEvent.OnCompleted ();
      KeysEvent.OnCompleted ();
      CoinsEvent.OnCompleted ();
    }

    /// <summary>
    /// When the matching shield flag is on, it fires the blocked-hit subject and leaves stamina
    /// unchanged. Otherwise it subtracts through Stamina, so clamping and StaminaEvent apply. Any
    /// other type does nothing.
    /// </summary>
    public void StaminaAdjust(ShieldTypes type, float adjust)
    {
      if (type == ShieldTypes.impact) 
      {
        if (this._shieldedImpact.GetValue ()) 
        {
          this.tookStaminaDamageImpact.OnNext (new Unit ());
          return;
        }
        Stamina -= adjust;
      }
      if (type == ShieldTypes.projectile) 
      {
        if (this._shieldedProject.GetValue ()) 
        {
          this.tookStaminaDamageProject.OnNext (new Unit());
          return;
        }
        Stamina -= adjust;
      }
    }

    public Subject<Unit> tookStaminaDamageProject = new Subject<Unit>();
    public Subject<Unit> tookStaminaDamageImpact = new Subject<Unit>();
  }
}
