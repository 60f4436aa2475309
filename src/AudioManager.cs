using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

	public AudioClip[] voiceClips;
	public AudioClip[] sfxClips;

	private AudioSource voice;
	private int voicePriority;
	// One pending callback per source; playing again on a source drops the old one.
	private Dictionary<AudioSource, System.Action> pending = new Dictionary<AudioSource, System.Action>();

	void Awake () {
		voice = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// A null source means the manager's own voice source. A lower priority than the voice still
	/// playing is dropped; otherwise the playing voice is cut and its callback dropped.
	/// </summary>
	public void playVoice(AudioSource source, int index, System.Action onComplete, int priority)
	{
		if (source == null) source = voice;
		if (source.isPlaying && priority < voicePriority) return;
		voicePriority = priority;
		play(source, voiceClips[index], onComplete);
	}

	public void playSFX(AudioSource source, int index, System.Action onComplete)
	{
		play(source, sfxClips[index], onComplete);
	}

	private void play(AudioSource source, AudioClip clip, System.Action onComplete)
	{
		source.clip = clip;
		source.Play();
		pending[source] = onComplete;
	}

	/// <summary>
	/// Ends the playing voice now and runs its callback.
	/// </summary>
	public void Skip()
	{
		System.Action done;
		if (!voice.isPlaying || !pending.TryGetValue(voice, out done)) return;
		voice.Stop();
		pending.Remove(voice);
		if (done != null) done();
	}

	public void Reset()
	{
		voice.Stop();
		pending.Clear();
	}

	// Update is called once per frame
	void Update () {
		foreach (AudioSource source in new List<AudioSource>(pending.Keys))
		{
			System.Action done;
			if (!pending.TryGetValue(source, out done) || source.isPlaying) continue;
			pending.Remove(source);
			if (done != null) done();
		}
	}
}
