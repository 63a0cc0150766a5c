/*
 * Public parameterless methods that either raise this component's C# events for subscribers or
 * post Wwise sound events on this GameObject.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour 
{
	public delegate void OnAnimPlayerdBoxOpen();
	public event OnAnimPlayerdBoxOpen OnAnimPlayerdBoxOpenEvent;
	
	public delegate void BoxOpenFinished();	
	public event BoxOpenFinished OnAnimPlayerdBoxOpenFinishedEvent;
	
	public delegate void BoxAnimPugAppeard();	
	public event BoxAnimPugAppeard OnAnimPlayerBoxPugAppeardEvent;
	
	/// <summary>
	/// The null check keeps the call harmless when no listener is subscribed.
	/// </summary>
	public void BoxOpen()
	{
		if(OnAnimPlayerdBoxOpenEvent != null)
			OnAnimPlayerdBoxOpenEvent();
	}
	
	public void BoxOpenDone()
	{
		if(OnAnimPlayerdBoxOpenFinishedEvent != null)
			OnAnimPlayerdBoxOpenFinishedEvent();
	}
	
	/// <summary>
	/// Posts a fixed Wwise event ID, with this GameObject as the emitter.
	/// </summary>
	public void BoxShuffleLanded()
	{
		AkSoundEngine.PostEvent (634802599u, this.gameObject);
	}
	
	public void BoxAnimationStart()
	{
		AkSoundEngine.PostEvent(3460616907u, this.gameObject);	
	}
}
