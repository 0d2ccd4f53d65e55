// Plays the Unity host's part for the menu scene, which is not written as a scene file: builds
// the scene's objects, runs frames, and turns typed lines into the messages that the menu's
// buttons and slider would send.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class MenuScene
{
    const float FrameTime = 0.1f;

    /// <summary>
    /// Every public field of type GameObject on the menu; arrays such as SeletionMode are left out.
    /// The constructor fills each field with a new object, and ToString lists the active ones as
    /// shown panels.
    /// </summary>
    static readonly FieldInfo[] Objects = typeof(NguiMainContorller).GetFields()
        .Where(f => f.FieldType == typeof(GameObject)).ToArray();

    public readonly NguiMainContorller Menu;
    readonly AudioSource cameraAudio;

    public MenuScene()
    {
        // Drops the objects left by an earlier scene in the same process, even those kept with
        // DontDestroyOnLoad, and resets the level name so Main's loop runs again.
        GameObject.all.Clear();
        Application.loadedLevelName = "";
        Menu = Make<NguiMainContorller>("Menu");
        foreach (FieldInfo field in Objects)
        {
            GameObject panel = new GameObject(field.Name);
            // Only the main menu panel and Item01 start active; every other panel stays hidden
            // until a message shows it.
            panel.SetActive(field.Name == "MenuPannel" || field.Name == "Item01");
            field.SetValue(Menu, panel);
        }
        // Gives an OnClick sent to Item01 a receiver that prints the centring line.
        Menu.Item01.AddComponent<UICenterOnClick>();
        Menu.Music = Make<UISlider>("Music");
        Menu.CoinsPlayer = Make<UILabel>("CoinsPlayer");
        Menu.SeletionMode = new[] { "Easy", "Medium", "Hard" }.Select(n => Make<UITexture>(n).gameObject).ToArray();
        Menu.SelectedList = new[] { "EasyLaps", "MediumLaps", "HardLaps" }.Select(Make<UILabel>).ToArray();
        Menu.spritesLocks = new[] { "Lock1", "Lock2", "Lock3", "Lock4" }.Select(n => new GameObject(n)).ToArray();
        cameraAudio = Make<AudioSource>("Main Camera");
        // Tagged so that FindGameObjectWithTag("MainCamera") returns this camera.
        cameraAudio.gameObject.tag = "MainCamera";
        Make<AdMob>("admob");
        // Reads ads.json from beside the program, so a missing file throws here, before any frame
        // runs.
        Make<JsonParsing>("JsonParsing").AdsJson = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ads.json")));
    }

    /// <summary>
    /// Each component gets its own new GameObject with the given name, registered in
    /// GameObject.all, where Find and the frame loop look.
    /// </summary>
    static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    // Start once, Update every frame, then due Invokes and coroutines.
    public void Frames(float seconds)
    {
        // Runs seconds / 0.1 + 2 frames: Frames(1) gives 12 frames, and Frames(0) still gives 2,
        // so Start and one Update always run.
        for (int frame = 0; frame < seconds / FrameTime + 2; frame++)
        {
            Time.time += FrameTime;
            // The list is built once per frame from active objects only. An object shown or a
            // component added during the frame waits for the next one, and behaviours on hidden or
            // unloaded objects stop updating, invoking and resuming.
            List<MonoBehaviour> behaviours = GameObject.all.Where(o => o.activeSelf)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            behaviours.ForEach(b => b.Call("Update"));
            foreach (MonoBehaviour behaviour in behaviours)
            {
                // Due calls are copied first so the list can change while they run; an Invoke
                // added now with no delay runs on the next frame.
                foreach (var call in behaviour.invokes.Where(i => i.due <= Time.time).ToList())
                {
                    behaviour.invokes.Remove(call);
                    behaviour.Call(call.methodName);
                }
                // Each coroutine moves one step per frame, and one whose MoveNext returns false is
                // dropped.
                behaviour.coroutines.RemoveAll(routine => !routine.MoveNext());
            }
        }
    }

    // "Music=0.4" moves the slider, "SelectedList1=04" scrolls that lap list, any other line is
    // a button's message; then one second of game time runs.
    public void Send(string line)
    {
        // Splits at the first '=' only, so a plain button name gives one part and goes to
        // SendMessage.
        string[] pair = line.Split('=', 2);
        // A value that is not a number makes float.Parse throw, and an index outside 0 to 2 after
        // SelectedList throws too.
        if (pair.Length == 2 && pair[0] == "Music")
        {
            Menu.Music.value = float.Parse(pair[1], CultureInfo.InvariantCulture);
            Menu.SendMessage("MusicSlideVal");
        }
        else if (pair.Length == 2 && pair[0].StartsWith("SelectedList"))
            Menu.SelectedList[int.Parse(pair[0].Substring("SelectedList".Length))].text = pair[1];
        else
            Menu.SendMessage(line);
        // A second of game time follows every line, so Invokes due within that second run before
        // the state is printed.
        Frames(1);
    }

    public override string ToString() => string.Join(" | ",
        "shown: " + string.Join(" ", Objects.Select(f => (GameObject)f.GetValue(Menu))
            .Where(o => o.activeSelf && o != Menu.Item01).Select(o => o.name)),
        "coins: " + Menu.CoinsPlayer.text,
        "volume: " + cameraAudio.volume.ToString(CultureInfo.InvariantCulture) + (cameraAudio.mute ? " muted" : ""),
        "locked: " + string.Join(" ", Menu.spritesLocks.Where(o => o.activeSelf).Select(o => o.name)),
        "tints: " + string.Join(" ", Menu.SeletionMode.Select(o => o.GetComponent<UITexture>().color)),
        "ModeCurrent=" + NguiMainContorller.ModeCurrent + " ModeSelected=" + NguiMainContorller.ModeSelected
            + " LapsSelected=" + NguiMainContorller.LapsSelected + " JokieNo=" + NguiMainContorller.JokieNo);

    static void Main()
    {
        var scene = new MenuScene();
        // Two frames let Start run before the first state is printed.
        scene.Frames(0);
        Console.WriteLine(scene);
        string line;
        // Stops at the end of input or once a level has loaded.
        while (Application.loadedLevelName == "" && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "")
                continue;
            scene.Send(line.Trim());
            Console.WriteLine(scene);
        }
    }
}
