/*
 * Formats whole-number cash as currency, tells whether a game state is Chased or Undetected,
 * scales speeds to and from an MPH value by a fixed factor, and shuffles lists in place using one
 * shared random generator.
 */
using System;
using System.Collections.Generic;

public static class StringExtensions
{
    public static string ToCash(this int cash)
    {
        // "C0" uses the current culture's currency symbol with no decimals, so 1500 shows as
        // "$1,500" under en-US.
        return cash.ToString("C0");
    }

    public static bool OnTheLam(this GameState state)
    {
        return state == GameState.Chased || state == GameState.Undetected;
    }
}

public static class Extensions
{
    /// <summary>
    /// ToMPH multiplies and FromMPH divides by this, so 10 becomes 14 and back.
    /// </summary>
    public const float MPHMultiplier = 1.4f;
    private static System.Random rng = new System.Random(); 

    public static float ToMPH (this float f)
    {
        return f * MPHMultiplier;
    }
    
    public static float FromMPH (this float f)
    {
        return f / MPHMultiplier;
    }

    public static void Shuffle<T>(this SmallList<T> list)
    {
        int n = list.Count;  
        while (n > 1) {  
            n--;  
            // Swaps a random slot from 0..n into slot n, shrinking the unshuffled range each pass;
            // lists of zero or one item are left unchanged.
            int k = rng.Next(n + 1);  
            T value = list[k];  
            list[k] = list[n];  
            list[n] = value;  
        }
    }

    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;  
        while (n > 1) {  
            n--;  
            int k = rng.Next(n + 1);  
            T value = list[k];  
            list[k] = list[n];  
            list[n] = value;  
        }
    }
}
