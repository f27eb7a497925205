// Stand-in for the engine's UnityEngine.Resources: Load gives a blank Sprite, null for anything else.
namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (typeof(T) == typeof(Sprite))
			{
				Texture2D texture = new Texture2D(4, 4);
				texture.name = name;
				return (T)(Object)Sprite.Create(texture, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
			}
			return null;
		}
	}
}
