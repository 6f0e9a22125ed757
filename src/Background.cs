using UnityEngine;

/// <summary>
/// The backdrop behind everything (BreakoutGame.backgroundVisual). Each background number has a
/// material: 0 menus, 1 puzzle mode, 4 options, 7 warp zone, 8 info, 101-104 the sets, 1001-1004
/// the hidden sets, and the sky numbers the levels ask for.
/// </summary>
public class Background : MonoBehaviour
{
    public int currentBackground;

    // backgroundIds[i] is shown with backgroundMaterials[i].
    public int[] backgroundIds;
    public Material[] backgroundMaterials;

    /// <summary>
    /// A number with no material keeps the backdrop showing, but is still kept as current.
    /// </summary>
    public void BackgroundSwitch(int background)
    {
        currentBackground = background;
        for (int i = 0; i < backgroundIds.Length && i < backgroundMaterials.Length; i++)
        {
            if (backgroundIds[i] == background && backgroundMaterials[i] != null)
            {
                renderer.material = backgroundMaterials[i];
                return;
            }
        }
        Debug.Log("No background material for " + background + ", keeping the current one");
    }
}
