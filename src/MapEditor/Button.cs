/*
 * Turns button events into a SendMessage call on the listener: onButtonDown fires on press,
 * pressing fires on each held-frame call, and with neither set the action fires on release inside.
 */
using UnityEngine;

namespace MapEditor
{
	public class Button:MonoBehaviour
	{
		public GameObject listener;

		public string message;

		public int[] args;

		public bool onButtonDown;
		public bool sendFingerId;
		public bool pressing;

		public bool allowMultitouch = true;

		public void buttonDown (int fingerId)
		{
			if (!onButtonDown)
				return;

			action (fingerId);
		}

		public void buttonUp ()
		{

		}

		public void buttonPressing (int fingerId)
		{
			if (!pressing)
				return;
			
			action (fingerId);
		}

		public void buttonUpInside (int fingerId)
		{
			if (onButtonDown)
				return;

			if (pressing)
				return; 

			action (fingerId);
		}

		private void action (int fingerId)
		{
			if (listener == null)
				return;

			if (sendFingerId) {
				listener.SendMessage (message, fingerId);
				return;
			}

			// The args length picks the call shape: none sends no argument, one sends that int,
			// and more send the whole array.
			if (args == null || args.Length == 0)
				listener.SendMessage (message);
			else if (args.Length == 1)
				listener.SendMessage (message, args [0]);
			else
				listener.SendMessage (message, args);

		}

	}

}
