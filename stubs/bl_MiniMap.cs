// A plain stand-in for the bl minimap asset: a marker that can be hidden and shown.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    public bool hidden;

    public void HideItem()
    {
        hidden = true;
    }

    public void ShowItem()
    {
        hidden = false;
    }
}
