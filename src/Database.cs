/*
 * Loads the JSON text asset named database from Resources once in Start, parses it into n, and
 * answers integer lookups by level and group keys.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class Database : MonoBehaviour
{
    public static Database instance;
    private string databaseString = "database.json";
    public JSONNode n;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        LoadFromJson();
    }

    private void LoadFromJson()
    {
        string loadTextString;
        TextAsset loadText = Resources.Load("database") as TextAsset;
        loadTextString = loadText.ToString();

        n = JSON.Parse(loadTextString);
    }

    public int GetDatabase(string level, string grupa)
    {
        try
        {

            string res = n[level][grupa].ToString();
            // Strips the enclosing quote characters, so a stored "12" yields 12; text that is not
            // an integer gives 0, as does any exception, such as a call made before Start has set
            // n.
            res = res.Substring(1, res.Length - 2);
            int tryP;
            int.TryParse(res, out tryP);
            return tryP;
        }
        catch (Exception e)
        {
            Debug.LogError("GetDatabase " + e.Message);
            return 0;
        }
    }

}
