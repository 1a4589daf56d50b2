/*
 * Converts platform input into two 2D vectors, one for movement and one for looking, with the
 * control field picking the source: keyboard and mouse axes on Pc, or the on-screen joystick,
 * car_control or touchpad on Mobile. Mobile movement reads the GUIManager fetched in Awake, so
 * that component must be on the same GameObject.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour 
{
	public enum Control
	{
		Pc,
		Mobile
	}
	
	/// <summary>
	/// Контроллер.
	/// </summary>
	public Control control;

	/// <summary>
	/// The joystick.
	/// </summary>
	public Joystick joystick;

	/// <summary>
	/// The touchpad.
	/// </summary>
	public TouchPad touchpad;
	public  CarControl car_control;
	public bool inverseY;
	GUIManager gui_manager;
	void Awake()
	{
		
	   gui_manager =  GetComponent<GUIManager>();
	}
	/// <summary>
	/// Функция передвижения.
	/// </summary>
	public Vector2 Move(bool raw)
	{
		Vector2 direction = Vector2.zero;
		
		switch (control)
		{
		case Control.Pc:


			// With raw set, Unity's axis smoothing is skipped, so key input jumps straight to -1,
			// 0 or 1.
			if(raw){
				direction = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
			}else{
			     direction = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
			}
			break;
		case Control.Mobile:
			if (gui_manager.controller_type == GUIManager.ControllerType.Joystick) {
				direction = new Vector2 (joystick.joydelta.x, joystick.joydelta.z);
			}else{
				direction = new Vector2 (car_control.x, car_control.y);
			}
			break;
		}

		return direction;
	}
	
	/// <summary>
	/// Функция поворота.
	/// </summary>
	/// <returns>The rotation.</returns>
	public Vector2 Rotation()
	{
		Vector2 direction = Vector2.zero;
		
		switch (control)
		{
		case Control.Pc:
			// Pitch is negated unless inverseY is set, so a mouse Y of 0.5 gives -0.5.
			direction = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")*(inverseY ? 1 : -1));
			break;
		case Control.Mobile:
			direction = new Vector2(touchpad.x,  touchpad.y*(inverseY ? 1 : -1));
			break;
		}

		return direction;
	}
}
