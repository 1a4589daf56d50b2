/*
 * Fills a UI list with one button per .xml file in the save folder that SaveAndLoad uses. Each
 * button gets a display name, the file name, the scene name from the root element and a reference
 * back here. GetListSaves rebuilds the list from scratch, and DeleteFile removes a file and then
 * rebuilds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Xml;

/// <summary>
/// Builds one load button for each readable .xml save in the save folder and handles deleting saves.
/// </summary>
public class SavesList : MonoBehaviour
{
    string folder;
    List<Button> buttons = new List<Button>();
    public Button button;
    public Transform parentButton;

    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment");
            using (AndroidJavaObject externalStorageDirectory = environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
            {
                string path = externalStorageDirectory.Call<string>("getPath");
                folder = path + "/SimpleBox2/Saves/";
            }
        }
        else
        {
            // Only the PC folder is created here; GetListSaves creates any missing folder anyway.
            folder = "Assets/SavePc/";
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }
        GetListSaves();
    }

    public void GetListSaves()
    {
        // Old buttons are destroyed first so a refresh does not duplicate entries.
        foreach (Button b in buttons)
        {
            Destroy(b.gameObject);
        }
        buttons.Clear();

        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }

        DirectoryInfo dir = new DirectoryInfo(folder);

        FileInfo[] saves = dir.GetFiles("*.xml");

        foreach (FileInfo f in saves)
        {
            Button b = Instantiate(button);
            LoadButton loadButton = b.GetComponent<LoadButton>();

            b.transform.SetParent(parentButton);
            // SetParent keeps world scale by default, so scale is reset to 1 inside the layout
            // parent.
            b.transform.localScale = new Vector3(1, 1, 1);

            // The display name stops at the first dot, e.g. "car.v2.xml" shows as "car"; the *.xml
            // pattern ensures a dot exists.
            loadButton.save_name = ReadStringWithoutPoint(f.Name);
            // Keeps the extension, the form that Load and DeleteFile expect.
            loadButton.file_name = f.Name;
            loadButton.saveList = this;

            XmlTextReader reader = new XmlTextReader(folder + f.Name);
            reader.XmlResolver = null;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(reader);
            }
            catch (XmlException)
            {
                // A damaged save gets no button; the others are still listed.
                Destroy(b.gameObject);
                continue;
            }
            finally
            {
                reader.Close();
            }
            XmlNode root = doc.DocumentElement;
            // SaveAndLoad names the root element after the scene, so map tells which scene a save
            // belongs to.
            loadButton.map = root.Name;

            buttons.Add(b);
        }
    }

    public void DeleteFile(string filename)
    {
        string path = folder + "/" + filename;
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        GetListSaves();
    }

    string ReadStringWithoutPoint(string str)
    {
        string mapping = string.Empty;
        for (int i = 0; str[i] != '.'; i++)
        {
            mapping += str[i];
        }
        return mapping;
    }
}
