/*
 * Static helpers that show a toast through AN_NotificationProxy; the one-argument overload passes
 * LENGTH_SHORT, which is 0.
 */
using UnityEngine;

public class AndroidToast {

	public const int LENGTH_SHORT = 0;
	public const int LENGTH_LONG = 1;
		
	public static void ShowToastNotification(string text){
		ShowToastNotification(text, LENGTH_SHORT);


	}
	
	public static void ShowToastNotification(string text, int duration){

		AN_NotificationProxy.ShowToastNotification(text, duration);
	}



}
