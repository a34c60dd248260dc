/*
 * Switches a platform object on and off by counting ticks. The SelfTick coroutine lowers
 * remainingTicks at ticksPerSecond, and when the count reaches zero Update flips the platform,
 * reloads the count for the new state and changes the clip that ticks play.
 */
using System.Collections;
using UnityEngine;

public class DissapearingPlatform : MonoBehaviour {
	public GameObject platform;
	public float ticksPerSecond = 1f;
	public float solidTicks = 1f;
	public float transparentTicks = 1f;
	public bool selfTick = true;
	public AudioClip solidTickSound;
	public AudioClip transparentTickSound;
	public bool startSolid;
	public bool playTickSound;
	[Range(0, 1)]
	public float volume;


	private float remainingTicks;
	private AudioClip currentClip;

	private void OnEnable() {
		if (startSolid) {
			remainingTicks = solidTicks;
			platform.SetActive(true);
			currentClip = solidTickSound;
		}
		if (!startSolid) {
			remainingTicks = transparentTicks;
			platform.SetActive(false);
			currentClip = transparentTickSound;
		}
		if (ticksPerSecond <= 0f) {
			Debug.LogError("ticksPerSecond must be positive and not zero!");
		}
		// With selfTick off, nothing here lowers remainingTicks, so the platform keeps its
		// starting state unless a caller runs SelfTick.
		if (selfTick) {
			StartCoroutine(SelfTick());
		}
	}

	private void OnDisable() {
		StopAllCoroutines();
	}

	private void Update() {
		// For example, ticksPerSecond 2 with transparentTicks 3 hides the platform for about 1.5
		// s, three ticks half a second apart. The first phase is one tick shorter because SelfTick
		// counts down immediately.
		if (remainingTicks <= 0f && platform.activeSelf) {
			platform.SetActive(false);
			remainingTicks = transparentTicks;
			currentClip = transparentTickSound;
		}
		if (remainingTicks <= 0f && !platform.activeSelf) {
			platform.SetActive(true);
			remainingTicks = solidTicks;
			currentClip = solidTickSound;
		}
	}

	public IEnumerator SelfTick() {
		while (true) {
			if (playTickSound) {
				AudioSource.PlayClipAtPoint(currentClip, transform.position, volume);
			}
			remainingTicks--;
			yield return new WaitForSeconds(1f / ticksPerSecond);
		}
	}
}
