/*
 * Sends Unity Analytics custom events when a level is unlocked, the no-ads button is pressed or a
 * purchase succeeds. Each method passes an empty parameter dictionary with its event name.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class Unity_Analytics : MonoBehaviour {

	public void Level_Unlocked( int level_index )
	{
		// The index is part of the event name, e.g. 3 gives "Level_Unlocked_3". No parameters are
		// sent.
		var level_unlocked_string = "Level_Unlocked_"+level_index.ToString();
		var level_unlocked = new Dictionary<string, object>();
		Analytics.CustomEvent( level_unlocked_string, level_unlocked);
		// Of the three events, only the level event is also written to the console log.
		Debug.Log(level_unlocked_string);
	}

	public void NoAds_Button_Pressed()
	{
		var noads_button_pressed = new Dictionary<string, object>();
		Analytics.CustomEvent("NoAds_Button_Pressed", noads_button_pressed);
	}

	public void Purchase_Successful()
	{
		var purchase_successful = new Dictionary<string, object>();
		Analytics.CustomEvent("Purchase_Successful", purchase_successful);
	}

}
