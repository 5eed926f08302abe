using UnityEngine;

/// <summary>
/// has indestructible objects
/// </summary>
public class IndestructibleObjects : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Keeps this object alive across scene loads, so switching between menu, game and co-op
        // scenes does not recreate it.
        DontDestroyOnLoad(gameObject);
    }
}
