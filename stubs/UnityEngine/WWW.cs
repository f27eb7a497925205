// Stand-in for the engine's UnityEngine.WWW: nothing is downloaded; done at once with an empty text and a blank 4x4 texture.
using System;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW(string url)
		{
			this.url = url;
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return true; }
		}

		// Null: the (empty) download succeeded.
		public string error
		{
			get { return null; }
		}

		public string text
		{
			get { return ""; }
		}

		public byte[] bytes
		{
			get { return new byte[0]; }
		}

		public Texture2D texture
		{
			get { return new Texture2D(4, 4); }
		}

		public override bool keepWaiting
		{
			get { return false; }
		}

		public void Dispose()
		{
		}
	}
}
