// The tour: starts the game at 01_Intro as a signed-in player and plays every job, printing each screen.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        Host.Run(1);
        Say("== " + Host.Scene + ": the sound setting");
        for (int i = 0; i < 2; i++)
        {
            Host.Press(Intro.sound_btn);
            Host.Run(0.1f);
            Say("sound button pressed: sound=" + PlayerPrefs.GetInt("sound") + ", sprite " + Intro.sound_btn.GetComponent<Image>().sprite + ", music volume " + Intro.bgm.volume);
        }
    }

    static void Say(string line) { Console.WriteLine(line); }
}
