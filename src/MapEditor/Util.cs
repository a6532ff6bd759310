/*
 * Helpers: a coroutine that calls function after delay seconds, and the local time as
 * month/day/year hour:minute text.
 */
using UnityEngine;
using System.Collections;
using System;

namespace MapEditor{
public class Util : MonoBehaviour{
	public static IEnumerator functionWithDelay(SimpleFunction function, float delay){
		yield return new WaitForSeconds(delay);
		function();
	}

	public static string getTime(){
		return DateTime.Now.ToString("MM/dd/yy H:mm");
	}
}}
