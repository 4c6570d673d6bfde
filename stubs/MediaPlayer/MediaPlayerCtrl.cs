// Stand-in for the MediaPlayerCtrl Android movie plugin (native player not available here): a loaded movie ends at once.
using System;
using UnityEngine;

/// <summary>
/// Android movie player. Nothing is decoded: a movie loaded with autoplay on ends on the next
/// frame, raising OnFinished.
/// </summary>
public class MediaPlayerCtrl : MonoBehaviour
{
	/// <summary>
	/// Whether a loaded movie starts by itself; read on the frame after Load, so it may be set
	/// right after the call.
	/// </summary>
	public bool m_bAutoPlay = true;

	/// <summary>
	/// Raised when the movie has played to its end.
	/// </summary>
	public event Action OnFinished;

	/// <summary>
	/// The movie loaded and not yet ended or stopped, or null.
	/// </summary>
	private string _url;

	public void Load(string strFileName)
	{
		_url = strFileName;
	}

	public void Stop()
	{
		_url = null;
	}

	private void Update()
	{
		if (_url == null || !m_bAutoPlay)
			return;
		_url = null;
		if (OnFinished != null)
			OnFinished();
	}
}
