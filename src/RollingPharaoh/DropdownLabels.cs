/*
 * Fills a Dropdown with level numbers from 1 to UserSaveData.LevelCount and preselects the current
 * level; NextLevel and LastLevel step the selection within bounds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh
{
	[RequireComponent(typeof(Dropdown))]
	public class DropdownLabels : MonoBehaviour
	{	
		Dropdown dropdown;

		void Awake ()
		{
			List<string> data = new List<string> ();
			for (int i = 1; i <= UserSaveData.LevelCount; i++) {
				data.Add (i.ToString ());
			}
			dropdown = GetComponent<Dropdown> ();
			dropdown.AddOptions (data);
			// The option index is the level minus one; e.g. level 5 selects index 4, and a level
			// of 0 or below selects index 0.
			dropdown.value = Mathf.Max(0, ClassicalModeOrder.CurLevel - 1);
		}

		public void NextLevel()
		{
			dropdown.value = Mathf.Clamp (dropdown.value + 1, 0, dropdown.options.Count - 1);
		}

		public void LastLevel()
		{
			dropdown.value = Mathf.Clamp (dropdown.value - 1, 0, dropdown.options.Count - 1);
		}
	}
}
