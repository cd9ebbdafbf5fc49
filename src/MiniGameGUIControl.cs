/*
 * Spawns and animates short-lived TextMeshPro messages on the scene's GUICanvas, and forwards
 * progress and score updates to EventController while the game is in its ingame state. Each
 * message is a fresh copy of guiTextPrefab parented to the canvas. HOTween callbacks and
 * Timer.DelayedExecute chain each animation stage into the next, and the final stage destroys the
 * object. The flashing message is kept in currImportantMsg so a later call can replace or hide it.
 * Start must run before SpawnBonusMessage, which plays a sound through the audio controller found
 * there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Holoville.HOTween;
using TMPro;
using Daltara.Utils;

public class MiniGameGUIControl : MonoBehaviour
{
    /// <summary>
    /// These sizes are public and not readonly, so any code can change them; SpawnQuickMessage's
    /// default of 72 is a separate literal.
    /// </summary>
    public static int XL_FONT_SIZE = 72;
    public static int L_FONT_SIZE = 56;
    public static int M_FONT_SIZE = 46;
    public static int S_FONT_SIZE = 36;

    protected Transform guiCanvas;

    [SerializeField]
    protected Transform guiTextPrefab;

    /// <summary>
    /// The flashing message now on screen, or null.
    /// </summary>
    protected Transform currImportantMsg;

    private MiniGameAudioControl audioCtrl;

    void Start()
    {
        audioCtrl = FindObjectOfType<MiniGameAudioControl>();
    }

    void OnEnable()
    {
        // Looked up by name on each enable; SpawnQuickMessage repeats the lookup if this has not
        // run yet.
        guiCanvas = GameObject.Find("GUICanvas").transform;

        // Each enable resets the meter to full.
        UpdateProgressBar(1.0f);
    }

    public void UpdateProgressBar(float fill)
    {
        fill = Mathf.Clamp01(fill);
        // After clamping, an empty bar is sent as -1 rather than 0: -0.3 clamps to 0 and is sent
        // as -1, while 1.7 is sent as 1.
        if (fill <= 0)
        {
            fill = -1;
        }

        // Updates outside the ingame state are dropped, not queued.
        if (GameController.Instance.GetCurrentGameState() == GameState.State_GameIngame)
        {
            EventController.Instance.OnUpdateOMeter(fill);
        }
    }

    public void UpdateScore(float score)
    {
        if (GameController.Instance.GetCurrentGameState() == GameState.State_GameIngame)
        {
            EventController.Instance.OnUpdateScore(score);
        }
    }

    public void SpawnFlashingMessage(bool show, string msg = "")
    {
        if(currImportantMsg != null)
        {
            // Stops the old message's tweens, including its endless bounce, before it is replaced
            // or shrunk.
            HOTween.Kill(currImportantMsg);
            if (show)
            {
                // A new message replaces the old one at once; hiding instead shrinks the old one
                // to zero over 0.2 s and then destroys it.
                Destroy(currImportantMsg.gameObject);
            }
            else if (currImportantMsg != null)
            {
                TweenParms shrinkToNothing = new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseOutExpo).OnComplete(delegate() {
                    Destroy(currImportantMsg.gameObject);
                });
                HOTween.To(currImportantMsg, 0.2f, shrinkToNothing);
            }
        }

        if (show)
        {
            Transform msgTrans = Instantiate(guiTextPrefab);
            msgTrans.SetParent(guiCanvas, false);
            msgTrans.localPosition = Vector3.zero;

            TextMeshProUGUI textField = msgTrans.GetComponent<TextMeshProUGUI>();
            textField.text = msg;
            // Yellow given as 0–255 channels divided into Unity's 0–1 range; bonus messages use
            // the same colour.
            textField.color = new Color(235.0f / 255.0f, 221.0f / 255.0f, 29.0f / 255.0f);
            textField.fontSize = M_FONT_SIZE;

            TweenParms dropParams = new TweenParms().
                Prop("localPosition", msgTrans.localPosition + Vector3.up * 500.0f).
                Ease(EaseType.EaseOutBounce).
                OnComplete(delegate() {
                    BounceTransform(msgTrans);
                });
            // From starts the text 500 units above the centre and drops it into place with a
            // bounce, then the bounce loop begins.
            HOTween.From(msgTrans, 0.5f, dropParams);

            currImportantMsg = msgTrans;
        }
    }

    /// <summary>
    /// Every 0.5 s, hops the message up by a twentieth of the screen height and back, twice: 54
    /// units on a 1080-pixel screen. Four Yoyo loops end where they began, so the position does not
    /// drift. The method reschedules itself with no end, and the null check stops the chain once
    /// the message is destroyed.
    /// </summary>
    void BounceTransform(Transform msgTrans)
    {
        Timer.DelayedExecute(delegate () {
            if (msgTrans != null)
            {
                TweenParms bounceUpParams = new TweenParms().
                    Prop("localPosition", msgTrans.localPosition + Vector3.up * Screen.height / 20.0f).
                    Loops(4, LoopType.Yoyo).
                    OnComplete(delegate () {
                        BounceTransform(msgTrans);
                    });
                HOTween.To(msgTrans, 0.15f, bounceUpParams);
            }
        }, 0.5f);
    }

    public void SpawnBonusMessage(BonusText bonusText)
    {
        // Screen centre in pixels, such as (960, 540) on a 1920×1080 screen.
        Vector2 screenPos = new Vector2(Screen.width / 2f, Screen.height / 2f);
        SpawnBonusMessage(bonusText, screenPos);
    }

    public void SpawnBonusMessage(BonusText bonusText, Vector3 screenPos)
    {
        Transform msgTrans = Instantiate(guiTextPrefab);
        msgTrans.SetParent(guiCanvas, false);

        audioCtrl.PlayBonusSound();

        // Colour, size and duration are written into the BonusText that was passed in, so the
        // caller's object changes too.
        bonusText.color = new Color(235.0f / 255.0f, 221.0f / 255.0f, 29.0f / 255.0f);
        bonusText.fontSize = L_FONT_SIZE;
        bonusText.duration = 0.8f;

        msgTrans.position = screenPos;

        TextMeshProUGUI textField = msgTrans.GetComponent<TextMeshProUGUI>();
        textField.text = bonusText.bonusString;
        textField.color = bonusText.color;
        textField.fontSize = bonusText.fontSize;

        Bonus2StepAnimationPart1(msgTrans, bonusText.duration);
    }

    /// <summary>
    /// First half of the bonus animation, lasting duration/2: the text grows from zero to half its
    /// scale while tilting 5 to 9 degrees to a random side, then Part2 runs toward the other side.
    /// </summary>
    private void Bonus2StepAnimationPart1(Transform msgTrans, float duration)
    {
        //define first animation
        msgTrans.localScale = msgTrans.localScale * 0.5f;
        // Random.value minus 0.5 picks the side; Mathf.Sign returns +1 for zero, so sign is always
        // ±1.
        int sign = Mathf.RoundToInt(Mathf.Sign(UnityEngine.Random.value - 0.5f));
        int angle = sign * UnityEngine.Random.Range(5, 10);

        //start first animation
        TweenParms toFullParams = new TweenParms().
            Prop("localScale", Vector3.zero).
            Ease(EaseType.EaseOutElastic, 0.1f).
            OnComplete(delegate () {
                Bonus2StepAnimationPart2(msgTrans, duration, -1 * sign);
            });
        HOTween.From(msgTrans, duration / 2, toFullParams);

        TweenParms anglePercentParams = new TweenParms().
            Prop("localRotation", Vector3.back * angle).
            Ease(EaseType.EaseOutElastic, 0.1f);
        HOTween.To(msgTrans, duration / 2, anglePercentParams);
    }

    /// <summary>
    /// Doubling the half scale left by Part1 restores the original scale while the tilt swings to
    /// the other side. With a duration of 0.8, each half takes 0.4 s, then HideBonusText adds a 0.2
    /// s pause and a 0.5 s shrink.
    /// </summary>
    private void Bonus2StepAnimationPart2(Transform msgTrans, float duration, int sign)
    {
        //define second animation
        Vector3 endScale = msgTrans.localScale * 2.0f;

        //start second animation
        TweenParms toEndScaleParams = new TweenParms().
            Prop("localScale", endScale).
            Ease(EaseType.EaseOutElastic, 0.1f).
            OnComplete(delegate() {
                HideBonusText(msgTrans);
            });
        HOTween.To(msgTrans, duration / 2, toEndScaleParams);

        TweenParms anglePercentParams = new TweenParms().
            Prop("localRotation", Vector3.back * UnityEngine.Random.Range(5, 10) * sign).
            Ease(EaseType.EaseOutElastic, 0.1f);
        HOTween.To(msgTrans, duration / 2, anglePercentParams);
    }

    private void HideBonusText(Transform msgTrans)
    {
        Timer.DelayedExecute(delegate () {
            TweenParms nowZeroParams = new TweenParms().
                Prop("localScale", Vector3.zero).
                Ease(EaseType.EaseInBack).
                OnComplete(delegate() {
                    Destroy(msgTrans.gameObject);
                });
            HOTween.To(msgTrans, 0.5f, nowZeroParams);
        }, 0.2f);
    }

    public void SpawnQuickMessage(string msg, Vector3 screenPos, float duration = 0.5f, int fontSize = 72)
    {
        // Lets quick messages appear before OnEnable has found the canvas.
        if(!guiCanvas)
        {
            guiCanvas = GameObject.Find("GUICanvas").transform;
        }

        Transform msgTrans = Instantiate(guiTextPrefab);
        msgTrans.SetParent(guiCanvas, false);

        msgTrans.position = screenPos;

        TextMeshProUGUI textField = msgTrans.GetComponent<TextMeshProUGUI>();
        textField.text = msg;
        textField.color = Color.white;
        textField.fontSize = fontSize;

        MoveTransformUpAndAway(msgTrans, duration);
    }

    void MoveTransformUpAndAway(Transform msgTrans, float duration)
    {
        // The text holds still for 0.4 s, and only the rest of duration is animated. The default
        // of 0.5 leaves 0.1 s, in which the text rises an eighth of the screen height, spins a
        // further 650 degrees, shrinks to 20% and is destroyed.
        float STABLE_TIME = 0.4f;
        duration -= STABLE_TIME;

        Timer.DelayedExecute(delegate() {
            if (msgTrans != null)
            {
                TextMeshProUGUI textField = msgTrans.GetComponent<TextMeshProUGUI>();
                TweenParms setTransparent = new TweenParms().
                    Prop("color", textField.color.SetA(0.0f)).
                    Delay(duration / 5);
                HOTween.To(textField, duration - (duration / 5), setTransparent);

                TweenParms moveUpParams = new TweenParms().
                    Prop("localPosition", msgTrans.localPosition + Vector3.up * Screen.height / 8.0f);
                HOTween.To(msgTrans, duration, moveUpParams);

                TweenParms rotateParams = new TweenParms().
                    Prop("localRotation", Vector3.zero.withZ(-650.0f), true);
                HOTween.To(msgTrans, duration, rotateParams);

                TweenParms nowZeroParms = new TweenParms().
                    Prop("localScale", msgTrans.localScale * 0.2f).
                    OnComplete(delegate() {
                        Destroy(msgTrans.gameObject);
                    });
                HOTween.To(msgTrans, duration, nowZeroParms);
            }
        }, STABLE_TIME);
    }

    /// <summary>
    /// Coroutine version of a quick-message animation; it uses unscaled time, so it keeps running
    /// while Time.timeScale is zero.
    /// </summary>
    protected IEnumerator AnimateQuickMessage(Transform msgTrans, float duration)
    {
        float timer = duration;
        Vector3 startScale = msgTrans.localScale;
        Color msgColor = msgTrans.GetComponent<TextMeshProUGUI>().color;

        while (timer > 0.0f)
        {
            timer -= Time.unscaledDeltaTime;
            // A cosine wobble whose size shrinks with the time left: up to ±25% at the start and
            // none at the end.
            float timeScaler = 1.0f + Mathf.Cos(timer * 10.0f) * 0.25f * (timer / duration);
            msgTrans.localScale = startScale * timeScaler;
            // Moves a fixed Screen.height/800 each frame, so the total rise depends on the frame
            // rate.
            msgTrans.Translate(Vector3.up * Screen.height / 800.0f, Space.World);
            // Alpha falls linearly from 1 to 0; the loop ends once timer reaches zero or below.
            msgColor.a = timer / duration;
            msgTrans.GetComponent<TextMeshProUGUI>().color = msgColor;

            yield return null;
        }

        Destroy(msgTrans.gameObject);
    }
}
