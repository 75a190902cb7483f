/*
 * Carries a music clip and volume; no behaviour of its own.
 */
using UnityEngine;

public class BackgroundScript : MonoBehaviour
{
	public AudioClip Music;
	public float Volume;
}
