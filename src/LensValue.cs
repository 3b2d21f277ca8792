/*
 * LensedValue keeps a fixed base value plus a list of Lens transforms. Each read copies the base
 * (through Clone when it is ICloneable), sorts the lenses by priority and applies them in turn.
 * AddLens returns a LenseToken whose action removes that lens. Adding and removing both push the
 * recomputed value to lenseChanged.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UniRx;

public class Lens<T> 
{
  public int priority;
  public Func<T, T> transformation;

  public Lens (int priority, Func<T, T> transformation)
  {
    this.priority = priority;
    this.transformation = transformation;
  }
}

public class LensedValue<T>
{
  /// <summary>
  /// Never reassigned after construction; only the lenses change what GetValue returns.
  /// </summary>
  T value;
  List<Lens<T>> lenses;

  public BehaviorSubject<T> lenseChanged;

  public LensedValue (T initialValue)
  {
    this.value = initialValue;
    lenses = new List<Lens<T>> ();
    lenseChanged = new BehaviorSubject<T> (initialValue);
  }

  public LenseToken AddLens(Lens<T> lens)
  {
    lenses.Add (lens);

    lenseChanged.OnNext (GetValue());

    return new LenseToken (() => 
      {
        lenses.Remove (lens);
        lenseChanged.OnNext (GetValue());
      });
  }

  public T GetValue()
  {
    T result;
    if (value is ICloneable) 
    {
      var clone = (ICloneable)value;
      result = (T)clone.Clone ();
    } else
    {
      result = value; 
    }

    // Lower priority runs first: lenses with priorities 5 and 1 apply as 1, then 5.
    lenses.Sort ((Lens<T> x, Lens<T> y) => x.priority - y.priority);

    foreach(var lens in lenses)
    {
      result = lens.transformation (result);
    }

    return result;
  }
}
