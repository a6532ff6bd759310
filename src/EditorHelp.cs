/*
 * Closes the help panel when the back button is clicked by destroying its parent canvas, first
 * storing EDITOR_HELP = 1 in PlayerPrefs if the toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorHelp : MonoBehaviour
{

  public GameObject mainPanel;
  public Toggle toggle;

  void Start()
  {
    transform.parent.GetComponent<Canvas>().worldCamera = Camera.main;
  }
  void Update()
  {
    if (Util.clickBackButton())
      close();
  }

  void close()
  {
    if (toggle.isOn)
      PlayerPrefs.SetInt("EDITOR_HELP", 1);
    Destroy(transform.parent.gameObject);
  }

  void clickDontShowAgain()
  {
    toggle.isOn = !toggle.isOn;
  }
}
