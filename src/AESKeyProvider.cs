/*
 * Publishes the serialized key through a static field when the component wakes.
 */
using UnityEngine;

public class AESKeyProvider : MonoBehaviour
{
    [SerializeField]
    private byte[] AESKey;
    public static byte[] Key;

    private void Awake()
    {
        Key = AESKey;
    }
}
