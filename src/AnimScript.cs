/*
 * Deactivates the GameObject it is on whenever DisableObject is called.
 */
using UnityEngine;

public class AnimScript : MonoBehaviour
{
	public void DisableObject()
	{
		gameObject.SetActive(false);
	}
}
