using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class HiddenVideoPlayer : MonoBehaviour
{
	[SerializeField] private MediaPlayerCtrl _androidPlayer;
	[SerializeField] private PlayHardwareMovieClassPro _iOSPlayer;
	[SerializeField] private Text _labelText;

	private const int TIME_TILL_SUBTITLE_FADEOUT = 3;
	private float _time;
	private float _lastSubtitleShownTime;
	
	private bool _playing;
	
	/// <summary>
	/// The empty default handlers let these events be raised with no subscribers.
	/// </summary>
	public event Action OnVideoStarted = () => {};
	public event Action OnVideoFinished = () => {};
	public event Action<float> OnFrameUpdated = (a) => {};
	public event Action OnVideoClicked = () => {};

	private bool isIPad {
		get {
			return false;
		}
	}

	public float Position {
		get {
			// Elapsed seconds counted by this class, not read from the player.
			return _time;
		}
	}

	private void Awake() {
		Init();
	}
	
	private void Init()
	{
		_labelText.text = string.Empty;
		
		// Passing true also picks up inactive children.
		var pL = GetComponentsInChildren<PointerListener>(true);
		
		foreach(var p in pL) {
			p.onClick.AddListener(HandlePointerListener);
		}

		_androidPlayer.transform.parent.gameObject.SetActive(true);
	}

	
	private void Update()
	{
		if (_playing) {
			_time += Time.deltaTime;
			
			OnFrameUpdated(_time);
			
			// For example, a subtitle set at 10 s is cleared once the clock passes 13 s.
			if (_time - _lastSubtitleShownTime > TIME_TILL_SUBTITLE_FADEOUT)
			{
				_labelText.text = string.Empty;
			}
		}
	}

	public void Play(string path, bool absolutePath = true) {

		// Subscribed once per Play and removed in HandleOnFinished.
		_androidPlayer.OnFinished -= HandleOnFinished;
		_androidPlayer.OnFinished += HandleOnFinished;

		if(absolutePath) {
			_androidPlayer.Load("file://"+path);
		} else {
			_androidPlayer.Load(path);
		}

		_androidPlayer.m_bAutoPlay = true;
		StartPlayer();
	}

	public void Stop() {
		_androidPlayer.Stop();
		ResetPlayer();
	}

	private void HandleOnFinished() {
		Stop();
		_androidPlayer.OnFinished -= HandleOnFinished;
		
		OnVideoFinished();
	}

	public void SetLocaKey(string key) {
		_labelText.Localize(key);
		_lastSubtitleShownTime = _time;
	}
	
	private void StartPlayer()
	{
		OnVideoStarted();
		_playing = true;
	}

	private void ResetPlayer() {
		_playing = false;
		_time = 0;
		_lastSubtitleShownTime = 0;
	}

	private void HandlePointerListener(PointerListener listener) {
		OnVideoClicked();
	}
}
