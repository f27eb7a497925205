// Stand-in for the engine's UnityEngine.Resources: Load gives blank art (a Sprite or a 4x4 Texture2D), null for anything else.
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
			if (typeof(T) == typeof(Texture2D))
			{
				Texture2D texture = new Texture2D(4, 4);
				texture.name = name;
				return (T)(Object)texture;
			}
			return null;
		}
	}
}
