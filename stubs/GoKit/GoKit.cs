/*
 * Replacement for the GoKit tween library, written from the game's calls: Go.to, Tween,
 * TweenConfig (floatProp, onComplete), TweenChain (append, appendDelay, setIterations, play),
 * AbstractTween and LoopType. Tweens run each frame on game time, linearly, from the property's
 * value when the tween starts to the end value, then call their onComplete handler.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum LoopType {
	RestartFromBeginning
}

// Runs the playing tweens each frame; its object is made when the first tween plays.
public class Go : MonoBehaviour {
	static Go _instance;
	List<AbstractTween> _tweens = new List<AbstractTween> ();

	public static Tween to (object target, float duration, TweenConfig config) {
		Tween tween = new Tween (target, duration, config);
		tween.play ();
		return tween;
	}

	internal static void Add (AbstractTween tween) {
		if (_instance == null) {
			_instance = new GameObject ("GoKit").AddComponent<Go> ();
		}
		if (!_instance._tweens.Contains (tween)) _instance._tweens.Add (tween);
	}

	void Update () {
		foreach (AbstractTween tween in _tweens.ToArray ()) {
			if (tween.Advance (Time.deltaTime)) _tweens.Remove (tween);
		}
	}

	void OnDestroy () {
		if (_instance == this) _instance = null;
	}
}

public abstract class AbstractTween {
	public void play () {
		Go.Add (this);
	}

	// Moves the tween on by this many seconds; true once it has finished.
	internal abstract bool Advance (float seconds);

	internal abstract void Restart ();
}

public class TweenConfig {
	internal List<KeyValuePair<string, float>> floatProps = new List<KeyValuePair<string, float>> ();
	internal Action<AbstractTween> onCompleteHandler;

	public TweenConfig floatProp (string propertyName, float endValue) {
		floatProps.Add (new KeyValuePair<string, float> (propertyName, endValue));
		return this;
	}

	public TweenConfig onComplete (Action<AbstractTween> handler) {
		onCompleteHandler = handler;
		return this;
	}
}

public class Tween : AbstractTween {
	float _duration, _elapsed;
	TweenConfig _config;
	PropertyInfo[] _properties;
	float[] _startValues;

	public object target { get; private set; }

	public Tween (object target, float duration, TweenConfig config) {
		this.target = target;
		_duration = duration;
		_config = config;
		_properties = new PropertyInfo[config.floatProps.Count];
		for (int i = 0; i < _properties.Length; i++) {
			_properties [i] = target.GetType ().GetProperty (config.floatProps [i].Key);
			if (_properties [i] == null) {
				throw new ArgumentException ("No property " + config.floatProps [i].Key + " to tween on " + target.GetType ().Name);
			}
		}
	}

	internal override bool Advance (float seconds) {
		if (_startValues == null) {
			_startValues = new float[_properties.Length];
			for (int i = 0; i < _properties.Length; i++) _startValues [i] = (float)_properties [i].GetValue (target);
		}
		_elapsed = Math.Min (_elapsed + seconds, _duration);
		float progress = _duration > 0 ? _elapsed / _duration : 1;
		for (int i = 0; i < _properties.Length; i++) {
			_properties [i].SetValue (target, _startValues [i] + (_config.floatProps [i].Value - _startValues [i]) * progress);
		}
		if (_elapsed < _duration) {
			return false;
		}
		if (_config.onCompleteHandler != null) _config.onCompleteHandler (this);
		return true;
	}

	// Runs again from the values it started from.
	internal override void Restart () {
		_elapsed = 0;
	}
}

public class TweenChain : AbstractTween {
	List<AbstractTween> _parts = new List<AbstractTween> ();
	int _current, _iterations = 1, _iterationsDone;

	public TweenChain append (AbstractTween tween) {
		_parts.Add (tween);
		return this;
	}

	public TweenChain appendDelay (float seconds) {
		_parts.Add (new Tween (this, seconds, new TweenConfig ()));
		return this;
	}

	// -1 iterations: for ever.
	public TweenChain setIterations (int iterations, LoopType loopType) {
		_iterations = iterations;
		return this;
	}

	internal override bool Advance (float seconds) {
		if (_parts.Count == 0 || !_parts [_current].Advance (seconds)) {
			return _parts.Count == 0;
		}
		if (++_current < _parts.Count) {
			return false;
		}
		if (_iterations >= 0 && ++_iterationsDone >= _iterations) {
			return true;
		}
		Restart ();
		return false;
	}

	internal override void Restart () {
		_current = 0;
		foreach (AbstractTween part in _parts) part.Restart ();
	}
}
