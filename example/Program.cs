using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The start: loads the scene with a fresh save, taps through the opening, swipes for a while,
/// prints the texts, then presses Escape and the exit popup's OK, and ends when the game quits.
/// </summary>
public static class Program
{
    public static int Main()
    {
        PlayerPrefs.DeleteAll();
        Scene scene = Scene.Load();
        Host.Frame();

        // The opening animation would call SetSceneEnd at the end of each scene.
        Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
        for (int step = 0; step < 5 && scene.opening != null; step++)
        {
            scene.opening.SetSceneEnd();
            Host.Tap(center);
            Host.Seconds(1.1f);
        }
        Console.WriteLine("Opening finished: " + ObscuredPrefs.GetBool("Opening", false));

        // Swipe across the stage for a few seconds.
        for (int swipe = 0; swipe < 6; swipe++)
        {
            Host.PointerDown(new Vector2(300, 800));
            for (int i = 0; i < 30; i++)
            {
                Host.PointerMove(new Vector2(300 + (i % 2 == 0 ? 200 : 0), 800 + i * 10));
                Host.Frame();
            }
            Host.PointerUp();
            Host.Seconds(0.6f);
        }

        Console.WriteLine("Money: " + scene.ui.text_Money.text);
        Console.WriteLine("Followers: " + scene.ui.text_Follower.text);
        Console.WriteLine("Gold: " + scene.ui.text_Gold.text);
        Console.WriteLine("Rap skill: " + scene.ui.text_rapSkill.text);
        Console.WriteLine("Big roulette draw price: " + scene.ui.arrSlot[1][10].text_UpgradeButton.text);

        Host.KeyDown(KeyCode.Escape);
        Host.Frame();
        Console.WriteLine("Exit popup: " + scene.ui.text_ExitTitle.text);
        scene.exitOk.onClick.Invoke();
        for (int i = 0; i < 100 && !Application.quitRequested; i++) Host.Frame();
        Console.WriteLine(Application.quitRequested ? "Quit." : "Did not quit.");
        return Host.errors.Count == 0 && Application.quitRequested ? 0 : 1;
    }
}
