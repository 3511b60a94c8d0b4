/*
 * Keeps one persistent set of tile prefabs and hands it to the Level_Generator on wake and after
 * each scene load. Later copies destroy themselves.
 */
using UnityEngine;

public class cash_parts : MonoBehaviour {
    public Transform[] parts;

	// Use this for initialization
	void Awake () {
        if (FindObjectsOfType<cash_parts>().Length > 1)
            Destroy(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            AddCashToGenerator();
        }
    }

    private void AddCashToGenerator()
    {
        if (FindObjectOfType<Level_Generator>())
            FindObjectOfType<Level_Generator>().stocks = parts;
        print("11111111111   " + Random.value);
    }

    private void OnLevelWasLoaded(int level)
    {
        AddCashToGenerator();
    }
}
