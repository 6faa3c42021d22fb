/*
 * A serializable string key/value pair that Unity can store in serialized fields.
 */
using System;
using UnityEngine;

[Serializable]
public struct LanguageSet
{
    public string key;
    public string value;
}
