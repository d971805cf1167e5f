/*
 * Creates dialogs by cloning prefabs from baseDialogs, indexed by the DialogType value, and shows
 * them; Awake publishes the component through instance.
 */
using UnityEngine;

public class DialogController : MonoBehaviour {

	public static DialogController instance;
	[HideInInspector]
	public Dialog[] baseDialogs;

	public void Awake(){
		instance = this;
	}

	//show base dialog
	public void ShowDialog(DialogType type){
		Dialog dialog = GetDialog (type);
		dialog.Show ();
	}

	//show custom dialog
	public void ShowDialog(Dialog dialog){
		dialog.Show ();
	}

	public Dialog GetDialog(DialogType type, string from=""){
		// Type and source are written onto the prefab itself before cloning, so the clone inherits
		// them.
		Dialog baseDialog = baseDialogs [(int)type];
		baseDialog.dialogType = type;
		baseDialog.from = from;
		return Instantiate (baseDialog, transform.position, transform.rotation);
	}
}
