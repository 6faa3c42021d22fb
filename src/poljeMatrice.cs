/*
 * A mutable pair of integer coordinates x and y, copied by value.
 */
using UnityEngine;

public struct poljeMatrice
{
    public int x;
    public int y;
}
