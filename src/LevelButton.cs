/*
 * Holds the label that LevelManager reads as the level name when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Text LevelText;
}
