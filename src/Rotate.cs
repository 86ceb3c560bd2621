/*
 * Spins the object about its z axis at speed degrees per second, scaled by frame time; the
 * negative sign makes it turn clockwise in the default 2D view.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	[SerializeField] private float speed = 1f;

	private void Update()
	{
		transform.Rotate(0, 0, -speed * Time.deltaTime);
	}
}
