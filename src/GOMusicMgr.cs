using UnityEngine;

/// <summary>
/// Music and sound effects through one object kept across scenes ("GOMusicMgr", made on first
/// play) with two AudioSources: the looping music and the one-shot effects. Played volume = the
/// asked volume x the matching setting (0..1).
/// </summary>
public static class GOMusicMgr
{
	public static float m_MusicVol = 0f;
	public static float m_SoundEffectVol = 0f;
	/// <summary> The volume PlayMusic was asked for, before the setting. </summary>
	static float m_MusicAskedVol;

	static GameObject m_GO;
	static AudioSource m_Music;
	static AudioSource m_Effects;

	/// <summary> The music that is playing takes the new volume at once. </summary>
	public static void AddMusicVol(float _Add)
	{
		m_MusicVol = Mathf.Clamp01(m_MusicVol + _Add);
		if (m_Music != null) m_Music.volume = m_MusicAskedVol * m_MusicVol;
	}

	public static void AddSoundEffectVol(float _Add)
	{
		m_SoundEffectVol = Mathf.Clamp01(m_SoundEffectVol + _Add);
	}

	/// <summary> Loops _Clip as the only music (kept playing when it is already the music). </summary>
	public static void PlayMusic(AudioClip _Clip, float _Vol)
	{
		Create();
		m_MusicAskedVol = _Vol;
		m_Music.volume = _Vol * m_MusicVol;
		if (_Clip != null && m_Music.clip != null && m_Music.clip.name == _Clip.name) return;
		m_Music.Stop();
		m_Music.clip = _Clip;
		m_Music.loop = true;
		m_Music.Play();
	}

	/// <summary> Plays the AudioClip at Resources path _Path once. </summary>
	public static void PlayClip2D(string _Path, float _Vol = 1f)
	{
		PlayClip2D(Resources.Load(_Path) as AudioClip, _Vol);
	}

	public static void PlayClip2D(AudioClip _Clip, float _Vol)
	{
		if (_Clip == null) return;
		Create();
		m_Effects.PlayOneShot(_Clip, _Vol * m_SoundEffectVol);
	}

	static void Create()
	{
		if (m_GO != null) return;
		m_GO = new GameObject("GOMusicMgr");
		m_Music = m_GO.AddComponent<AudioSource>();
		m_Effects = m_GO.AddComponent<AudioSource>();
		Object.DontDestroyOnLoad(m_GO);
	}
}
