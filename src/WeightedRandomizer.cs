/*
 * From wraps the dictionary by reference, so each TakeOne call sums the current positive weights
 * and then walks them in enumeration order to the key whose range holds a roll below that total.
 */
using System.Collections.Generic;

// Weighted pick: each key is chosen with probability weight / total weight.
public static class WeightedRandomizer
{
    public static WeightedRandomizer<T> From<T>(this IDictionary<T, int> weights)
    {
        return new WeightedRandomizer<T>(weights);
    }
}

public class WeightedRandomizer<T>
{
    private readonly IDictionary<T, int> weights;

    public WeightedRandomizer(IDictionary<T, int> weights)
    {
        this.weights = weights;
    }

    public T TakeOne()
    {
        int total = 0;
        foreach (var pair in weights)
            if (pair.Value > 0)
                total += pair.Value;
        if (total <= 0)
        {
            foreach (var pair in weights)
                return pair.Key;
            return default(T);
        }
        // Weights a 3, b 0 and c 2 give a total of 5: a roll of 0 to 2 picks a, 3 to 4 picks c,
        // and b is never picked.
        int roll = UnityEngine.Random.Range(0, total);
        foreach (var pair in weights)
        {
            if (pair.Value <= 0)
                continue;
            if (roll < pair.Value)
                return pair.Key;
            roll -= pair.Value;
        }
        return default(T);
    }
}
