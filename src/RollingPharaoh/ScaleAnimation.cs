/*
 * Replays a scale tween from startScale to targetScale each time the object is enabled. The Draw
 * context-menu tool, for each Ease value, tweens a sample object from 0 to 1 and samples its scale
 * each frame for five seconds. It plots the curve into a 512 by 512 texture and saves it as a
 * JPEG.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Albevo;

namespace Dalrero.RollingPharaoh
{
	public class ScaleAnimation : MonoBehaviour
	{
		const int Width = 512;
		const int Height = 512;
		[SerializeField]
		float startScale;
		[SerializeField]
		float targetScale = 1;
		[SerializeField]
		float duration = 0.35f;
		[SerializeField]
		Ease easeType = Ease.OutBack;
		[SerializeField]
		bool isIndependentUpdate = true;

		void OnEnable()
		{
			PlayAnimation ();
		}

		void PlayAnimation()
		{
			transform.localScale = new Vector3 (startScale, startScale, startScale);
			// Passing isIndependentUpdate to SetUpdate lets the tween run while Time.timeScale is
			// 0.
			transform.DOScale (targetScale, duration).SetEase (easeType).SetUpdate (isIndependentUpdate);
		}

		[ContextMenu("Draw")]
		void Draw()
		{
			for (int i = 0; i <= (int)Ease.INTERNAL_Custom; i++) {
				StartCoroutine (DrawEaseCurve ((Ease)i));
			}
		}

		static Transform DoScale(Ease ease)
		{
			GameObject sample = new GameObject (ease.ToString ());
			sample.transform.localScale = Vector3.zero;
			// The one-second delay and three-second tween fill seconds 1 to 4 of the five-second
			// plot, which is why DrawEaseCurve marks x at Width/5 and Width*4/5.
			sample.transform.DOScale (1, 3).SetEase (ease).SetDelay (1);
			return sample.transform;
		}

		static IEnumerator DrawEaseCurve(Ease ease)
		{	
			Transform tran = DoScale (ease);
			Texture2D t2d = new Texture2D(Width, Height, TextureFormat.RGB24, false);
			// Blue guides at scale 0 and 1, drawn on every second pixel so they appear dashed.
			DrawLine (t2d, 0, GetY(0f), Width - 1, GetY(0), Color.blue, xUp : 2); 
			DrawLine (t2d, 0, GetY(1f), Width - 1, GetY(1), Color.blue, xUp : 2);
			DrawLine (t2d, Width / 5, 0, Width / 5, Height - 1, Color.blue, yUp : 2);
			DrawLine (t2d, Width * 4 / 5, 0, Width * 4 / 5, Height - 1, Color.blue, yUp : 2);

			float timer = 0;
			int lastX = 0;
			int lastY = 0;
			while(timer <= 5) {
				int x = Mathf.Clamp((int)(timer / 5 * Width), 0, Width - 1);
				int y = GetY (tran.localScale.x);
				DrawLine (t2d, lastX, lastY, x, y, Color.red);
				lastX = x;
				lastY = y;
				yield return null;
				timer += Time.deltaTime;
			}

			yield return null;
			DataSaver.SaveTexture2D (t2d, string.Format ("Data/EaseCurve/{0}.jpg", ease));
			UnityEngine.Object.Destroy (tran.gameObject);
		}

		static void DrawLine(Texture2D t2d, int x0, int y0, int x1, int y1, Color color, int xUp = 1, int yUp = 1)
		{
			int x = x0;
			int y = y0;
			float dx = (float)x1 - x0;
			while (x >= x0 && x <= x1) {
				// Steps x by xUp, interpolating y linearly, and fills every yUp-th pixel between
				// the previous and current y so steep segments stay joined; nothing is drawn when
				// x1 < x0.
				float weight = dx == 0? 1 : (x - x0) / dx;
				int yy = (int)(weight * (y1 - y0)) + y0;
				yy = Mathf.Clamp (yy, 0, Height - 1);
				if (yy >= y) {
					for (int i = y; i <= yy; i+= yUp) {
						t2d.SetPixel (x, i, color);
					}
				} else {
					for (int i = y; i >= yy; i-= yUp) {
						t2d.SetPixel (x, i, color);
					}
				}
				y = yy;
				x += xUp;
			}
		}

		static int GetY(float scale)
		{
			// Maps scale to pixel rows: 0 gives 128 and 1 gives 332, leaving room for overshoot;
			// values outside about -0.62 to 1.87 are clamped to the edges.
			return Mathf.Clamp((int)((scale * 0.4f + 0.25f) * Height), 0, Height - 1);
		}
	}
}
