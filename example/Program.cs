// The host: builds a scene, then runs the commands of standard input (see README.md), one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Game
{
    public static void Main(string[] args)
    {
        // The platform is set after Start because Host.Reset, which Start calls, puts it back to
        // LinuxPlayer. Awake messages, sent while the scene loads inside Start, therefore still
        // see LinuxPlayer, while Start and Update from the first frame on see Android.
        Start(args.Length > 0 ? args[0] : "menu");
        if (args.Contains("android")) Application.platform = RuntimePlatform.Android;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // A failing command prints the exception's type and message, and the loop goes on
                // to the next line. Only a false result, once the game has quit, or the end of
                // input stops it.
                if (!Command(line)) break;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    public static void Start(string scene)
    {
        Host.Reset();
        Host.sceneBuilder = Scenes.Build;
        Host.Load(scene);
    }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public static bool Command(string line)
    {
        // Runs of spaces count as one. A blank line leaves command null, so no branch runs and
        // only the quit check at the end applies.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault(), name = words.ElementAtOrDefault(1);
        // The lookup is done before the command is known, so it also runs for commands whose
        // second word is a count or a key. With several scene objects of one name, the first in
        // the host's list wins, active or not.
        GameObject target = Host.SceneObjects.FirstOrDefault(g => g.name == name);
        // The commands that need no scene object come first. Every branch after the no-object
        // check uses target, so show, send, down, up, exit or look naming a missing object prints
        // that instead. A frames count stops early once a frame sets Host.quit.
        if (command == "frames")
            for (int i = int.Parse(name); i > 0 && !Host.quit; i--) Host.Frame();
        else if (command == "key")
            Host.Press(Enum.Parse<KeyCode>(name).ToString());
        else if (command == "button")
            Host.Press(name);
        else if (command == "axis")
            Host.Hold(name, float.Parse(words[2], CultureInfo.InvariantCulture));
        else if (command == "show" && name == null)
            foreach (GameObject g in Host.SceneObjects) Console.WriteLine(Describe(g));
        else if (command != null && target == null)
            Console.WriteLine("no object " + name);
        else if (command == "show")
            Console.WriteLine(Describe(target));
        else if (command == "send")
            target.SendMessage(words[2]);
        else if (command == "down")
            foreach (IPointerDownHandler handler in target.GetComponentsInChildren<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData());
        else if (command == "up")
            foreach (IPointerUpHandler handler in target.GetComponentsInChildren<IPointerUpHandler>()) handler.OnPointerUp(new PointerEventData());
        else if (command == "exit")
            foreach (IPointerExitHandler handler in target.GetComponentsInChildren<IPointerExitHandler>()) handler.OnPointerExit(new PointerEventData());
        else if (command == "look")
            Look(target);
        else if (command != null)
            Console.WriteLine("unknown command " + command);
        if (Host.quit) Console.WriteLine("quit");
        return !Host.quit;
    }

    // Turns the camera, as a head would, to the middle of the object's box.
    static void Look(GameObject target)
    {
        Transform camera = GameObject.Find("Dive_Camera").transform;
        BoxCollider box = target.GetComponent<BoxCollider>();
        // The box center is added as it is, without the object's rotation or scale. For the first
        // menu choice at (-9, 0, 10), whose center is (0, 1, 0), the point is (-9, 1, 10). From
        // the camera at (0, 1, 0) that is a level look along (-9, 0, 10), turned to the left.
        Vector3 point = target.transform.position + (box != null ? box.center : Vector3.zero);
        camera.rotation = Quaternion.LookRotation(point - camera.position);
    }

    static string Describe(GameObject g)
    {
        string text = g.name + (g.tag == "Untagged" ? "" : " [" + g.tag + "]") + " " + g.transform.position + " yaw " + g.transform.eulerAngles.y.ToString("F0");
        if (!g.transform.localScale.Equals(new Vector3(1, 1, 1))) text += " scale " + g.transform.localScale;
        if (!g.activeInHierarchy) text += " inactive";
        Animal animal = g.GetComponent<Animal>();
        if (animal != null) text += " " + animal.status;
        Animation animation = g.GetComponent<Animation>();
        if (animation != null)
            foreach (AnimationState state in animation)
                if (animation.IsPlaying(state.name)) text += " playing " + state.name;
        TextMesh mesh = g.GetComponent<TextMesh>();
        // Newlines in the text are written as \n, so each object stays on one output line.
        if (mesh != null) text += " \"" + mesh.text.Replace("\n", "\\n") + "\"";
        return text;
    }
}
