/*
 * Extension methods that return a copy of a Vector3 with one component (x, y or z) replaced.
 */
using UnityEngine;

public static class VectorExtention{
  public static Vector3 UpX(this Vector3 vec, float x){
    return new Vector3 (x, vec.y, vec.z);
  }
  public static Vector3 UpY(this Vector3 vec, float y){
    return new Vector3 (vec.x, y, vec.z);
  }
  public static Vector3 UpZ(this Vector3 vec, float z){
    return new Vector3 (vec.x, vec.y, z);
  }
}
