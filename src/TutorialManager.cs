using UnityEngine;

/// <summary>
/// Interactive tutorial of the first game
/// </summary>
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// first instruction, hidden when the round starts
    /// </summary>
    public GameObject tutorial1;

    /// <summary>
    /// second instruction, shown at the bang
    /// </summary>
    public GameObject tutorial2;

    private void Start()
    {
        // Once the tutorial is done, later games have no tutorial object to find.
        if (PlayerPrefs.GetInt(PrefKeys.Tutorial, 0) != 0)
        {
            gameObject.SetActive(false);
        }
    }

    public void ShowSecondInstruction()
    {
        tutorial2.SetActive(true);
    }

    /// <summary>
    /// Hides the second instruction at the first scored shot, which completes the tutorial.
    /// </summary>
    public void HideSecondInstruction()
    {
        tutorial2.SetActive(false);
        PlayerPrefs.SetInt(PrefKeys.Tutorial, 1);
    }
}
