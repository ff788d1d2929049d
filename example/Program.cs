/*
 * Runs the main scene headless from console commands. It builds the scene and steps one 0.02 s
 * frame, then reads lines until input ends or the quit flag is set. Each command acts on the scene
 * through Scene or SendMessage and then steps one more frame so the game reacts. The exceptions
 * are wait, which steps many frames paced to real time, and show, which only prints.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

// 宿主：搭场景，跑玩家循环，读输入的命令
public static class Program
{
    const float Frame = 0.02f;

    public static void Main()
    {
        bool quit = false;
        // The quit command ends the loop through this handler, because the flag is checked before
        // each line is read.
        Application.quitting += () => quit = true;
        Scene.Build();
        PlayerLoop.Step(Frame);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Splitting with a count of 2 keeps everything after the first space as the argument:
            // "click Main/SDK/About" gives "click" and "Main/SDK/About". An empty line gives ""
            // and falls into the empty case.
            string[] cmd = line.Trim().Split(' ', 2);
            string arg = cmd.Length > 1 ? cmd[1].Trim() : string.Empty;
            switch (cmd[0])
            {
                case "tap":
                    // A bare "tap" taps once and "tap 5" taps five times, with a frame after each
                    // tap; a non-number argument throws from int.Parse.
                    for (int i = arg == string.Empty ? 1 : int.Parse(arg); i > 0; i--)
                    {
                        Scene.Tap();
                        PlayerLoop.Step(Frame);
                    }
                    break;
                case "click":
                    // Click returns null on success, so the "clicked" line prints only then;
                    // otherwise its message is printed.
                    Console.WriteLine(Scene.Click(arg) ?? "clicked " + arg);
                    PlayerLoop.Step(Frame);
                    break;
                case "name":
                    GameObject.Find("Main/SDK").SendMessage("InputUserName", arg);
                    PlayerLoop.Step(Frame);
                    break;
                case "key":
                    // Only "escape" presses a key, but a frame is stepped for any argument.
                    if (arg == "escape")
                        Input.Press(KeyCode.Escape);
                    PlayerLoop.Step(Frame);
                    break;
                case "wait":
                    Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    foreach (string s in Scene.Show())
                        Console.WriteLine(s);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: tap [n], click <path>, name <text>, key escape, wait <seconds>, show, quit");
                    break;
            }
        }
    }

    // 按真实时间走帧，游戏里用 DateTime.Now 的计时也跟着走
    static void Wait(float seconds)
    {
        Stopwatch sw = Stopwatch.StartNew();
        // Frames run while f * 0.02 is within the seconds, so wait 1 runs about 50 frames and
        // anything below 0.02 runs none.
        for (int f = 1; f * Frame <= seconds; f++)
        {
            PlayerLoop.Step(Frame);
            // ahead is the planned time of frame f minus the real elapsed milliseconds. Sleeping
            // only when it is positive keeps frames from outrunning the clock, and a lagging run
            // catches up without extra waits.
            int ahead = (int)(f * Frame * 1000 - sw.ElapsedMilliseconds);
            if (ahead > 0)
                Thread.Sleep(ahead);
        }
    }
}
