/*
 * Three tags naming a value's kind: floating point, integer or string.
 */
using UnityEngine;

public enum TipPrefs
{
    FLOATING,
    INTEGER,
    STRINGTYPE
}
