using UnityEngine;

/// <summary>
/// Volumes kept across scene loads.
/// </summary>
public class SaveData : MonoBehaviour
{
    public float bgmVol = 1.0f;
    public float sfxVol = 1.0f;
}
