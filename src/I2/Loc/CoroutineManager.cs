/*
 * Gives lazy access to one hidden component instance, creating its host object on the first read
 * of pInstance.
 */
using UnityEngine;

namespace I2.Loc
{
    public class CoroutineManager : MonoBehaviour
    {
		static CoroutineManager mInstance;
		public static CoroutineManager pInstance {
			get {
				if (mInstance == null) {
					var go = new GameObject( "GoogleTranslation" );
					go.hideFlags |= HideFlags.HideAndDontSave;
					mInstance = go.AddComponent<CoroutineManager>();
				}
				return mInstance;
			}
		}
    }
}
