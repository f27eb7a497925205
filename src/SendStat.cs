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
		if (!string.IsNullOrEmpty(advText) && !string.IsNullOrEmpty(advButtonNo) && !string.IsNullOrEmpty(advButtonYes) && !string.IsNullOrEmpty(advPackage) && Manager.getChildGameObject(showMenu, "image").GetComponent<Image>().sprite != null)
		{
			this.showMenu.SetActive(true);
		}
	}

	public void requestData(GameObject advMenu)
	{
		this.showMenu = advMenu;
		this.myLang = LanguageHelper.Get2LetterISOCodeFromSystemLanguage();
		string text;
		try
		{
			text = this.GET(this.advUrl, "lang=" + this.myLang + "&package=com.obbenia.traincab").Replace("[", string.Empty).Replace("]", string.Empty);
		}
		catch (WebException)
		{
			return;
		}
		UnityEngine.Debug.Log(text);
		Dictionary<string, object> dictionary = Json.Deserialize(text) as Dictionary<string, object>;
		// A reply that is not a whole pop-up leaves the fields unset, so showAD shows nothing.
		if (dictionary == null)
			return;
		foreach (string key in new string[] { "id", "link", "pkg", "text", "button_yes", "button_no", "image" })
		{
			if (!dictionary.ContainsKey(key))
				return;
		}
		this.advId = (string)dictionary["id"];
		this.advLink = (string)dictionary["link"];
		this.advPackage = (string)dictionary["pkg"];
		this.advText = (string)dictionary["text"];
		this.advButtonYes = (string)dictionary["button_yes"];
		this.advButtonNo = (string)dictionary["button_no"];
		this.advImage = (string)dictionary["image"];
		Manager.getChildGameObject(advMenu, "text_yes").GetComponent<Text>().text = this.advButtonYes;
		Manager.getChildGameObject(advMenu, "text_no").GetComponent<Text>().text = this.advButtonNo;
		Manager.getChildGameObject(advMenu, "text").GetComponent<Text>().text = this.advText;
		base.StartCoroutine(this.imageWait(this.advImage, Manager.getChildGameObject(advMenu, "image")));
	}

	private IEnumerator imageWait(string url, GameObject gameObj)
	{
		WWW www = new WWW(url);
		yield return www;
		Texture2D cutTexture = SendStat.CalculateTexture(www.texture.height, www.texture.width, (float)(www.texture.width / 2), (float)(www.texture.width / 2), (float)(www.texture.height / 2), www.texture);
		gameObj.GetComponent<Image>().sprite = Sprite.Create(cutTexture, new Rect(0f, 0f, (float)cutTexture.width, (float)cutTexture.height), new Vector2(0.5f, 0.5f));
		UnityEngine.Debug.Log(Manager.getChildGameObject(this.showMenu, "image"));
		yield break;
	}

	public static Texture2D CalculateTexture(int h, int w, float r, float cx, float cy, Texture2D sourceTex)
	{
		Color[] pixels = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);
		Texture2D texture2D = new Texture2D(w, h);
		for (int i = 0; i < h * w; i++)
		{
			int num = Mathf.FloorToInt((float)i / (float)w);
			int num2 = Mathf.FloorToInt((float)i - (float)(num * w));
			if (r * r >= ((float)num2 - cx) * ((float)num2 - cx) + ((float)num - cy) * ((float)num - cy))
			{
				texture2D.SetPixel(num2, num, pixels[i]);
			}
			else
			{
				texture2D.SetPixel(num2, num, Color.clear);
			}
		}
		texture2D.Apply();
		return texture2D;
	}

	public void sendData(string sendButton)
	{
		string data = this.POST(this.statUrl, "id=" + this.advId + "&show=1&" + sendButton + "=1&locale=" + this.myLang);
	}

	public void openAdv()
	{
		this.showMenu.SetActive(false);
		if (this.advPackage != null)
		{
			Application.OpenURL("market://details?id=" + this.advPackage);
			this.sendData("click_yes");
		}
	}

	public void closeAdv()
	{
		this.showMenu.SetActive(false);
		this.sendData("click_no");
	}

	private string GET(string Url, string Data)
	{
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
		webRequest.Timeout = 100000;
		webRequest.ContentType = "application/x-www-form-urlencoded";
		byte[] bytes = Encoding.GetEncoding("utf-8").GetBytes(Data);
		webRequest.ContentLength = (long)bytes.Length;
		Stream requestStream = webRequest.GetRequestStream();
		requestStream.Write(bytes, 0, bytes.Length);
		requestStream.Close();
		WebResponse response = webRequest.GetResponse();
		Stream responseStream = response.GetResponseStream();
		StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);
		char[] array = new char[256];
		int i = streamReader.Read(array, 0, 256);
		string text = string.Empty;
		while (i > 0)
		{
			string value = new string(array, 0, i);
			text += value;
			i = streamReader.Read(array, 0, 256);
		}
		streamReader.Close();
		return text;
	}
}
