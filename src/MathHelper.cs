/*
 * Static helpers grouped by use. The CapLerp family does frame-rate-scaled smoothing with a
 * minimum step. AssertEqual and CompareInts check integer equality, and AssertEqual logs an error
 * on mismatch. The random helpers draw ints while avoiding a value or repeats. The rest are 2D
 * vector utilities and torque calculations for turning toward a target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class MathHelper{

	public MathHelper ()
  {

	}

  /// <summary>
  /// Moves a fraction amount*deltaTime of the remaining gap. If that step is shorter than
  /// amount*4*deltaTime, it moves that fixed distance instead, so the approach does not stall near
  /// the target. Example: amount 2, deltaTime 0.02, gap 1 gives a lerp step of 0.04, below the 0.16
  /// minimum, so it moves 0.16.
  /// </summary>
  public static Vector3 CapLerp(Vector3 current, Vector3 target, float amount){
    var converted = Vector3.Lerp (current, target, amount * Time.deltaTime);
    if (Vector3.Distance (current, converted) < amount * 4f * Time.deltaTime) 
    {
      return Vector3.MoveTowards (current, target, amount * 4f * Time.deltaTime);

    }
    return converted;
  }
  /// <summary>
  /// Same scheme as CapLerp, but the minimum step is minSpeed units per second rather than derived
  /// from lerpamount.
  /// </summary>
  public static Vector2 CapLerp2(Vector2 current, Vector2 target, float lerpamount, float minSpeed){
    var converted = Vector2.Lerp (current, target, lerpamount * Time.deltaTime);
    if (Vector2.Distance (current, converted) < minSpeed * Time.deltaTime) 
    {
      return Vector2.MoveTowards (current, target, minSpeed * Time.deltaTime);
    }
    return converted;
  }

  /// <summary>
  /// Logs instead of throwing, so execution continues after a mismatch.
  /// </summary>
  public static void AssertEqual(int a,int b, int c)
  {
    if(!CompareInts(a,b,c))
      Debug.LogError ("Amounts are not equal");
  }

  public static void AssertEqual(int a,int b, int c, int d)
  {
    if (!CompareInts(a, b, c, d))
      Debug.LogError ("Amounts are not equal");
  }

  public static bool CompareInts(int a, int b, int c)
  {
    if (a != b || b != c)
      return false;
    return true;
  }

  public static bool CompareInts(int a, int b, int c, int d)
  {
    if (a != b || b != c || c != d)
      return false;
    return true;
  }

  /// <summary>
  /// min is inclusive and max exclusive, and the pick is uniform over the remaining values. The
  /// range must hold at least one value other than except, or the index into the empty list fails.
  /// </summary>
  public static int RandomRangeExcept(int min, int max,int except)
  {
    var randoms = new List<int> ();
    for (int i = min; i < max; i++) 
    {
      if (i != except)
        randoms.Add (i);
    }

    return randoms [UnityEngine.Random.Range (0, randoms.Count)];
  }

  public static Vector3 CapLerp2D(Vector3 current, Vector3 target, float amount){
    var converted = Vector3.Lerp (current, target, amount * Time.deltaTime);
    if (Vector3.Distance (current, converted) < amount * 4f * Time.deltaTime) {
      converted = Vector3.MoveTowards (current, target, amount * 4f * Time.deltaTime);
    }
    // Keeps the caller's z, so only x and y follow the target, though the minimum-step test still
    // measures the 3D gap.
    converted.z = current.z;


    return converted;
  }

  public static float Distance2D(Vector3 positiona, Vector3 positionb){
    return Vector2.Distance (new Vector2 (positiona.x, positiona.y), new Vector2 (positionb.x, positionb.y));
  }
  
  public static Vector3 Snap2D(Vector3 positiona, Vector3 positionb){
    // Takes positionb's x and y but keeps positiona's z.
    return new Vector3(positionb.x,positionb.y,positiona.z) ;
  }

  /// <summary>
  /// Returns null when min..max inclusive holds fewer than num values. Each value gets up to four
  /// random draws; if all collide, it steps upward with CircularNextInt until unused. After more
  /// than diff steps it logs and adds the last candidate anyway.
  /// </summary>
  public static int[] GenerateNumberOfUniqueIntsInRangeB(int num, int min, int max){
    var diff = (max + 1) - min;
    if(diff < num)
    {
      Debug.LogError ("Range is not big enough to return the number of unique values");
      return null;
    }
    var result = new List<int> ();
    var next = 0;
    for (int i = 0; i < num; i++) 
    {
      next = UnityEngine.Random.Range (min, max);
      var last = 0;
      for(int j = 0; j < 4; j++)
      {
        next = UnityEngine.Random.Range (min, max);
        if (!result.Contains (next))
          break;
      }
      
      while (result.Contains (next))
      {
        next = MathHelper.CircularNextInt (next, min, max);
        last++;
        if (last > diff) 
        {
          Debug.LogError ("Breaking while loop, failed to find a unique value");
          break;
        }
      }
      result.Add (next);
    }

    return result.ToArray ();
  }
  /// <summary>
  /// Same as the B variant, but with a single random draw per value and no log when the stepping
  /// loop gives up.
  /// </summary>
  public static int[] GenerateNumberOfUniqueIntsInRange(int num, int min, int max){
    var diff = (max + 1) - min;
    if(diff < num)
    {
      Debug.LogError ("Range is not big enough to return the number of unique values");
      return null;
    }
    var result = new List<int> ();
    var next = 0;
    for (int i = 0; i < num; i++) 
    {
      next = UnityEngine.Random.Range (min, max);
      var last = 0;
      while (result.Contains (next)) 
      {
        next = MathHelper.CircularNextInt (next, min, max);
        last++;
        if (last > diff) 
        {
          break;
        }
      }
      result.Add (next);
    }

    return result.ToArray ();
  }

  /// <summary>
  /// Wraps past max back to min: with min 0 and max 4, an input of 4 returns 0.
  /// </summary>
  public static int CircularNextInt(int value, int min, int max){
    value = value + 1;
    if (value > max) 
    {
      value = min;
    }
    return value;
  }

	/// <summary>
	/// The cross product gives the turn axis, scaled by the angle in degrees and by force. It is
	/// zero when already facing the target.
	/// </summary>
	public static Vector3 GetTorqueForLookRotation(Transform current, Transform target, float force){
		Vector3 desiredDirection = (target.position - current.position);
		float _ang = Vector3.Angle(current.forward, desiredDirection);
		Vector3 _cross = Vector3.Cross(current.forward, desiredDirection);
		return _cross * _ang * force;
	}
  /// <summary>
  /// Treats the object's left (negative right) as its facing direction. The sign of the returned z
  /// says which way to turn.
  /// </summary>
  public static float GetTorque2DForLookRotation(Transform current, Vector3 target, float force){
    Vector3 desiredDirection = (target - current.position);
    float _ang = Vector3.Angle(current.right * -1f, desiredDirection);
    Vector3 _cross = Vector3.Cross(current.right * -1f, desiredDirection);
    return (_cross * _ang * force).z;
  }
}
