/*
 * Lists five planet weather kinds, from Clear as 0 to ShootingStars as 4.
 */
using UnityEngine;
using System;

[System.Serializable]
public enum PlanetWeather
{
    Clear = 0,
    Snow = 1,
    Rain = 2,
    Wind = 3,
    ShootingStars = 4,
}
