/*
 * Stores a target and method name, then invokes that method by message.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
	[Serializable]
	public class EventCallback
	{
		public MonoBehaviour Target;
		public string MethodName = string.Empty;

		public void Execute (UnityEngine.Object Sender=null)
		{
			// Skipped in edit mode or for an unset or destroyed Target.
			if (Target && Application.isPlaying)
				Target.gameObject.SendMessage(MethodName, Sender, SendMessageOptions.DontRequireReceiver);
		}
	}
}
