/*
 * Keeps this GameObject alive across scene loads once it starts.
 */
using UnityEngine;

/// <summary>
/// シーン切り替え時に削除されないようにする用のクラス
/// </summary>
public class DontDestroy : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
