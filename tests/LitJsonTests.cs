using System.Collections.Generic;
using SbsUnity.Tests;
using UnityEngine;
using Xunit;

namespace HiddenGame.Tests
{
	public class LitJsonTests
	{
		/// <summary>
		/// The maker's own LitJson self-test: the container with and without type info, and back.
		/// </summary>
		[Fact]
		public void TheSelfTestSerializesAndRoundTripsAsItExpects()
		{
			EngineHost.Reset();
			var log = new List<string>();
			Application.RegisterLogCallback((message, stackTrace, type) => log.Add(type + " " + message));
			new GameObject("LitJsonTest").AddComponent<TestLitJson>();
			EngineHost.Frame();
			Assert.Equal(new[] { "Log Tests passed!" }, log);
			EngineHost.Reset();
		}
	}
}
