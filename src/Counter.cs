/*
 * Holds the diamond count for one scene in a static singleton. It shows the count as "N x" beside
 * the current world's gem sprite, and it sorts the count into text range labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Counter : MonoBehaviour {
  public static Counter instance;
  public Text counterText;
  public Image counterImage;
  private int numCoins;

  private void Awake() {
    instance = this;
    counterImage.sprite = Data.getGemSprite(Util.CURRENT_WORLD);
  }

  private void Start() {
    numCoins = 0;
    updateCounterText();
  }

  /// <summary>
  /// Uses the live instance directly with no null check, unlike restartCounter, so it needs a
  /// Counter in the scene.
  /// </summary>
  public static void catchCoin() {
    instance.numCoins++;
    instance.updateCounterText();
  }
  
  public static void restartCounter() {
    if (instance == null) {
      return;
    }
    instance.numCoins = 0;
    instance.updateCounterText();
  }

  private void updateCounterText() {
    counterText.text = numCoins + " x";
  }

  public static int getNumDiamonds() {
    return instance.numCoins;
  }
  
  /// <summary>
  /// Counts are tested against rising thresholds. For example, 13 fails the &lt;=12 test and passes
  /// &lt;=18, giving "11-18". Any count of 30 or more gives "30-30".
  /// </summary>
  public static string getNumDiamondsRange() {
    int num	= instance.numCoins;
    if (num <= 06) {
      return "00-06";
    }
    else if (num <= 12) {
      return "07-12";
    }
    else if (num <= 18) {
      return "11-18";
    }
    else if (num <= 24) {
      return "16-24";
    }
    else if (num < 30) {
      return "25-29";
    }
    return "30-30";
  }

  private void OnDestroy() {
    instance = null;
  }
}
