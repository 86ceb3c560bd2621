/*
 * Spins the object around Z at speed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class LoadingArrow : MonoBehaviour
{
    [SerializeField] private float speed;

    private void Update()
    {
        transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
