// The game's start: loads MainScene, then plays it from commands typed one a line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
Scenes.Setup();
// A loaded scene runs one step, so that its objects have started before the next command.
SceneManager.LoadScene("MainScene");
Engine.Step();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words[0])
        {
            case "mouse": Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f); break;
            case "release": Input.Release(int.Parse(words[1])); break;
            case "wait": Engine.Run(float.Parse(words[1])); break;
            case "click": if (!Scenes.Click(words[1])) Console.WriteLine("no button " + words[1]); break;
            case "scene": SceneManager.LoadScene(words[1]); Engine.Step(); break;
            case "look": Look(); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("usage: mouse X Y | release B | wait S | click NAME | scene NAME | look");
    }
}

// One line an active object: name, tag, position, z rotation, and what it shows.
static void Look()
{
    foreach (GameObject o in Engine.objects)
    {
        LineRenderer laser = o.GetComponent<LineRenderer>();
        Console.WriteLine(o.name + " [" + o.tag + "] " + (Vector2)o.transform.position + " z " + o.transform.rotation.eulerAngles.z.ToString("F0")
            + Show("text", o.GetComponent<Text>()?.text) + Show("alpha", o.GetComponent<Image>()?.color.a)
            + Show("interactable", o.GetComponent<Button>()?.interactable)
            + Show("laser", laser == null ? null : (Vector2)laser.GetPosition(0) + " " + (Vector2)laser.GetPosition(1)));
    }
}

static string Show(string label, object value) => value == null ? "" : " " + label + " " + value;
