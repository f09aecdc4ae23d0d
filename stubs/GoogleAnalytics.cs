// Stand-in for the Google Analytics Unity plug-in: prints each screen the game logs; sends nothing.
using System;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics instance;

    private void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title)
    {
        Console.WriteLine("[Analytics] screen: " + title);
    }
}
