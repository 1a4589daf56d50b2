using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Serializable so the group appears in the inspector. The button indices are set only through the
/// setters.
/// </summary>
[System.Serializable]
public class ThrusterSettings
{
	[HideInInspector]
	public int push_button;

	[HideInInspector]
	public int pull_button;

	public float force; 

	public Text force_text;

}

[System.Serializable]
public class HoverSettings
{
	[HideInInspector]
	public int up_button;

	[HideInInspector]
	public int down_button;

	public float speed; 
	
	public Text speed_text;
}

[System.Serializable]
public class DynamiteSettings
{
	[HideInInspector]
	public int button;
	
	public float time; 
	
	public Text time_text;
}

[System.Serializable]
public class WorldSetting
{
	public Text gravity_x;
	public Text gravity_y;
	public Text gravity_z;
}

/// <summary>
/// Holds the current tool settings. Each value setter stores the value first and then refreshes its
/// label, so the value is kept even if the label is unassigned and the text update throws.
/// </summary>
public class Parameter : MonoBehaviour
{
	public ThrusterSettings thrusterSettings;
	public HoverSettings hoverSerttings;
	public DynamiteSettings dynamiteSettings;
	public WorldSetting worldSettings;

	void Awake()
	{
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		
	}

	/// <summary>
	/// Функция установки значения силы тяги.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetThusterValue(float value)
	{
		thrusterSettings.force = value;
		// Uses the default float formatting of the current culture, so the label may show a comma
		// as the decimal separator.
		thrusterSettings.force_text.text = value.ToString ();
	}

	/// <summary>
	/// Функция установки кнопки функции тяга.
	/// </summary>
	/// <param name="button">Button.</param>
	public void SetThusterPush(int button)
	{
		thrusterSettings.push_button = button;
	}

	/// <summary>
	/// Функция установки кнопки функции притягивание.
	/// </summary>
	/// <param name="button">Button.</param>
	public void SetThusterPull(int button)
	{
		thrusterSettings.pull_button = button;
	}

	/// <summary>
	/// Функция установки значения силы полета.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetHoverValue(float value)
	{
		hoverSerttings.speed = value;
		hoverSerttings.speed_text.text = value.ToString ();
	}
	
	/// <summary>
	/// Функция установки кнопки взлета.
	/// </summary>
	/// <param name="button">Button.</param>
	public void SetHoverUp(int button)
	{
		hoverSerttings.up_button = button;
	}

	/// <summary>
	/// Функция установки кнопки падения.
	/// </summary>
	/// <param name="button">Button.</param>
	public void SetHoverDown(int button)
	{
		hoverSerttings.down_button = button;
	}


	/// <summary>
	/// Функция для установки времени таймера взрыва.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetDynamiteValue(float value)
	{
		dynamiteSettings.time = value;
		dynamiteSettings.time_text.text = value.ToString ();
	}

	/// <summary>
	/// Функция установки кнопки запуска таймера.
	/// </summary>
	/// <param name="button">Button.</param>
	public void SetDynamiteButton(int button)
	{
		dynamiteSettings.button = button;
	}

	/// <summary>
	/// The gravity setters only update labels. Nothing here changes physics gravity.
	/// </summary>
	public void SetGravityX_Value(float value)
	{
		worldSettings.gravity_x.text = value.ToString ();
	}

	public void SetGravityY_Value(float value)
	{
		worldSettings.gravity_y.text = value.ToString ();
	}

	public void SetGravityZ_Value(float value)
	{
		worldSettings.gravity_z.text = value.ToString ();
	}
	
}
