/*
 * Drives a bar whose displayed fill is currFillAmount raised to the power 1.5, easing toward a
 * goal set through goalFillAmount. Goal changes larger than 0.05 go through Add or Remove, which
 * light a gain or loss overlay image. Update then lerps the level on each unpaused frame, moves
 * the overlays, shakes the bar below 0.5 and blends the fill color by band.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
using Daltara.Utils;

public class BearOMeter : MonoBehaviour
{
	public Image fill;
	public Image timeAdded;
	public Image timeRemoved;

	public Color fillColor1;
	public Color fillColor2;
	public Color fillColor3;
	public Color timeAddedBaseColor;
	public Color timeRemovedColor;

	private float _goalFillAmount;
	public float goalFillAmount
	{
		get
		{
			return _goalFillAmount;
		}
		set
		{
			SetGoalFillAmount(value);
		}
	}
	private float lastGoalFillAmount;
	private float currFillAmount;

	private Tweener colortween;

	private Vector3 startPosition;
	private Quaternion startRotation;

	void Start()
	{
		startPosition = (transform as RectTransform).anchoredPosition;
		startRotation = (transform as RectTransform).rotation;
	}

	void OnEnable()
	{
		// Resets to full only when the bar is not enabled during a pause, so resuming keeps the
		// current level.
		if (!GameController.Instance.GamePaused)
		{
			currFillAmount = 1;
			fill.fillAmount = evalExpFunc(1);
			fill.color = fillColor1;
			timeAdded.fillAmount = 0;
			timeRemoved.fillAmount = 0;
		}
	}

	private void SetGoalFillAmount(float val)
	{
		//Resta de vida
		if (_goalFillAmount - val > 0.05f)
		{
			Remove(val);
		}
		//Suma de vida
		else if (_goalFillAmount - val < -0.05f)
		{
			Add(val);
		}

		
		_goalFillAmount = val;
	}

	public void Add(float val)
	{
		timeAdded.fillAmount = evalExpFunc(val);
		timeRemoved.fillAmount = evalExpFunc(0);

		fill.fillAmount = evalExpFunc(currFillAmount);

		var goalColor = GetFillColor(val);

		if (colortween != null)
		{
			colortween.Complete();
			colortween.Kill();
		}
		timeAdded.color = timeAddedBaseColor;
		// The gain overlay starts at its base color and, after a 0.5-second delay, tweens over 0.5
		// seconds to the band color of the new value; any earlier tween is completed and killed
		// first, so only one runs.
		colortween = HOTween.To(timeAdded, 0.5f, new TweenParms().Prop("color", goalColor).Delay(0.5f).OnComplete(()=>{fill.fillAmount = evalExpFunc(currFillAmount);}));
	}

	public void Remove(float val)
	{
		timeRemoved.fillAmount = evalExpFunc(currFillAmount);
		timeAdded.fillAmount = evalExpFunc(0);

		// The fill drops at once to the new level while timeRemoved still shows the old one;
		// Update then shrinks timeRemoved toward the fill.
		fill.fillAmount = evalExpFunc(val);
	}

	private float evalExpFunc(float val)
	{
		// Curves the level for display: 0.5 shows about 0.354, and 0 and 1 are unchanged.
		return Mathf.Pow(val, 1.5f);
	}

	void Update()
	{
		if (GameController.Instance.GamePaused) return;

		if (goalFillAmount != currFillAmount)
		{
			// Outside play mode the factor is 5, which Mathf.Lerp clamps to 1, so the level jumps
			// straight to the goal.
			currFillAmount = Mathf.Lerp(currFillAmount, goalFillAmount, 5 * (Application.isPlaying ? Time.unscaledDeltaTime : 1));
			currFillAmount = Mathf.Clamp(currFillAmount, 0, 1);

			// While an overlay reaches past the fill, only that overlay follows the level; once
			// neither does, the fill follows it and both overlays are zeroed.
			if (timeAdded.fillAmount > fill.fillAmount) //Ganando tiempo
			{
				timeAdded.fillAmount = evalExpFunc(currFillAmount);
			}
			else if (timeRemoved.fillAmount > fill.fillAmount) //Perdiendo tiempo
			{
				timeRemoved.fillAmount = evalExpFunc(currFillAmount);
			}
			else //Caso base
			{
				fill.fillAmount = evalExpFunc(currFillAmount);
				timeRemoved.fillAmount = evalExpFunc(0);
				timeAdded.fillAmount = evalExpFunc(0);
			}
		}
        
		// Below 0.5 the bar jitters in position and rotation, and below 0.3 also in vertical
		// scale; the x scale stays at -1 in every band.
		if (currFillAmount < 0.3f)
		{
			(transform as RectTransform).anchoredPosition = startPosition.addVector2(Random.insideUnitCircle);
			transform.rotation = Quaternion.Euler(0,0,Random.Range(175,185));
            transform.localScale = new Vector3(-1, Random.Range(0.95f, 1.05f), 1);
		}
		else if (currFillAmount < 0.5f)
		{
			(transform as RectTransform).anchoredPosition = startPosition.addVector2(Random.insideUnitCircle * 0.5f);
			transform.rotation = Quaternion.Euler(0,0,Random.Range(178,182));
			transform.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			(transform as RectTransform).anchoredPosition = startPosition;
			transform.rotation = startRotation;
			transform.localScale = new Vector3(-1, 1, 1);
		}
        UpdateFillColor();
	}

	void UpdateFillColor()
	{
		// The thresholds apply to the curved value, so the first color holds above a level of
		// about 0.63 and the second above about 0.40.
		if (evalExpFunc(currFillAmount) > 0.5f)
		{
			fill.color = Color.Lerp(fill.color, fillColor1, Time.deltaTime * 10);
		}
		else if (evalExpFunc(currFillAmount) > 0.25f)
		{
			fill.color = Color.Lerp(fill.color, fillColor2, Time.deltaTime * 10);
		}
		else
		{
			fill.color = Color.Lerp(fill.color, fillColor3, Time.deltaTime * 10);
		}
	}


	Color GetFillColor(float value)
	{
		if (evalExpFunc(value) > 0.5f)
		{
			return fillColor1;
		}
		else if (evalExpFunc(value) > 0.25f)
		{
			return fillColor2;
		}
		else
		{
			return fillColor3;
		}
	}
}
