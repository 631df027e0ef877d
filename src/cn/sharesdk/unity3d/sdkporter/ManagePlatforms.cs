using UnityEngine;

namespace cn.sharesdk.unity3d.sdkporter
{
	/// <summary>
	/// Holds no behaviour; Start is empty.
	/// </summary>
	public class ManagePlatforms : MonoBehaviour
	{
		// Use this for initialization
		void Start()
		{

		}
	}
}
