// Stand-in for NGUI, the asset-store UI library, which is not served here: only the widget
// members that the menu script uses.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UITexture : MonoBehaviour
{
    public Color32 color = new Color32(255, 255, 255, 255);
}

// Receives "OnClick" and makes its item the centred one of the list.
public class UICenterOnClick : MonoBehaviour
{
    void OnClick() => Console.WriteLine("NGUI: list centred on " + gameObject.name);
}
