/*
 * Lists the shield types, impact and projectile, one per value.
 */
namespace dalritec
{
  public enum ShieldTypes
  {
    impact,
    projectile
  }
}
