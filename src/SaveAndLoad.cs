/*
 * Writes the scene's built objects to an XML file and rebuilds them from one. Save gathers
 * top-level objects tagged WeldObject or NotWeldObject and writes one element per object, named
 * after it, holding world position, rotation, Rigidbody state and Dynamite settings. Inside it
 * goes one element per tagged descendant, with local transform and Thruster or HoverBall settings.
 * Load reverses this by loading each element name as a prefab from Resources, so element names
 * must match prefab names.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Xml;

public class SaveAndLoad : MonoBehaviour
{
    /// <summary>
    /// Working list for Save: filled with root transforms, written out, then cleared; any entries
    /// already present are written too.
    /// </summary>
    public List<Transform> objsSave;
    /// <summary>
    /// Ends with a slash, so Save and Load append the file name directly.
    /// </summary>
    string folder;

    /// <summary>
    /// Sets the save folder before the saved level is loaded, so the load path is already built. On
    /// Android it is under external storage. A missing folder is created.
    /// </summary>
    void Awake()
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
            folder = "Assets/SavePc/";
        }
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }
        LoadLevelOnStart();
    }

    void LoadLevelOnStart()
    {
        // GetString returns an empty string for a missing key, so nothing loads then; the stored
        // name goes to Load unchanged and must include the extension.
        string level = PlayerPrefs.GetString("Level");
        if(level!=string.Empty)
        {
            Load(level);
        }
    }

    public void Save(string fileName)
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("WeldObject");
        GameObject[] notObjects = GameObject.FindGameObjectsWithTag("NotWeldObject");

        foreach (GameObject g in objects)
        {
            // Only root objects become top-level elements; tagged parts below them are written as
            // child elements instead.
            if (g.transform.parent == null)
            {
                objsSave.Add(g.transform);
            }
        }
        foreach (GameObject g in notObjects)
        {
            if (g.transform.parent == null)
            {
                objsSave.Add(g.transform);
            }
        }


        XmlDocument xmlDoc = new XmlDocument();
        // The root element is named after the current scene; SavesList reads it back as the map
        // name.
        XmlNode rootNode = xmlDoc.CreateElement(Application.loadedLevelName);

        xmlDoc.AppendChild(rootNode);

        for (int i = 0; i < objsSave.Count; i++)
        {
            // rig is used without a null check, so each saved root object needs a Rigidbody.
            Rigidbody rig = objsSave[i].GetComponent<Rigidbody>();

            XmlElement objNode = xmlDoc.CreateElement(objsSave[i].name);

            objNode.SetAttributeNode(attribute("Px", xmlDoc, objsSave[i].position.x));
            objNode.SetAttributeNode(attribute("Py", xmlDoc, objsSave[i].position.y));
            objNode.SetAttributeNode(attribute("Pz", xmlDoc, objsSave[i].position.z));

            // Euler angles come back in the 0–360 range, e.g. a tilt of −10 is written as 350, and
            // Quaternion.Euler on load accepts either form.
            objNode.SetAttributeNode(attribute("Rx", xmlDoc, objsSave[i].eulerAngles.x));
            objNode.SetAttributeNode(attribute("Ry", xmlDoc, objsSave[i].eulerAngles.y));
            objNode.SetAttributeNode(attribute("Rz", xmlDoc, objsSave[i].eulerAngles.z));

            objNode.SetAttributeNode(attribute("Vx", xmlDoc, rig.velocity.x));
            objNode.SetAttributeNode(attribute("Vy", xmlDoc, rig.velocity.y));
            objNode.SetAttributeNode(attribute("Vz", xmlDoc, rig.velocity.z));

            objNode.SetAttributeNode(attribute("Mass", xmlDoc, rig.mass));
            objNode.SetAttributeNode(attribute("Gravity", xmlDoc, rig.useGravity));
            objNode.SetAttributeNode(attribute("Kinematic", xmlDoc, rig.isKinematic));

            Dynamite dynamite = objsSave[i].GetComponent<Dynamite>();

            // Button and Time are written only for dynamite, and Load reads them only when the
            // spawned prefab has a Dynamite component.
            if (dynamite != null)
            {
                objNode.SetAttributeNode(attribute("Button", xmlDoc, dynamite.butNum));
                objNode.SetAttributeNode(attribute("Time", xmlDoc, dynamite.time));
            }

            // The search is recursive and includes the object itself, so index 0 is skipped and
            // tagged descendants at any depth become direct children of objNode.
            Transform[] childen = objsSave[i].GetComponentsInChildren<Transform>();

            for (int j = 1; j < childen.Length; j++)
            {
                // Children with none of these four tags are not written, so Load does not rebuild
                // them separately.
                if (childen[j].tag != "WeldObject" && childen[j].tag != "NotWeldObject" && childen[j].tag != "Thruster" && childen[j].tag != "HoverBall")
                {
                    continue;
                }

                XmlElement childNode = xmlDoc.CreateElement(childen[j].name);

                // Local values are relative to the child's own parent, so they can be reapplied
                // after parenting on load.
                childNode.SetAttributeNode(attribute("Px", xmlDoc, childen[j].localPosition.x));
                childNode.SetAttributeNode(attribute("Py", xmlDoc, childen[j].localPosition.y));
                childNode.SetAttributeNode(attribute("Pz", xmlDoc, childen[j].localPosition.z));

                childNode.SetAttributeNode(attribute("Rx", xmlDoc, childen[j].localEulerAngles.x));
                childNode.SetAttributeNode(attribute("Ry", xmlDoc, childen[j].localEulerAngles.y));
                childNode.SetAttributeNode(attribute("Rz", xmlDoc, childen[j].localEulerAngles.z));

                if (childen[j].tag == "Thruster")
                {
                    Thruster thruster = childen[j].GetComponent<Thruster>();

                    childNode.SetAttributeNode(attribute("Push_B", xmlDoc, thruster.push_button));
                    childNode.SetAttributeNode(attribute("Pull_B", xmlDoc, thruster.pull_button));
                    childNode.SetAttributeNode(attribute("Force", xmlDoc, thruster.force));
                }
                if (childen[j].tag == "HoverBall")
                {
                    HoverBall hoverBall = childen[j].GetComponent<HoverBall>();

                    childNode.SetAttributeNode(attribute("Up_B", xmlDoc, hoverBall.up_button));
                    childNode.SetAttributeNode(attribute("Down_B", xmlDoc, hoverBall.down_button));
                    childNode.SetAttributeNode(attribute("Speed", xmlDoc, hoverBall.speed));
                    childNode.SetAttributeNode(attribute("Height", xmlDoc, hoverBall.height));

                }
                objNode.AppendChild(childNode);
            }

            rootNode.AppendChild(objNode);
        }
        // Clearing lets the next Save start empty instead of writing the same objects twice.
        objsSave.Clear();
        // The .xml extension is appended here: a call with "box" writes box.xml, and loading it
        // needs "box.xml".
        xmlDoc.Save(folder + fileName + ".xml");
    }

    /// <summary>
    /// fileName is used as given, extension included; a missing file only logs and returns.
    /// </summary>
    public void Load(string fileName)
    {
        if (!File.Exists(folder + fileName))
        {
            Debug.Log("Файла нет");
            return;
        }
        XmlTextReader reader = new XmlTextReader(folder + fileName);
        // A null resolver keeps the reader from fetching external entities or DTDs named in the
        // file.
        reader.XmlResolver = null;
        XmlDocument doc = new XmlDocument();
        try
        {
            doc.Load(reader);
        }
        finally
        {
            // Runs even when parsing fails; the parse exception itself still goes to the caller.
            reader.Close();
        }
        XmlNode root = doc.DocumentElement;

        foreach (XmlNode obj in root.ChildNodes)
        {
            // Missing or unparsable attributes read as 0 or false through the Get helpers, so an
            // element without position spawns at the origin.
            Vector3 pos = new Vector3(GetFloat(obj, "Px"), GetFloat(obj, "Py"), GetFloat(obj, "Pz"));
            Vector3 rot = new Vector3(GetFloat(obj, "Rx"), GetFloat(obj, "Ry"), GetFloat(obj, "Rz"));
            Vector3 vel = new Vector3(GetFloat(obj, "Vx"), GetFloat(obj, "Vy"), GetFloat(obj, "Vz"));

            float mass = GetFloat(obj, "Mass");

            bool useGravity = GetBool(obj, "Gravity");
            bool isKinematic = GetBool(obj, "Kinematic");

            // The element name picks the prefab; an unknown name skips that object together with
            // all its child elements.
            Rigidbody rig = Resources.Load<Rigidbody>(obj.Name);

            if (rig == null)
            {
                continue;
            }

            Rigidbody spawnedRig = Instantiate(rig, pos, Quaternion.identity);

            // Kinematic while placing, so position and rotation are set without physics reacting;
            // the saved flag, gravity and velocity are applied afterwards.
            spawnedRig.isKinematic = true;
            spawnedRig.position = pos;
            spawnedRig.rotation = Quaternion.Euler(rot);
            spawnedRig.isKinematic = isKinematic;
            spawnedRig.useGravity = useGravity;
            spawnedRig.velocity = vel;
            spawnedRig.name = obj.Name;

            Dynamite dynamite = spawnedRig.GetComponent<Dynamite>();

            if (dynamite != null)
            {
                dynamite.butNum = GetInt(obj, "Button");
                dynamite.time = GetFloat(obj, "Time");
            }

            foreach (XmlNode child in obj.ChildNodes)
            {
                Vector3 childPos = new Vector3(GetFloat(child, "Px"), GetFloat(child, "Py"), GetFloat(child, "Pz"));
                Vector3 childRot = new Vector3(GetFloat(child, "Rx"), GetFloat(child, "Ry"), GetFloat(child, "Rz"));

                GameObject item = Resources.Load<GameObject>(child.Name);

                if (item == null)
                {
                    continue;
                }

                GameObject spawnedItem = Instantiate(item, Vector3.zero, Quaternion.identity);

                Rigidbody itemRig = spawnedItem.GetComponent<Rigidbody>();
                Thruster thruster = spawnedItem.GetComponent<Thruster>();
                HoverBall hoverBall = spawnedItem.GetComponent<HoverBall>();

                // Attached parts move with the root Rigidbody, so their own body is removed.
                // Destroy only takes effect after the current frame's update, so the body is made
                // kinematic first. Hover balls keep theirs because they set their own velocity and
                // attach through a FixedJoint.
                if (itemRig != null && spawnedItem.tag != "HoverBall")
                {
                    itemRig.isKinematic = true;
                    Destroy(itemRig);
                }

                if (thruster != null)
                {
                    thruster.push_button = GetInt(child, "Push_B");
                    thruster.pull_button = GetInt(child, "Pull_B");
                    thruster.force = GetFloat(child, "Force");

                }

                if (hoverBall != null)
                {
                    hoverBall.up_button = GetInt(child, "Up_B");
                    hoverBall.down_button = GetInt(child, "Down_B");
                    hoverBall.speed = GetFloat(child, "Speed");
                    hoverBall.height = GetFloat(child, "Height");
                }
                // Parenting happens before the part's Start runs, which is where Thruster and
                // HoverBall look up the Rigidbody to work on.
                spawnedItem.transform.SetParent(spawnedRig.transform);

                // Set after SetParent so the values are relative to the new parent rather than the
                // world.
                spawnedItem.transform.localPosition = childPos;
                spawnedItem.transform.localRotation = Quaternion.Euler(childRot);

                // Renaming drops the "(Clone)" suffix Instantiate adds, so a later Save writes the
                // prefab name again.
                spawnedItem.name = child.Name;
            }
        }
    }

    /// <summary>
    /// float.ToString and float.Parse both use the current culture, so a file reads back as written
    /// only under a culture with the same decimal separator.
    /// </summary>
    private XmlAttribute attribute(string name, XmlDocument doc, float value)
    {
        XmlAttribute attribute = doc.CreateAttribute(name);
        attribute.Value = value.ToString();
        return attribute;
    }

    private XmlAttribute attribute(string name, XmlDocument doc, int value)
    {
        XmlAttribute attribute = doc.CreateAttribute(name);
        attribute.Value = value.ToString();

        return attribute;
    }

    private XmlAttribute attribute(string name, XmlDocument doc, bool value)
    {
        XmlAttribute attribute = doc.CreateAttribute(name);
        attribute.Value = value.ToString();

        return attribute;
    }

    private XmlAttribute attribute(string name, XmlDocument doc, string value)
    {
        XmlAttribute attribute = doc.CreateAttribute(name);
        attribute.Value = value;

        return attribute;
    }
    /// <summary>
    /// A missing attribute makes the indexer return null and .Value throw; that or a parse error is
    /// swallowed and 0 is returned.
    /// </summary>
    private float GetFloat(XmlNode node, string name)
    {
        try
        {
            return float.Parse(node.Attributes[name].Value);
        }
        catch
        {

        }
        return 0;
    }

    /// <summary>
    /// Missing or invalid gives 0, so a part with no saved button number listens to button 0.
    /// </summary>
    private int GetInt(XmlNode node, string name)
    {
        try
        {
            return int.Parse(node.Attributes[name].Value);
        }
        catch
        {

        }
        return 0;
    }

    /// <summary>
    /// bool.Parse accepts the True and False written by bool.ToString; anything else or a missing
    /// attribute gives false, so a missing Gravity turns gravity off.
    /// </summary>
    private bool GetBool(XmlNode node, string name)
    {
        try
        {
            return bool.Parse(node.Attributes[name].Value);
        }
        catch
        {

        }
        return false;
    }
}
