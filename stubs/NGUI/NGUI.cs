// Stand-in for the NGUI user-interface kit: the label, input field and texture widgets, with the
// members the scripts use. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

/// <summary>The host types into an enabled input; a disabled one takes no text.</summary>
public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
}

public class UITexture : MonoBehaviour
{
    public int width;
    public int height;
    public Texture mainTexture;
}
