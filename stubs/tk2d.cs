// Stand-in for 2D Toolkit's tk2dSprite and tk2dTextMesh, not the original; written from the game's calls.
// Plain data holders: nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    /// <summary>Index of the sprite shown from the sprite collection.</summary>
    public int spriteId;
    public Color color = Color.white;
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    /// <summary>Index of the gradient row used over the font's texture.</summary>
    public int textureGradient;

    /// <summary>What the mesh shows: text and color as they were at the last Commit.</summary>
    public string shownText { get; private set; }
    public Color shownColor { get; private set; }

    // The text set before the scene starts is built once at the start, as tk2d builds its mesh.
    void Awake()
    {
        Commit();
    }

    void Start()
    {
        if (shownText == "" && text != "")
        {
            Commit();
        }
    }

    /// <summary>Rebuilds the mesh: changes to text or color show only after this.</summary>
    public void Commit()
    {
        shownText = text;
        shownColor = color;
    }
}
