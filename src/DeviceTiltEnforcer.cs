/*
 * Holds a minigame until the device is tilted into a range: it shows a message through the sibling
 * MiniGameControl, checks each frame, and once in range notifies it and disables itself.
 */
using UnityEngine;

public class DeviceTiltEnforcer : MonoBehaviour
{
	private MiniGameControl gameControl;
	[SerializeField]
	private float minAngle;
	[SerializeField]
	private float maxAngle;
	[SerializeField]
	private string wrongTiltMessage;

	void Awake()
	{
		gameControl = GetComponent<MiniGameControl>();
	}

	void Start()
	{
		gameControl.ShowTiltEnforceMessage(true, wrongTiltMessage);
		gameControl.correctTiltAchieved = false;

		//Missing Accelerometer for Debug in editor
		if (!SystemInfo.supportsAccelerometer)
		{
			CorrectTiltAchieved();
		}
	}

	void Update()
	{
		// Scales y acceleration, roughly -1 to 1 under gravity, to about -90 to 90 degrees.
		float rotationY = Input.acceleration.y * 90;
		if (rotationY > minAngle && rotationY < maxAngle)
		{
			CorrectTiltAchieved();
		}
	}

	void CorrectTiltAchieved()
	{
		gameControl.CorrectTiltAchieved();
		gameControl.ShowTiltEnforceMessage(false, string.Empty);
		gameControl.correctTiltAchieved = true;
		enabled = false;
	}
}
