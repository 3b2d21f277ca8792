/*
 * Draws a green three-axis cross centred on a point, each arm four units long. It varies one
 * coordinate at a time through the Vector3 extensions.
 */
using UnityEngine;

namespace dalritec
{
  public static class GizmoHelper{

    public static void DrawCross(Vector3 v){
      int length = 2;
      Gizmos.color = Color.green;
      var l = v.x - length;
      var r = v.x + length;
      var d = v.y - length;
      var u = v.y + length;
      Gizmos.DrawLine(v.UpX(l),v.UpX(r));
      Gizmos.DrawLine(v.UpY(d),v.UpY(u));
      var b = v.z - length;
      var f = v.z + length;
      Gizmos.DrawLine(v.UpZ(b),v.UpZ(f));
    }
  }
}
