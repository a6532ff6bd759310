/*
 * Highlights the page dot that matches a GenericScroll's menuPosition, recoloring the dots and
 * letting only the selected one's animator loop. Each indicator needs a SpriteRenderer and an
 * Animator, and menuPosition must be a valid index into indicators.
 */
using UnityEngine;

public class GenericScrollIndicator : MonoBehaviour {

    public GenericScroll genericScroll;
    public GameObject[] indicators;
    public Animator[] animators;
    public Color normalColor;
    public Color selectedColor;

    int indicatorSelected;

    void Awake() {
        // Replaces any array assigned in the Inspector with the indicators' own animators.
        animators = new Animator[indicators.Length];
        for (int i = 0; i < indicators.Length; i++ ) {
            setColor(indicators[i], normalColor);
            animators [i] = indicators [i].GetComponent<Animator> ();
            animators [i].SetBool ("loop", false);
        }
        // indicatorSelected starts at 0, so the first dot is selected.
        setColor(indicators[indicatorSelected], selectedColor);
        animators[0].SetBool ("loop", true);
    }

    void Update() {
        if (genericScroll.menuPosition == indicatorSelected)
            return;
        setColor(indicators[indicatorSelected], normalColor);
        indicatorSelected = genericScroll.menuPosition;
        setColor(indicators[indicatorSelected], selectedColor);
        for (int i = 0; i < indicators.Length; i++) {
            animators [i].SetBool ("loop", i == indicatorSelected);
        }
    }

    void setColor (GameObject o, Color color) {
        o.GetComponent<SpriteRenderer>().color = color;
    }
}
