// Example: the host's part for the gamepad highlight library. It builds what a scene would hold (a highlight
// manager, one window with a 3x3 grid of buttons), plays a stand-in pad frame by frame and prints what happens.
using System;
using ButtonsHighlightSystem;
using InControl;
using UnityEngine;
using UnityEngine.Headless;

// The object a button activates: AssignMethodToActivate names its method, Activate() sends it.
public class ActivationTarget : MonoBehaviour
{
    void Pressed()
    {
        Console.WriteLine("activated: " + name);
    }
}

public static class Program
{
    static ButtonsHighlightManager manager;
    static WindowComponent window;

    public static void Main()
    {
        manager = new GameObject("HighlightManager").AddComponent<ButtonsHighlightManager>();
        manager.OnPointerMove += (from, to) => Console.WriteLine("move: " + (from ? from.name : "-") + " -> " + to.name);

        GameObject windowObject = new GameObject("Window");
        window = windowObject.AddComponent<WindowComponent>();
        ButtonComponent[,] grid = new ButtonComponent[3, 3];
        for (int row = 0; row < 3; row++)
        {
            for (int column = 0; column < 3; column++)
            {
                GameObject go = new GameObject("Button" + row + column);
                go.transform.parent = windowObject.transform;
                go.transform.position = new Vector3(column * 2f, -row * 2f, 0f);
                go.AddComponent<BoxCollider>();
                ButtonComponent button = go.AddComponent<ButtonComponent>();
                button.AssignMethodToActivate(go.AddComponent<ActivationTarget>(), "Pressed");
                button.OnButtonDown += () => Console.WriteLine("down: " + go.name);
                button.OnButtonUpdate += () => Console.WriteLine("held: " + go.name);
                button.OnButtonUp += () => Console.WriteLine("up: " + go.name);
                grid[row, column] = button;
            }
        }
        window.defaultButton = grid[0, 0];
        manager.defaultWindow = window;
        manager.CreateConnectionsForAllWindows();

        InputDevice pad = new InputDevice("Pad");
        InputManager.AttachDevice(pad);
        Frame("pad attached");

        Push(pad, 1f, 0f, "right");
        Push(pad, 0f, -1f, "down");

        pad.SetAction1(true);
        Frame("action pressed");
        Frame("action held");
        pad.SetAction1(false);
        Frame("action released");

        Push(pad, -1f, 0f, "left");
        grid[1, 1].gameObject.SetActive(false);
        Console.WriteLine("Button11 deactivated");
        Push(pad, 1f, 0f, "right");

        InputManager.DetachDevice(pad);
        Frame("pad detached");
        Push(pad, -1f, 0f, "left (no pad)");
    }

    // The stick pushed for one frame, then back at rest; the manager takes a move 0.2 s after the last.
    static void Push(InputDevice pad, float x, float y, string what)
    {
        Player.Run(0.25f);
        pad.SetDirection(x, y);
        Frame(what);
        pad.SetDirection(0f, 0f);
        Player.Step(1f / 30f);
    }

    static void Frame(string what)
    {
        Player.Step(1f / 30f);
        ButtonComponent current = window.currentButton;
        GameObject highlight = manager.buttonHighlight;
        Console.WriteLine("[" + what + "] highlighted: " + (current ? current.name : "none")
            + ", highlight " + (highlight.activeSelf ? "shown at " + highlight.transform.position : "hidden"));
    }
}
