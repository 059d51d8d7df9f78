using System.Collections.Generic;
using ButtonsHighlightSystem;
using InControl;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

public class HighlightTests
{
    const float Frame = 1f / 30f;

    ButtonsHighlightManager manager;
    WindowComponent window;
    ButtonComponent[,] grid;
    InputDevice pad = new InputDevice("Pad");
    List<string> log = new List<string>();

    class Target : MonoBehaviour
    {
        public List<string> Log;
        void Pressed() { Log.Add("activated " + name); }
    }

    public HighlightTests()
    {
        Player.Reset();
        InputManager.Reset();
    }

    // The example's scene: a manager, a window with a 3x3 grid of 1x1 buttons 2 units apart, default top-left.
    void BuildGrid()
    {
        manager = new GameObject("Manager").AddComponent<ButtonsHighlightManager>();
        manager.OnPointerMove += (from, to) => log.Add("move " + (from ? from.name : "-") + ">" + to.name);
        window = NewWindow("Window", WindowType.MAIN);
        grid = new ButtonComponent[3, 3];
        for (int row = 0; row < 3; row++)
            for (int column = 0; column < 3; column++)
                grid[row, column] = NewButton(window, "B" + row + column, new Vector3(column * 2f, -row * 2f, 0f), Vector3.one);
        window.defaultButton = grid[0, 0];
        manager.defaultWindow = window;
        manager.CreateConnectionsForAllWindows();
    }

    WindowComponent NewWindow(string name, WindowType type)
    {
        WindowComponent w = new GameObject(name).AddComponent<WindowComponent>();
        w.windowType = type;
        return w;
    }

    ButtonComponent NewButton(WindowComponent parent, string name, Vector3 position, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        ButtonComponent button = go.AddComponent<ButtonComponent>();
        Target target = go.AddComponent<Target>();
        target.Log = log;
        button.AssignMethodToActivate(target, "Pressed");
        button.OnButtonDown += () => log.Add("down " + name);
        button.OnButtonUpdate += () => log.Add("update " + name);
        button.OnButtonUp += () => log.Add("up " + name);
        button.OnPointerEnter += () => log.Add("enter " + name);
        button.OnPointerExit += () => log.Add("exit " + name);
        return button;
    }

    // The manager takes a move 0.2 s after the last
    void Push(float x, float y)
    {
        Player.Run(0.25f);
        pad.SetDirection(x, y);
        Player.Step(Frame);
        pad.SetDirection(0f, 0f);
        Player.Step(Frame);
    }

    GameObject Highlight { get { return manager.buttonHighlight; } }

    [Fact]
    public void PadAttachedHighlightsTheDefaultButton()
    {
        BuildGrid();
        Assert.False(Highlight.activeSelf);
        InputManager.AttachDevice(pad);
        Player.Step(Frame);
        Assert.Same(grid[0, 0], window.currentButton);
        Assert.Same(window, manager.currentWindow);
        Assert.True(Highlight.activeSelf);
        Assert.Equal(new Vector3(0f, 0f, -1f), Highlight.transform.position);
        Assert.Equal(new[] { "move ->B00", "enter B00" }, log);
    }

    [Fact]
    public void DirectionMovesToTheNearestActiveButtonThatWay()
    {
        BuildGrid();
        InputManager.AttachDevice(pad);
        Push(1f, 0f);
        Assert.Same(grid[0, 1], window.currentButton);
        Assert.Equal(new Vector3(2f, 0f, -1f), Highlight.transform.position);
        Push(0f, -1f);
        Push(-1f, 0f);
        Assert.Same(grid[1, 0], window.currentButton);
        Assert.Contains("exit B00", log);
        Assert.Contains("move B00>B01", log);

        grid[1, 1].gameObject.SetActive(false);
        Push(1f, 0f);
        Assert.Same(grid[1, 2], window.currentButton);
        Push(-1f, 0f);   // back over the inactive one
        Assert.Same(grid[1, 0], window.currentButton);
        Push(-1f, 0f);   // nothing that way
        Assert.Same(grid[1, 0], window.currentButton);
    }

    [Fact]
    public void ActionButtonRaisesDownUpdateUpAndActivates()
    {
        BuildGrid();
        InputManager.AttachDevice(pad);
        Push(1f, 0f);
        log.Clear();
        pad.SetAction1(true);
        Player.Step(Frame);
        Player.Step(Frame);
        pad.SetAction1(false);
        Player.Step(Frame);
        Player.Step(Frame);
        Assert.Equal(new[] { "down B01", "update B01", "update B01", "activated B01", "up B01" }, log);
    }

    [Fact]
    public void DelayedWindowActivationSelectsItsDefaultButton()
    {
        BuildGrid();
        WindowComponent popup = NewWindow("Popup", WindowType.POPUP);
        popup.defaultButton = NewButton(popup, "Ok", new Vector3(10f, 0f, 0f), Vector3.one);
        manager.CreateConnectionsForAllWindows();
        InputManager.AttachDevice(pad);
        Player.Step(Frame);

        manager.ActivateWindow(WindowType.POPUP, 0.5f);
        Player.Run(0.4f);
        Assert.Same(grid[0, 0], window.currentButton);
        Assert.Equal(new Vector3(0f, 0f, -1f), Highlight.transform.position);
        Player.Run(0.2f);
        Assert.Same(popup, manager.currentWindow);
        Assert.Same(popup.defaultButton, popup.currentButton);
        Assert.Equal(new Vector3(10f, 0f, -1f), Highlight.transform.position);
        Assert.Contains("enter Ok", log);
    }

    [Fact]
    public void PadDetachedDisablesTheSystem()
    {
        BuildGrid();
        InputManager.AttachDevice(pad);
        Push(1f, 0f);
        InputManager.DetachDevice(pad);
        Player.Step(Frame);
        Assert.False(Highlight.activeSelf);
        Push(1f, 0f);
        pad.SetAction1(true);
        Player.Step(Frame);
        Assert.Same(grid[0, 1], window.currentButton);
        Assert.False(Highlight.activeSelf);
        Assert.DoesNotContain("down B01", log);
    }

    [Fact]
    public void NearestInDirectionByCentreOrByIntersectingBounds()
    {
        // right of "S": "A" level with it at x=3; "B" a tall button at x=2 whose centre is high above.
        manager = new GameObject("Manager").AddComponent<ButtonsHighlightManager>();
        window = NewWindow("Window", WindowType.MAIN);
        ButtonComponent s = NewButton(window, "S", Vector3.zero, Vector3.one);
        ButtonComponent a = NewButton(window, "A", new Vector3(3f, 0f, 0f), Vector3.one);
        ButtonComponent b = NewButton(window, "B", new Vector3(2f, 3f, 0f), new Vector3(1f, 7f, 1f));
        manager.CreateConnectionsForAllWindows();

        Assert.Same(a, s.FindNearestInDirection(MenuDirection.RIGHT, ButtonsDetectionMethod.CENTER_OF_BOUNDS));
        Assert.Same(b, s.FindNearestInDirection(MenuDirection.RIGHT, ButtonsDetectionMethod.INTERSECTING_BOUNDS));
        Assert.Same(b, s.GetButtonFromDirection(MenuDirection.RIGHT));   // the manager's MIXED
        Assert.Null(s.FindNearestInDirection(MenuDirection.LEFT));
        Assert.Same(s, a.FindNearestInDirection(MenuDirection.LEFT, ButtonsDetectionMethod.CENTER_OF_BOUNDS));
    }

    [Fact]
    public void ExplicitLinksComeByPriority()
    {
        BuildGrid();
        ButtonComponent start = grid[0, 0];
        Assert.True(start.AddButton(grid[2, 2], MenuDirection.RIGHT, 0));
        Assert.True(start.AddButton(grid[1, 2], MenuDirection.RIGHT));
        Assert.False(start.AddButton(grid[1, 2], MenuDirection.RIGHT));
        Assert.Same(grid[2, 2], start.GetButtonFromDirection(MenuDirection.RIGHT));

        grid[2, 2].gameObject.SetActive(false);
        Assert.Same(grid[0, 1], start.GetButtonFromDirection(MenuDirection.RIGHT));
        Assert.True(start.RemoveButton(grid[0, 1], MenuDirection.RIGHT));
        Assert.Same(grid[1, 2], start.GetButtonFromDirection(MenuDirection.RIGHT));

        InputManager.AttachDevice(pad);
        Push(1f, 0f);
        Assert.Same(grid[1, 2], window.currentButton);
    }

    [Fact]
    public void AWrapAroundRowOfInactiveButtonsLeadsNowhere()
    {
        BuildGrid();
        grid[0, 2].AddButton(grid[0, 0], MenuDirection.RIGHT);
        for (int column = 0; column < 3; column++)
            grid[0, column].gameObject.SetActive(false);
        Assert.Null(grid[0, 0].GetButtonFromDirection(MenuDirection.RIGHT));
    }

    [Fact]
    public void AnInactiveWindowCollectsItsInactiveButtonsWhenAsked()
    {
        WindowComponent popup = NewWindow("Popup", WindowType.POPUP);
        NewButton(popup, "Ok", Vector3.zero, Vector3.one);
        popup.gameObject.SetActive(false);
        popup.CollectButtonsInWindow(true);
        Assert.Single(popup.buttons);
    }
}
