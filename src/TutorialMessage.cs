/*
 * Serializable tutorial entry: picture, localization id, text, and screen placement with centered
 * anchor and pivot defaults.
 */
using UnityEngine;

[System.Serializable]
public class TutorialMessage{

	public Sprite picture;

	public string localizationStringID;


	public Vector2 position = Vector2.zero;
	public Vector2 anchor = new Vector2(0.5f, 0.5f);
	public Vector2 pivot = new Vector2(0.5f, 0.5f);

	public string text;

}
