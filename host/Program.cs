// The start: does the engine's part and no more. It creates the first scene's objects, runs the
// player loop of the Unity stand-in and prints the log as it goes, then a text view of the screen.
//   Host [--frames N] [--key KEY[+KEY...]]... [--tap X,Y]... [--click PATH]... [--wait N]...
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
                    case "--tap":
                        float[] xy = value.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                        Input.QueueTap(new Vector2(xy[0], xy[1]));
                        ++i;
                        break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }

            Boot.Start();
            PlayerLoop.RunFrames(frames);
            // The run ends as the app is closed: the game gets OnApplicationQuit.
            Application.Quit();
            Console.WriteLine("--- screen after " + Time.frameCount + " frames ---");
            foreach (GameObject root in PlayerLoop.RootObjects)
            {
                ScreenText.Dump(root.transform, 0);
            }
            return 0;
        }
    }
}
