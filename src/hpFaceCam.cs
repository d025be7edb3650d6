/*
 * Turns the object once to face the same way as the main camera, so a health bar lies flat to the
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class hpFaceCam : MonoBehaviour
{
	private void Start()
	{
		setHealth();
	}

	private void setHealth()
	{
		transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
	}
}
