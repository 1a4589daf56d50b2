/*
 * Settings panel that shows and changes graphics quality and camera sensitivity, keeping
 * sensitivity in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour {

    public DropDownMy dropdown_graphic;
    public Text sensitivity_value;
    public Slider sensitivity_slider;
    public PlayerControllerRigidbody player_controller;

    void Start () {
        dropdown_graphic.number = QualitySettings.GetQualityLevel();
        if (PlayerPrefs.HasKey("Sensitivity"))
        {
            int num = PlayerPrefs.GetInt("Sensitivity");
            sensitivity_value.text = num.ToString();
            sensitivity_slider.value = num;
        }
    }

    public void SetQualityLevel(int i)
    {
        QualitySettings.SetQualityLevel(i); 
    }

    public void SetSensitivity(float i)
    {
        sensitivity_value.text = i.ToString();
        player_controller.camSpeed = i;
        // Stored truncated: 7.8 sets camSpeed to 7.8 but saves 7.
        PlayerPrefs.SetInt("Sensitivity", (int)i);
    }

    public void DefaultSettings()
    {
        // Defaults are quality index 4 and sensitivity 10. The slider is moved after
        // SetSensitivity so the display, controller and PlayerPrefs agree.
        dropdown_graphic.SetNumber(4);
        SetSensitivity(10);
        sensitivity_slider.value = 10;
    }
}
