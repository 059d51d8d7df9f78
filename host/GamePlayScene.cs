// The "GamePlay" scene: the board, its menus and the hex tile prefab, as the scene file held them.
using UnityEngine;
using static SceneKit;

public static class GamePlayScene
{
    public static void Build()
    {
        var root = Obj("GamePlay");
        root.SetActive(false);
        Open(root);
    }
}
