/*
 * Names two shapes: Cube as 0 and Sphere as 1.
 */
using UnityEngine;
using System;

[System.Serializable]
public enum Shape
{
    Cube = 0,
    Sphere = 1,
}
