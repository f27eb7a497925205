// Stand-in for the engine's UnityEngine.WWW: nothing is downloaded; done at once with a blank 4x4 texture.
namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url)
		{
		}

		public Texture2D texture
		{
			get { return new Texture2D(4, 4); }
		}
	}
}
