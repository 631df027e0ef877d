/*
 * Binds a UI Text to one game value chosen by textType. Start keeps the authored text as a format
 * string, writes the current value once and, for values that change, subscribes UpdateText to the
 * owner's change event. Updates either pop the text (scale up, swap, scale back) or, with
 * useFormat, set the formatted string at once. Each update then calls the OnUpdateText hook for
 * subclasses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Dalrero.RollingPharaoh;

namespace Dalrero.RollingPharaoh
{
	[RequireComponent(typeof(Text))]
	public class TextShower : MonoBehaviour
	{
		public const float duration = 0.1f;
		public const float maxScale = 1.2f;
		public enum TextType
		{
			RollStep,
			MinStep,
			HintCard,
			ResurrectCard,
			StageUnlockCard,
			StageUnlockStar,
			TotalStar,
			CurPassTime,
			Level,
			Version,
			UndoCard,
		}

		[SerializeField]
		TextType textType;
		[SerializeField]
		bool useFormat;
		Text text;
		string format;
		// The text last asked for, which a running pop may not show yet.
		string targetText;

		void Start()
		{
			text = GetComponent<Text> ();
			// Captured before any update overwrites the text.
			format = text.text;
			switch(textType)
			{
			case TextType.RollStep:
				if (PlayerController.Instance != null) {
					PlayerController.Instance.OnStepsChanged.AddListener (UpdateText);
					UpdateText (PlayerController.Instance.RollStep);
				}
				break;
			case TextType.MinStep:
				UpdateText (HintManager.GetMinStep (GameController.MapName));
				break;
			case TextType.HintCard:
				HintManager.Instance.OnCardNumChanged.AddListener (UpdateText);
				UpdateText (HintManager.Instance.CardNum);
				break;
			case TextType.ResurrectCard:
				ResurrectManager.Instance.OnCardNumChanged.AddListener (UpdateText);
				UpdateText (ResurrectManager.Instance.CardNum);
				break;
			case TextType.StageUnlockCard:
				BigStageUnlockCard.Instance.OnCardNumChanged.AddListener (UpdateText);
				UpdateText (BigStageUnlockCard.Instance.CardNum);
				break;
			case TextType.UndoCard:
				UndoCard.Instance.OnCardNumChanged.AddListener (UpdateText);
				UpdateText (UndoCard.Instance.CardNum);
				break;
			case TextType.StageUnlockStar:
				// Here the authored text must be a stage number, parsed as the stage index;
				// int.Parse throws otherwise.
				UpdateText (StageManager.GetStageUnlockStar (int.Parse(text.text)));
				break;
			case TextType.TotalStar:
				UpdateText (UserData.GetTotalStars ());
				break;
			case TextType.CurPassTime:
				PassTimer.Instance.OnTimeChanged.AddListener (UpdateText);
				UpdateText (PassTimer.Instance.CurTime);
				break;
			case TextType.Level:
				// Level ignores the authored text unless useFormat is set, falling back to
				// "{0}-{1}".
				text.text = useFormat ? ClassicalModeOrder.GetCurLevelString (format) : ClassicalModeOrder.GetCurLevelString ("{0}-{1}");
				break;
			case TextType.Version:
				text.text = useFormat ? string.Format(format, Application.version) : Application.version;
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// The int and float overloads box the value so both event types share one path.
		/// </summary>
		void UpdateText(int value)
		{
			UpdateText ((object)value);
		}

		void UpdateText(float value)
		{
			UpdateText ((object)value);
		}

		/// <summary>
		/// A string equal to the last one asked for does nothing, so the pop and OnUpdateText only
		/// run on a real change.
		/// </summary>
		void UpdateText(object value)
		{
			string targetStr = GetTargetStr (value);
			// Before the first update targetText is null, so the value is compared with the
			// authored text; e.g. with useFormat and "Steps: {0}", a first value of 0 gives
			// "Steps: 0" and is applied.
			if ((targetText ?? text.text) != targetStr) {
				targetText = targetStr;
				if (!useFormat) {
					ShowTextChangedEffect (targetStr);
				} else {
					text.text = targetStr;
				}
				OnUpdateText ();
			}
		}
			

		string GetTargetStr(object value)
		{
			if (useFormat) {
				return string.Format (format, value);
			} else {
				return value.ToString ();
			}
		}

		void ShowTextChangedEffect(string targetStr)
		{
			Transform textTran = text.transform;
			// A pop still running is dropped, so only the newest text is shown.
			textTran.DOKill ();
			// SetUpdate(true) keeps the pop running while Time.timeScale is 0; the text swaps at
			// the top of the 0.1-second scale-up to 1.2, then scales back over another 0.1
			// seconds.
			textTran.DOScale(Vector3.one * maxScale, duration).SetUpdate(true).OnComplete (
				delegate {
					text.text = targetStr;
					textTran.DOScale(Vector3.one, duration).SetUpdate(true);
				});
		}

		protected virtual void OnUpdateText()
		{			
		}
	}
}
