using UnityEngine;

/// <summary>
/// One of the heads on the SelectHead panel, numbered by its place among them.
/// </summary>
public class HeadItem : MonoBehaviour
{
    void Awake()
    {
        SelectHeadCtrl.HeadArray[transform.GetSiblingIndex()] = transform;
    }

    public void Select()
    {
        AudioManager.Play(6);
        SelectHeadCtrl.ChooseHeadID = transform.GetSiblingIndex();
    }
}
