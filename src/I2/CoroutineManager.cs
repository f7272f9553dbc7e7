/*
 * Lazily creates one hidden host object on first use and starts every coroutine on its component.
 */
using System.Collections;
using UnityEngine;

namespace I2
{
    public class CoroutineManager : MonoBehaviour
    {
		static CoroutineManager mInstance;

		public static UnityEngine.Coroutine Start (System.Collections.IEnumerator coroutine)
		{
			if (mInstance == null)
			{
				var go = new GameObject("_Coroutiner");
				go.hideFlags |= HideFlags.HideAndDontSave;
				mInstance = go.AddComponent<CoroutineManager>();

				// DontDestroyOnLoad applies only in play mode, keeping the host across scene
				// loads.
				if (Application.isPlaying)
					DontDestroyOnLoad(go);
			}

			return mInstance.StartCoroutine(coroutine);
		}
    }
}
