/*
 * Draws two immediate-mode GUI buttons at the top left that show or hide the battle window held by
 * the ScreenControl singleton.
 */
using UnityEngine;
using ZENVINIA;

public class GUITestScript : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    void OnGUI()
    {
        // GUI.Button returns true only on the frame the button is clicked.
        if (GUI.Button(new Rect(10, 10, 200, 50), "Battle screen ON"))
        {
            ZENVINIASingleton<ScreenControl>.Instance.battleWindowControl.Show();
        }

        if (GUI.Button(new Rect(10, 70, 200, 50), "Battle screen OFF"))
        {
            ZENVINIASingleton<ScreenControl>.Instance.battleWindowControl.Hide();
        }
    }
}
