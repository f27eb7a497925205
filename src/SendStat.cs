/*
 * Fetches a localized promotion pop-up from a server, fills a menu's texts and a circularly
 * cropped image from it, and posts show and click statistics back. requestData must run first,
 * since it stores the menu, language and pop-up fields that showAD, openAdv, closeAdv and sendData
 * read. The fetch and both posts block the calling thread, while the image loads in a coroutine,
 * so showAD keeps the menu hidden until that sprite exists.
 */
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SendStat : MonoBehaviour
{
	private string advUrl = "http://face.adserver.example/tip.php";

	private string statUrl = "http://face.adserver.example/stat.php";

	private string advId;

	private string advLink;

	private string advPackage;

	private string advText;

	private string advButtonYes;

	private string advButtonNo;

	private string advImage;

	private GameObject showMenu;

	private string myLang;

	public void showAD()
	{
		// Shows the menu only when the text, both button labels, the package and the downloaded
		// sprite are all present.
		if (!string.IsNullOrEmpty(advText) && !string.IsNullOrEmpty(advButtonNo) && !string.IsNullOrEmpty(advButtonYes) && !string.IsNullOrEmpty(advPackage) && Manager.getChildGameObject(showMenu, "image").GetComponent<Image>().sprite != null)
		{
			showMenu.SetActive(true);
		}
	}

	public void requestData(GameObject advMenu)
	{
		showMenu = advMenu;
		myLang = LanguageHelper.Get2LetterISOCodeFromSystemLanguage();
		string reply;
		try
		{
			// Square brackets are stripped anywhere in the reply, so a one-element JSON array
			// parses as its single object.
			reply = GET(advUrl, "lang=" + myLang + "&package=com.obbenia.traincab").Replace("[", string.Empty).Replace("]", string.Empty);
		}
		catch (WebException)
		{
			// A failed request leaves every field as it was, so showAD acts on the last successful
			// reply, or shows nothing if there was none.
			return;
		}
		Debug.Log(reply);
		Dictionary<string, object> dictionary = Json.Deserialize(reply) as Dictionary<string, object>;
		// A reply that is not a whole pop-up leaves the fields unset, so showAD shows nothing.
		if (dictionary == null)
			return;
		foreach (string key in new string[] { "id", "link", "pkg", "text", "button_yes", "button_no", "image" })
		{
			if (!dictionary.ContainsKey(key))
				return;
		}
		// Each value is cast to string, so a JSON value of another type throws here.
		advId = (string)dictionary["id"];
		advLink = (string)dictionary["link"];
		advPackage = (string)dictionary["pkg"];
		advText = (string)dictionary["text"];
		advButtonYes = (string)dictionary["button_yes"];
		advButtonNo = (string)dictionary["button_no"];
		advImage = (string)dictionary["image"];
		Manager.getChildGameObject(advMenu, "text_yes").GetComponent<Text>().text = advButtonYes;
		Manager.getChildGameObject(advMenu, "text_no").GetComponent<Text>().text = advButtonNo;
		Manager.getChildGameObject(advMenu, "text").GetComponent<Text>().text = advText;
		StartCoroutine(imageWait(advImage, Manager.getChildGameObject(advMenu, "image")));
	}

	private IEnumerator imageWait(string url, GameObject gameObj)
	{
		WWW www = new WWW(url);
		yield return www;
		// Keeps the largest circle centred in the image whose radius is half the image width.
		Texture2D cutTexture = CalculateTexture(www.texture.height, www.texture.width, www.texture.width / 2, www.texture.width / 2, www.texture.height / 2, www.texture);
		gameObj.GetComponent<Image>().sprite = Sprite.Create(cutTexture, new Rect(0f, 0f, cutTexture.width, cutTexture.height), new Vector2(0.5f, 0.5f));
		Debug.Log(Manager.getChildGameObject(showMenu, "image"));
	}

	/// <summary>
	/// Returns a w-by-h copy of sourceTex in which pixels outside the circle of radius r around
	/// (cx, cy) become transparent. Pixel i of the row-major array from GetPixels sits at x = i mod
	/// w, y = i / w. For a 4x4 image with r = cx = cy = 2, pixel (0,0) has squared distance 8 &gt;
	/// 4 and turns clear, while (2,1) has 1 ≤ 4 and is copied.
	/// </summary>
	public static Texture2D CalculateTexture(int h, int w, float r, float cx, float cy, Texture2D sourceTex)
	{
		Color[] pixels = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);
		Texture2D texture2D = new Texture2D(w, h);
		for (int i = 0; i < h * w; i++)
		{
			int y = Mathf.FloorToInt((float)i / w);
			int x = Mathf.FloorToInt((float)i - y * w);
			if (r * r >= (x - cx) * (x - cx) + (y - cy) * (y - cy))
			{
				texture2D.SetPixel(x, y, pixels[i]);
			}
			else
			{
				texture2D.SetPixel(x, y, Color.clear);
			}
		}
		texture2D.Apply();
		return texture2D;
	}

	public void sendData(string sendButton)
	{
		// Posts a form body such as id=7&show=1&click_no=1&locale=en, where advId and myLang come
		// from requestData.
		POST(statUrl, "id=" + advId + "&show=1&" + sendButton + "=1&locale=" + myLang);
	}

	public void openAdv()
	{
		showMenu.SetActive(false);
		// Without a package the menu still closes, but no store page opens and no click is
		// reported.
		if (advPackage != null)
		{
			Application.OpenURL("market://details?id=" + advPackage);
			sendData("click_yes");
		}
	}

	public void closeAdv()
	{
		showMenu.SetActive(false);
		sendData("click_no");
	}

	private string GET(string Url, string Data)
	{
		// Data is appended as a ready-built query string, and the whole response body is returned.
		WebRequest webRequest = WebRequest.Create(Url + "?" + Data);
		WebResponse response = webRequest.GetResponse();
		Stream responseStream = response.GetResponseStream();
		StreamReader streamReader = new StreamReader(responseStream);
		string result = streamReader.ReadToEnd();
		streamReader.Close();
		return result;
	}

	private string POST(string Url, string Data)
	{
		WebRequest webRequest = WebRequest.Create(Url);
		webRequest.Method = "POST";
		// The timeout is in milliseconds, so this is 100 seconds.
		webRequest.Timeout = 100000;
		webRequest.ContentType = "application/x-www-form-urlencoded";
		byte[] bytes = Encoding.GetEncoding("utf-8").GetBytes(Data);
		webRequest.ContentLength = bytes.Length;
		Stream requestStream = webRequest.GetRequestStream();
		requestStream.Write(bytes, 0, bytes.Length);
		requestStream.Close();
		WebResponse response = webRequest.GetResponse();
		Stream responseStream = response.GetResponseStream();
		StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);
		char[] buffer = new char[256];
		// Reads 256-character chunks until Read returns 0 at the end of the stream.
		int count = streamReader.Read(buffer, 0, 256);
		string result = string.Empty;
		while (count > 0)
		{
			result += new string(buffer, 0, count);
			count = streamReader.Read(buffer, 0, 256);
		}
		streamReader.Close();
		return result;
	}
}
