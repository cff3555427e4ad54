// Stand-in for EZ GUI's EZAnimation: after its delay, moves a value to its destination over its duration, then calls its end delegate.
using System.Collections.Generic;
using UnityEngine;

/// <summary>One step per frame (Time.deltaTime), by a hidden object that survives scene loads; an animation whose target is
/// destroyed is dropped.</summary>
public abstract class EZAnimation
{
	public enum ANIM_MODE
	{
		To,
	}

	/// <summary>The value at p_fTime of p_fDuration on the way from p_fStart by p_fDelta.</summary>
	public delegate float Interpolator(float p_fTime, float p_fStart, float p_fDelta, float p_fDuration);

	public delegate void CompletionDelegate(EZAnimation p_anim);

	Interpolator _interpolator;
	float _fDuration;
	float _fDelay;
	float _fTime;
	int _nFrame;
	bool _bStarted;
	CompletionDelegate _startDelegate;
	CompletionDelegate _endDelegate;

	public static float linear(float p_fTime, float p_fStart, float p_fDelta, float p_fDuration)
	{
		return p_fStart + p_fDelta * p_fTime / p_fDuration;
	}

	public static float circOut(float p_fTime, float p_fStart, float p_fDelta, float p_fDuration)
	{
		float t = p_fTime / p_fDuration - 1f;
		return p_fStart + p_fDelta * Mathf.Sqrt(1f - t * t);
	}

	/// <summary>Cubic ease-out over the first half of the way, cubic ease-in over the second.</summary>
	public static float cubicOutIn(float p_fTime, float p_fStart, float p_fDelta, float p_fDuration)
	{
		float t = 2f * p_fTime / p_fDuration;
		if (t < 1f)
		{
			t -= 1f;
			return p_fStart + p_fDelta * 0.5f * (t * t * t + 1f);
		}
		t -= 1f;
		return p_fStart + p_fDelta * 0.5f * (1f + t * t * t);
	}

	/// <summary>Sine ease-out over the first half of the way, sine ease-in over the second.</summary>
	public static float sinusOutIn(float p_fTime, float p_fStart, float p_fDelta, float p_fDuration)
	{
		float t = 2f * p_fTime / p_fDuration;
		if (t < 1f)
		{
			return p_fStart + p_fDelta * 0.5f * Mathf.Sin(t * Mathf.PI * 0.5f);
		}
		return p_fStart + p_fDelta * 0.5f * (2f - Mathf.Cos((t - 1f) * Mathf.PI * 0.5f));
	}

	/// <summary>Stops the animation where it is; its delegates are not called.</summary>
	public void _cancel()
	{
		EZAnimator.Remove(this);
	}

	protected void Begin(Interpolator p_interpolator, float p_fDuration, float p_fDelay, CompletionDelegate p_startDelegate, CompletionDelegate p_endDelegate)
	{
		_interpolator = p_interpolator ?? linear;
		_fDuration = p_fDuration;
		_fDelay = p_fDelay;
		_startDelegate = p_startDelegate;
		_endDelegate = p_endDelegate;
		_nFrame = Time.frameCount;
		EZAnimator.Add(this);
		if (_fDelay <= 0f)
		{
			Start();
		}
	}

	/// <summary>False once the target is gone.</summary>
	protected abstract bool Alive();

	/// <summary>Takes the current value as the start where the caller gave none.</summary>
	protected abstract void Capture();

	/// <summary>Sets the value p_fAmount of the way from the start to the destination.</summary>
	protected abstract void Apply(float p_fAmount);

	void Start()
	{
		_bStarted = true;
		Capture();
		Apply(0f);
		if (_startDelegate != null)
		{
			_startDelegate(this);
		}
	}

	/// <summary>One frame; false when the animation is over.</summary>
	bool Step(float p_fDeltaTime)
	{
		if (!Alive())
		{
			return false;
		}
		if (_nFrame == Time.frameCount)
		{
			return true;
		}
		_fTime += p_fDeltaTime;
		if (!_bStarted)
		{
			if (_fTime < _fDelay)
			{
				return true;
			}
			Start();
		}
		float fElapsed = _fTime - _fDelay;
		if (fElapsed < _fDuration)
		{
			Apply(_interpolator(fElapsed, 0f, 1f, _fDuration));
			return true;
		}
		Apply(1f);
		EZAnimator.Remove(this);
		if (_endDelegate != null)
		{
			_endDelegate(this);
		}
		return false;
	}

	sealed class EZAnimator : MonoBehaviour
	{
		static EZAnimator s_instance;

		readonly List<EZAnimation> _listRunning = new List<EZAnimation>();

		public static void Add(EZAnimation p_anim)
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("EZAnimator");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<EZAnimator>();
			}
			s_instance._listRunning.Add(p_anim);
		}

		public static void Remove(EZAnimation p_anim)
		{
			if (s_instance != null)
			{
				s_instance._listRunning.Remove(p_anim);
			}
		}

		void Update()
		{
			foreach (EZAnimation anim in _listRunning.ToArray())
			{
				if (_listRunning.Contains(anim) && !anim.Step(Time.deltaTime))
				{
					_listRunning.Remove(anim);
				}
			}
		}
	}
}
