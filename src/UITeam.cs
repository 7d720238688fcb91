/*
 * Swaps places with the settings panel: showing it hides settings, closing it brings settings
 * back, and Start hides it at launch.
 */
using UnityEngine;

public class UITeam : CC3Node {
    public static UITeam INSTANCE;
    void Awake()
    {
        INSTANCE = this;
    }

    void Start () 
    {
        gameObject.SetActive(false);
    }

    public void showUI()
    {
        UISettings.INSTANCE.gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    public void closeUI()
    {
        gameObject.SetActive(false);
        UISettings.INSTANCE.gameObject.SetActive(true);
    }
}
