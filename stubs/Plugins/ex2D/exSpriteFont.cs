// Stand-in for ex2D's exSpriteFont (bitmap-font text of the ex2D sprite plugin): holds the text it shows.
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
    public string text = "";
}
