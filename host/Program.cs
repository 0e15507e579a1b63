// The start: does the engine's part and no more. It creates the first scene's objects, runs the
// player loop of the Unity stand-in and prints the log as it goes, then a text view of the screen.
//   Host [--frames N] [--key KEY[+KEY...]]... [--click PATH]... [--wait N]...
//        [--type PATH TEXT]... [--ui-drag PATH X,Y]... [--screen NAME [--boot]] [world touches, see WorldInput.cs]
// --ui-drag drags a UI object with the pointer to a screen point; touches on the world are in WorldInput.cs.
// --screen starts a developer screen on its own (see DevScreen.cs), after the boot with --boot.
// A click waits until its object is on the screen; --wait adds N frames with no input.
// Input options are queued in order, one step a frame, from the first frame on.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = 600;
            string screen = null;
            bool boot = false;
            for (int i = 0; i < args.Length; ++i)
            {
                string value = i + 1 < args.Length ? args[i + 1] : "";
                switch (args[i])
                {
                    case "--frames":
                        frames = int.Parse(value, CultureInfo.InvariantCulture);
                        ++i;
                        break;
                    case "--key":
                        Input.QueueKeys(value.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k)).ToArray());
                        ++i;
                        break;
                    case "--click":
                        Input.QueueClick(value);
                        ++i;
                        break;
                    case "--wait":
                        Input.QueueWait(int.Parse(value, CultureInfo.InvariantCulture));
                        ++i;
                        break;
                    case "--type":
                        Input.QueueType(value, i + 2 < args.Length ? args[i + 2] : "");
                        i += 2;
                        break;
                    case "--ui-drag":
                        float[] to = WorldInput.Numbers(i + 2 < args.Length ? args[i + 2] : "");
                        Input.QueueDrag(value, new Vector2(to[0], to[1]));
                        i += 2;
                        break;
                    case "--screen":
                        screen = value;
                        ++i;
                        break;
                    case "--boot":
                        boot = true;
                        break;
                    default:
                        if (WorldInput.TryQueue(args, ref i))
                        {
                            break;
                        }
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }

            if (screen == null || boot)
            {
                Boot.Start();
            }
            if (screen != null)
            {
                PlayerLoop.RunUntil(() => !boot || DevScreen.BootDone(), frames);
                GameObject shown = DevScreen.Create(screen);
                if (boot)
                {
                    // Kept across the game's scene switches, as the master scene's objects are.
                    UnityEngine.Object.DontDestroyOnLoad(shown);
                }
            }
            PlayerLoop.RunFrames(frames - Time.frameCount);
            // The run ends as the app is closed: the game gets OnApplicationQuit.
            Application.Quit();
            Console.WriteLine("--- screen after " + Time.frameCount + " frames ---");
            foreach (GameObject root in PlayerLoop.RootObjects)
            {
                ScreenText.Dump(root.transform, 0);
            }
            foreach (string label in GUI.Labels)
            {
                Console.WriteLine("GUI label \"" + label + "\"");
            }
            return 0;
        }
    }
}
