using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One save in the saves list: loads it into its map, or deletes it.
/// </summary>
public class LoadButton : MonoBehaviour {

    public string save_name;
    public string file_name;
    public string map;
    public SavesList saveList;
    public Text label;

    void Start()
    {
        label.text = save_name;
    }

    /// <summary>
    /// SaveAndLoad loads the "Level" save when the map starts.
    /// </summary>
    public void Load()
    {
        PlayerPrefs.SetString("Level", file_name);
        Application.LoadLevel(map);
    }

    public void Delete()
    {
        saveList.DeleteFile(file_name);
    }
}
