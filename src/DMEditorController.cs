/*
 * Drives the map editor's UI. On the first run (no "EDITOR_HELP" key in PlayerPrefs), Start opens
 * the help canvas. The back button and the device back key both save the map and load the "menu"
 * scene. Play saves the map, sets Util.CURRENT_MAP to -1 and stores the save result in
 * Util.EDITOR_MAP before loading "game", so the game scene can tell it should run the editor map.
 */
using System;
using MapEditor;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;


public class DMEditorController : MonoBehaviour
{
    public GameObject backButtonObj;
    public GameObject playButtonObj;
    public Text diamondCounterText;
    public Image diamondCounterImage;

    void Start()
    {
        if (!PlayerPrefs.HasKey("EDITOR_HELP"))
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/EditorHelpCanvas");
            Object.Instantiate(prefab);
        }
    }

    void Update()
    {
        if (Util.clickBackButton())
        {
            backButton();
        }
    }

    public void backButton()
    {
        EditorController.instance.savePanelController.save();
        Application.LoadLevel("menu");
    }

    public void playButton()
    {
        SavePanelController savePanelController = EditorController.instance.savePanelController;
        Util.CURRENT_MAP = -1;
        Util.EDITOR_MAP = savePanelController.save();
        Application.LoadLevel("game");
    }

    private void changePalette(bool isEditorPalette)
    {
        backButtonObj.SetActive(isEditorPalette);
        playButtonObj.SetActive(isEditorPalette);

        Color color = diamondCounterImage.color;
        Color color2 = diamondCounterText.color;

        // Outside the editor palette the diamond counter is faded to 25% opacity rather than
        // hidden, and the back and play buttons are deactivated.
        color.a = isEditorPalette ? 1 : 0.25f;
        color2.a = isEditorPalette ? 1 : 0.25f;

        diamondCounterImage.color = color;
        diamondCounterText.color = color2;
    }
}
