/*
 * Holds one price in coins and in gems, serializable by Unity.
 */
namespace dalritec
{
  [System.Serializable]
  public class Purchaseable
  {
    public int coin;
    public int gems;
  }
}
