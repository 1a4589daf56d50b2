using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Drop-down list: number is the selected option. SetNumber selects an option, shows its name and
/// raises on_change with its index.
/// </summary>
public class DropDownMy : MonoBehaviour {

    public int number;
    public string[] options;
    public Text label;
    public UnityEvent<int> on_change;

    public void SetNumber(int num)
    {
        number = num;
        label.text = options[num];
        on_change.Invoke(num);
    }
}
