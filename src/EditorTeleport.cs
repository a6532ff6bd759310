/*
 * Keeps a counter and shows it in the object's TextMesh; the num setter and incNum both refresh
 * the text after changing it.
 */
using UnityEngine;

public class EditorTeleport : MonoBehaviour
{
  private int _num;
  private TextMesh _textMesh;

  public int num
  {
    get
    {
      return _num;
    }
    set
    {
      _num = value;
      _textMesh.text = _num.ToString();
    }
  }

  void Awake()
  {
    _num = 0;
    _textMesh = GetComponent<TextMesh>();
  }

  public void incNum()
  {
    _num++;
    // Wraps within 0 to 12, so 12 steps to 13 and resets to 0.
    if (_num > 12)
      _num = 0;
    _textMesh.text = _num.ToString();
  }
}
