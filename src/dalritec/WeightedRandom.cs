/*
 * Picks one SpawnRatio with probability proportional to its weight.
 */
using System;
using System.Collections.Generic;

namespace dalritec
{
  [Serializable]
  public class SpawnRatio
  {
    public int weight;
    public UnityEngine.GameObject prefab;
    public SpawnRatio ()
    {
    }
    public bool isBlank {
      get {
        // True when no prefab is assigned.
        return this.prefab == null;
      }
    }
  }
	public static class WeightedRandom
	{
    /// <summary>
    /// Rolls in 0..total-1, then walks the list, subtracting each weight until the roll falls
    /// inside one. Weights 3, 1, 2 with roll 4 pass the first two and select the third. An empty
    /// list or all-zero weights return null.
    /// </summary>
    public static SpawnRatio GetRandom(List<SpawnRatio> brokers)
    {
      var total = SumWeights (brokers);
      var roll = _rnd.Next(0, total);

      SpawnRatio selected = null;

      foreach(var broker in brokers)
      {
        if (roll < broker.weight)
        {
          selected = broker;
          break;
        }

        roll -= broker.weight;
      }
      return selected;
    }

    public static int SumWeights(List<SpawnRatio> brokers)
    {
      var total = 0;
      brokers.ForEach (s => total += s.weight);
      return total;
    }

    static Random _rnd = new Random();
	}
}
