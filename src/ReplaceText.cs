/*
 * Swaps fontToReplace for newFont on every Text object found in the scene when Start runs, which
 * also happens in edit mode, keeping each one's font size.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ReplaceText : MonoBehaviour {

    public Font fontToReplace;
    public Font newFont;

    // Use this for initialization
    void Start () {

       Debug.Log("replacing fonts");

       Text[] sceneText = GameObject.FindObjectsOfType(typeof(Text)) as Text[];	

 		foreach(Text txt in sceneText)
        {
         	if(txt.font == fontToReplace) {
                int fontSize = txt.fontSize;

            	txt.font = newFont;
                txt.fontSize = fontSize;
            }
 		}
	}
	
}
