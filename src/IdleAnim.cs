/*
 * Plays the named animator state when the object has stayed within minMoveThreshold of its last
 * recorded position for longer than idleAnimDelay seconds. It then repeats every idleAnimDelay
 * while it stays still.
 */
using UnityEngine;

public class IdleAnim : MonoBehaviour {
		

		public string animatoin = "Idle";
		public float idleAnimDelay = 5f;

		public float minMoveThreshold = 0.5f;

		public float timeSinceLastMoved;
		Vector3 lastPosition;

		Animator thisAnimator;
		void Start()
		{
			thisAnimator = GetComponent<Animator> ();
			lastPosition = transform.position;
		}

		void PlayAnimation()
		{
			if (thisAnimator) {
				thisAnimator.Play (animatoin);
			}
		}
		void Update()
		{
			if (!transform) {
				return;
			}
			// lastPosition only moves on a large step, so small drifts add up until they exceed
			// the threshold and reset the timer.
			if (Vector3.Distance (lastPosition, transform.position) > minMoveThreshold) {
				timeSinceLastMoved = 0.0f;
				lastPosition = transform.position;
				return;
			} else {
				timeSinceLastMoved += Time.deltaTime;

				if(timeSinceLastMoved > idleAnimDelay) {
					PlayAnimation ();
					// With a delay of 5, a still object plays the state just after 5 s and again
					// about 5 s later.
					timeSinceLastMoved = 0.0f;
				}
			}

			


		}
}
