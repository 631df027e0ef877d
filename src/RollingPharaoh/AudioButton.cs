/*
 * On pointer click plays the clip named audioName, if one is set, and stops it after lastTime when
 * that is positive.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace Dalrero.RollingPharaoh
{
	public class AudioButton : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField]
		string audioName = "ButtonClick";
		[SerializeField]
		bool isPlayAsync;
		[SerializeField]
		float lastTime;

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!string.IsNullOrEmpty (audioName)) {
				if (isPlayAsync) {
					// The async path keeps the returned AudioSource so only that source is
					// stopped; the other path stops through AudioData.StopAudio.
					AudioSource audioSource = AudioData.PlayAudioAsync (audioName);
					if (lastTime > 0) {
						CoroutineFunction.DelayCallOnNewObject (lastTime, () => {
							audioSource.Stop ();
						});
					}
				} else {
					AudioData.PlayAudio (audioName);
					if (lastTime > 0) {
						CoroutineFunction.DelayCallOnNewObject (lastTime, () => {
							AudioData.StopAudio ();
						});
					}
				}
			}
		}
	}	
}
