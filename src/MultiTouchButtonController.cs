/*
 * A singleton that turns raw touches into button messages. Each Update reads the touches that
 * TouchController reported as started or ended. For each started touch it casts a ray along +z
 * from the touch's world point against buttonLayer, records the finger and button, and sends
 * buttonDown. When that finger lifts, buttonUp goes to the recorded button. buttonUpInside follows
 * only if the lift point hits the same button and the finger moved less than MOVEMENT_ERROR
 * pixels. When several touches start or end in the same frame, buttonDown and buttonUpInside go
 * only to buttons whose Button component has allowMultitouch.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiTouchButtonController : MonoBehaviour
{
    struct ButtonSeleced
    {
        public GameObject button;
        public int fingerId;
        public Vector2 touchPosition;
    }

    /// <summary>
    /// This is computed once, when the class is first used, from the screen size at that moment. On
    /// a 1920×1080 screen it is 96 + 54 = 150 pixels.
    /// </summary>
    private static float MOVEMENT_ERROR= 0.05f*Screen.width + 0.05f*Screen.height;
    private const float RAYCAST_MAX_DISTANCE = 999f;
    private static Vector3 RAYCAST_DIRECTION = new Vector3(0f, 0f, 1f);

    public static MultiTouchButtonController instance = null;
    public LayerMask buttonLayer;

    private List<ButtonSeleced> listButtonsPressed;
	
	void Awake ()
	{
        if (instance == null)
        {
            listButtonsPressed = new List<ButtonSeleced>();
            instance = this;
        }
        else
        {
            // A second controller destroys its whole GameObject, not just this component.
            Destroy(gameObject);
        }
	}
	
	void Update()
    {
        Touch[] newTouches = TouchController.instance.newTouches;
        if (newTouches != null)
        {
            bool multitouch = newTouches.Length > 1;
            foreach (Touch touch in newTouches)
            {
                fingerDown(touch.position, touch.fingerId, multitouch);
            }
        }
        Touch[] loseTouches = TouchController.instance.loseTouches;
        if (loseTouches != null)
        {
            bool multitouch = loseTouches.Length > 1;
            foreach (Touch touch in loseTouches)
            {
                fingerUp(touch.position, touch.fingerId, multitouch);
            }
        }
    }

    private void fingerDown(Vector2 pos, int fingerId, bool multitouch)
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos), RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, buttonLayer);
        if (!hit)
        {
            return;
        }
        ButtonSeleced seleced;
        seleced.button = hit.collider.gameObject;
        seleced.fingerId = fingerId;
        seleced.touchPosition = pos;
        // The press is recorded even when buttonDown is withheld for multitouch, so that finger's
        // later release still sends buttonUp.
        listButtonsPressed.Add(seleced);
        Button button = seleced.button.GetComponent<Button>();
        // (button) uses Unity's object-to-bool conversion, so it is false when there is no Button
        // component.
        if (!multitouch || ((button) && button.allowMultitouch))
        {
            seleced.button.SendMessage("buttonDown", fingerId, SendMessageOptions.DontRequireReceiver);
        }
    }
	
	private void fingerUp(Vector2 pos, int fingerID, bool multitouch)
	{
        // Only the first record for this finger is taken. A release with no record, such as a
        // touch that missed every button, is ignored.
        int index = listButtonsPressed.FindIndex(xx => xx.fingerId == fingerID);
        if (index == -1)        
            return;
        ButtonSeleced buttonSeleced = listButtonsPressed[index];
        listButtonsPressed.RemoveAt(index);
        // The button may have been destroyed while the finger was down. The Unity null check then
        // skips the message.
        if (buttonSeleced.button)
            buttonSeleced.button.SendMessage("buttonUp", SendMessageOptions.DontRequireReceiver);

        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos), RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, buttonLayer);
        if (!hit)
        {
            return;
        }
        if (buttonSeleced.fingerId == fingerID && hit.collider.gameObject == buttonSeleced.button)
        {
            Button button = buttonSeleced.button.GetComponent<Button>();
            if (!multitouch || ((button) && button.allowMultitouch))
            {
                Vector2 movement = pos - buttonSeleced.touchPosition;
                // The drift is measured in screen pixels between press and release positions. A
                // drag beyond this threshold releases the button without counting as a click.
                if (movement.magnitude < MOVEMENT_ERROR)
                {
                    buttonSeleced.button.SendMessage("buttonUpInside", fingerID, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
	}
    
    private void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
}
