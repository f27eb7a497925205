using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a Text and counts the shown number toward its target, a little each frame.
/// </summary>
public class SmoothCounter : MonoBehaviour {

	/// <summary>
	/// The target. The earlier version set it as setTo.
	/// </summary>
	public int number;
	public int currentNumber;
	/// <summary>
	/// The share of the remaining distance covered per second.
	/// </summary>
	public float speed = 5;
	public bool stop = true;

	private Text text;

	public int setTo {
		get { return number; }
		set { number = value; }
	}

	void Awake () {
		text = GetComponent<Text>();
	}

	void Update () {
		if (currentNumber != number)
		{
			int step = Mathf.Max(1, Mathf.Abs((int)((number - currentNumber) * speed * Time.deltaTime)));
			currentNumber = (int)Mathf.MoveTowards(currentNumber, number, step);
		}

		stop = currentNumber == number;
		text.text = currentNumber.ToString();
	}
}
