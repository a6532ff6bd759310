/*
 * Saves the editor map through the shared SavePanelController every five seconds of game time, and
 * again each time the application pauses or resumes.
 */
using UnityEngine;

namespace MapEditor
{
public class AutomaticSave : MonoBehaviour
{
  private const float TIME_AUTOMATIC_SAVE = 5;

  private float _timeNextSave;
  private SavePanelController _savePanelController;

  void Awake()
  {
    _savePanelController = EditorController.instance.savePanelController;
  }

  void Start()
  {
    // Set to the current time, so the first Update saves at once.
    _timeNextSave = Time.time;
  }

  void Update()
  {
    if (Time.time < _timeNextSave)
      return;
    _timeNextSave = Time.time + TIME_AUTOMATIC_SAVE;
    _savePanelController.save();
  }

  void OnApplicationPause(bool pause)
  {
    _savePanelController.save();
  }
}
}
