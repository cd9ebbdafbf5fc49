/*
 * Each parameterless method plays one named one-shot sound through the SystemAudioController
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIAudioController : MonoBehaviour {
	public void PlayButtonClicked()
	{
		SystemAudioController.Instance.PlayOneShot("ButtonClick");
	}

	public void PlayItemBought()
	{
		SystemAudioController.Instance.PlayOneShot("ItemBought");
	}
	
	public void PlayItemUnavailable()
	{
		SystemAudioController.Instance.PlayOneShot("ItemUnavailable");
	}
}
