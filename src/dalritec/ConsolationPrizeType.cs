/*
 * Lists the consolation prize kinds: coin, gem and item.
 */
namespace dalritec
{
  public enum ConsolationPrizeType
  {
    coin,
    gem,
    item
  }
}
