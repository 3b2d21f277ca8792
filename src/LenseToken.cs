using System;

/// <summary>
/// Handle returned by LensedValue.AddLens. Remove takes the lens off again; later calls do nothing.
/// </summary>
public class LenseToken
{
  Action onRemove;

  public LenseToken (Action onRemove)
  {
    this.onRemove = onRemove;
  }

  public void Remove ()
  {
    var action = onRemove;
    onRemove = null;
    if (action != null)
      action ();
  }
}
