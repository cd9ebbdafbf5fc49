/*
 * Plays one bumper movie in Awake and a second one after the end of the frame. The scene's Camera
 * and TitleCardCanvas stay inactive between the two calls and are switched back on after the
 * second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ScriptOrder(-200)]

//made sure that this script gets called before awake on other scripts to enable cutscene

public class MoviePlayer : MonoBehaviour {
	private List<GameObject> reactivate;

	private void Awake() {
		Handheld.PlayFullScreenMovie("cnbumper.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);

		reactivate = new List<GameObject>();
		// GameObject.Find sees only active objects; if one is missing, null is added and SetActive
		// throws.
		reactivate.Add(GameObject.Find("Camera"));
		reactivate.Add(GameObject.Find("TitleCardCanvas"));
		
		foreach (GameObject go in reactivate) {
			go.SetActive(false);
		}

		StartCoroutine(PlayDaltaraBumper());
	}

	private IEnumerator PlayDaltaraBumper() {
		yield return new WaitForEndOfFrame();

		Handheld.PlayFullScreenMovie("glitchbumper.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);

		foreach (GameObject go in reactivate) {
			go.SetActive(true);
		}
	}

	private void Start() {
		
	}
}
