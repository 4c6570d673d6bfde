using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service;

using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.UI;
using Promises;

public class AAContentLoader : Alsanor.HiddenGame.Service.BaseLoader, ILoaderService
{
	/// <summary>
	/// Built with false so its prefix stays empty and the full path from GetLocalPath is used as
	/// given.
	/// </summary>
	private WWWLoader wwwLoader = new WWWLoader(false);

	public AAContentLoader()
	{

	}
	
	public override void LoadTextAsync(string url, Action<string> callback)
	{
		wwwLoader.LoadTextAsync(GetLocalPath(url), callback);
	}
	
	public override IEnumerator LoadAssetBundle(string url, Action<AssetBundle> callback)
	{
		return wwwLoader.LoadAssetBundle(GetLocalPath(url), callback);
	}
	
	public override void LoadAudioClip(string url, Action<AudioClip> callback)
	{
		wwwLoader.LoadAudioClip(GetLocalPath(url), callback);
	}
	
	private string GetLocalPath(string url)
	{
		return "file://" + Alsanor.HiddenGame.Service.CDNService.DownloadService.DefaultLocalRoot + "/" + url;
	}
}
