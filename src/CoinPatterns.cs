/*
 * Data asset holding a list of MovingCoins entries, made from the Create menu as Coin Patterns.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "Coin Patterns")]
public class CoinPatterns : ScriptableObject
{
    public List<MovingCoins> patterns;
}
