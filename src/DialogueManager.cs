using System;
using UnityEngine;

[Serializable]
/// <summary>
/// a character's name and lines
/// </summary>
public class Dialogue
{
    public string characterName;
    public string[] lines;
}

/// <summary>
/// Holds the dialogue of every character, at the same index as the skins and the menu's opponents
/// </summary>
public class DialogueManager : MonoBehaviour
{
    public Dialogue[] dialogues;

    /// <summary>
    /// one of the character's lines at random
    /// </summary>
    /// <param name="character"></param>
    public string GenerateDialogue(int character)
    {
        string[] lines = dialogues[character].lines;
        return lines[UnityEngine.Random.Range(0, lines.Length)];
    }
}
