/*
 * Lazily provides one GameConfig. Config creates a ConfigController object when no instance has
 * woken yet, and returns its config field.
 */
using UnityEngine;

public class ConfigController : MonoBehaviour
{
    public GameConfig config;
    public static ConfigController instance;

    private ConfigController()
    {
        // Fills config with a new GameConfig when it has no value at construction.
        if (config == null)
        {
            config = new GameConfig();
        }
    }

    void Awake()
    {
        instance = this;
    }

    public static GameConfig Config
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("ConfigController");
                ConfigController.instance = go.AddComponent<ConfigController>();
            }

            return instance.config;
        }
    }
}
