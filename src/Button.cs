/*
 * Forwards a press to listener through SendMessage with the method name in message, either on
 * press or on release inside, as onButtonDown chooses.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	public GameObject listener;
	public string message;
	public int[] intParameters;
	public bool onButtonDown;
	public bool sendFingerId = false;
	public bool allowMultitouch = true;

	public void buttonDown(int fingerId){
		if(!onButtonDown){
			return;
		}
		action(fingerId);
	}
	
	public void buttonUp(){
	}

	public void buttonUpInside(int fingerId){
		if(onButtonDown){
			return;
		}
		action(fingerId);
	}

	/// <summary>
	/// The payload is fingerId when sendFingerId is set; otherwise there is no argument, the single
	/// int, or the whole intParameters array.
	/// </summary>
	private void action(int fingerId){
		if(listener == null){
			return;
		}
		if(sendFingerId){
			listener.SendMessage(message, fingerId);
			return;
		}
		if(intParameters.Length == 0){
			listener.SendMessage(message);
		}
		else if(intParameters.Length == 1){
			listener.SendMessage(message, intParameters[0]);
		}
		else{
			listener.SendMessage(message, intParameters); 
		}
	}
}
