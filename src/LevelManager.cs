/*
 * Builds the level-select menu: it numbers the buttons from 1, disables those above the saved
 * "levelReached" value, and makes each LevelButton-tagged object fade to "level" plus its label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public Transform LevelPanel;
    public Button[] btns;
    public LevelChanger fader;

    void Start()
    {
        for (int i=0; i < btns.Length; i++)
        {
            // The array's length comes from the inspector, so the panel needs at least that many
            // children, each with a Button.
            btns[i]=LevelPanel.GetChild(i).GetComponent<Button>();
        }
        FillList();
    }

    void FillList()
    {
        int unlockedLvlCount = PlayerPrefs.GetInt("levelReached", 1);
        Debug.Log(unlockedLvlCount);
        

        for (int i = 0; i < btns.Length; i++)
        {
            
            btns[i].GetComponentInChildren<Text>().text = (i + 1).ToString();
            btns[i].GetComponentInChildren<Text>().fontSize = 38;
           
            // With levelReached at 3, buttons 1 to 3 stay clickable and buttons from 4 on are
            // disabled.
            if (i+1 > unlockedLvlCount)
            {
                btns[i].interactable = false;
            }
        }
        AddListeners();
    }

    public void Fade(string lvl)
    {
        fader.FadeToLevel("level"+lvl);
    }

    void AddListeners()
    {
        GameObject[] levelButtons = GameObject.FindGameObjectsWithTag("LevelButton");

        foreach (GameObject levelButton in levelButtons)
        {
            LevelButton button = levelButton.GetComponent<LevelButton>();
            // The label is read when clicked, so the scene name follows whatever text the button
            // shows.
            button.GetComponent<Button>().onClick.AddListener(() => {
                Fade(button.LevelText.text);
            });

        }

    }

}
