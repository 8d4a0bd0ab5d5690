/*
 * Plays the Animation's default clip _delayTime seconds after each enable. On disable, it rewinds
 * the clip to time 0, samples that pose, stops it, and cancels any pending delayed play.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
	[RequireComponent(typeof(Animation))]
	public class UDFAnimationNormal : MonoBehaviour
	{
		[SerializeField]
		private float _delayTime;
		void OnEnable()
		{
			// Invoke finds PlayAnimation by its name string, so renaming that method breaks the
			// delayed start.
			Invoke("PlayAnimation",_delayTime);
		}

		void OnDisable()
		{
			Animation animation = GetComponent<Animation>();
			animation.Play(animation.clip.name);
			animation[animation.clip.name].time = 0;
			animation.Sample();
			animation.Stop();
			CancelInvoke("PlayAnimation");
		}

		void PlayAnimation()
		{
			//避免协程报错
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			Animation animation = GetComponent<Animation>();
			animation.Stop();
			animation.Play(animation.clip.name);
		}
	}
}
