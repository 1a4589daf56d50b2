/*
 * Maps on-screen buttons to the gravity gun and tool gun. In GravityGun mode, fire toggles between
 * grabbing and releasing an object, rotate toggles gravi_gun.rotation and disables camera
 * rotation, and held plus or minus buttons change the hold distance. Release, freeze and Reset
 * restore the button colors cached in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightPanel : MonoBehaviour {

	public enum Mode
	{
		GravityGun,
		ToolGun,
		FireMode
	}

	public Image fire_button;

	public GameObject[] fire_childs;

	public Image rotate_button;

	public Mode mode;

	public GraviPushka gravi_gun;
	public ToolGun tool_gun;

	bool press;

	bool plus;
	bool min;
	bool rotate;

	public  Color press_fire_color;

	Color start_fire_color;

	public  Color press_rotate_color;
	
	Color start_rotate_color;
	
	// Use this for initialization
	void Start () {

		start_fire_color = fire_button.color;
		start_rotate_color = rotate_button.color;
		SetActiveFireChilds (false);
	}
	
	// Update is called once per frame
	void Update () {

		// Distance changes by 0.1 per frame while a button is held, so the rate depends on frame
		// rate. It pauses while rotate mode is on.
		if (!rotate) {
			if (plus) {
				gravi_gun.DistancePlus (0.1f);
			}

			if (min) {
				gravi_gun.DistancePlus (-0.1f);
			}
		}
		
	}

	/// <summary>
	/// For fire button down.
	/// </summary>
	public void FireDown()
	{

		// FireMode has no case, so the fire button does nothing in that mode.
		switch (mode) {
		case Mode.GravityGun:
			if (press == true) {
				SetActiveFireChilds (false);
				rotate = false;
				gravi_gun.rotation = rotate;
				gravi_gun.DropObject ();
				fire_button.color = start_fire_color;
				press = false;
				rotate_button.color = start_rotate_color;
				ScriptHelper.Instance.game_manager.RotateCamera(true);
			} else {
				gravi_gun.GetObject ();

				// If gravi_gun reports nullObject after GetObject, the panel stays released with
				// its colors unchanged.
				if (gravi_gun.nullObject) {
					return;
				}

				SetActiveFireChilds (true);
				fire_button.color = press_fire_color;
				press = true;
			}
			break;
		case Mode.ToolGun:
			tool_gun.GetObject();
			break;
		
		}
	}

	/// <summary>
	///  For fire button up.
	/// </summary>
	public void FireUp()
	{
	}

	/// <summary>
	/// Set active fire childs.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	void SetActiveFireChilds(bool b)
	{
		foreach (GameObject go in fire_childs) {
			go.SetActive(b);
		}
	}

	/// <summary>
	/// For freeze button down.
	/// </summary>
	public void FreezeDown()
	{
		// Freezing applies only while an object is held in GravityGun mode. Camera rotation is
		// restored only if rotate mode was on.
		if (press == true && mode == Mode.GravityGun) {
				SetActiveFireChilds (false);
				gravi_gun.FreezObject ();
				fire_button.color = start_fire_color;
				rotate_button.color = start_rotate_color;
				press = false;
			    if(rotate){
					rotate = false;
					gravi_gun.rotation = rotate;
					ScriptHelper.Instance.game_manager.RotateCamera(true);
			    }
			
		}

	}

	public void PlusDown()
	{
		plus = true;
	}

	public void PlusUp()
	{
		plus = false;
	}

	public void MinDown()
	{
		min = true;
	}

	public void MinUp()
	{
		min = false;
	}

	public void RotateDown()
	{
		// Toggles rotate mode; in this method, camera rotation is always set to the inverse of
		// rotate.
		if (rotate) {
			rotate_button.color = start_rotate_color;
			rotate = false;
			gravi_gun.rotation = rotate;
			ScriptHelper.Instance.game_manager.RotateCamera(true);
		}
		else {
			rotate_button.color = press_rotate_color;
			ScriptHelper.Instance.game_manager.RotateCamera(false);
			rotate = true;
			gravi_gun.rotation = rotate;
		}
	}

	/// <summary>
	/// Repeats FireDown's release path, and does nothing when no object is held.
	/// </summary>
	public void Reset()
	{
		if (press == true) {
			SetActiveFireChilds (false);
			rotate = false;
			gravi_gun.rotation = rotate;
			gravi_gun.DropObject ();
			fire_button.color = start_fire_color;
			press = false;
			rotate_button.color = start_rotate_color;
			ScriptHelper.Instance.game_manager.RotateCamera(true);
		}
		
	}

}
