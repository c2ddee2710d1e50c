// Replacement for NGUI (UIButtonMessage, UIPopupList, EventDelegate, UITooltip, Localization, NGUITools):
// called members only, own code written from the game's callers.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	Callback callback;
	MonoBehaviour target;
	string methodName;

	public EventDelegate(Callback call) { callback = call; }
	// A delegate set in the inspector: a method of a script, by name.
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (callback != null) callback();
		else if (target) target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
	}
	public static void Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list) if (d.callback == callback) return;
		list.Add(new EventDelegate(callback));
	}
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		GameObject t = target != null ? target : gameObject;
		if (!string.IsNullOrEmpty(functionName)) t.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string selection;

	// Setting a new value runs onChange with current pointing at this list.
	public string value
	{
		get { return selection; }
		set
		{
			if (selection == value) return;
			selection = value;
			UIPopupList previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}

public class UITooltip : MonoBehaviour
{
	// The text on show; null when hidden.
	public static string shownText;
	public static void ShowText(string tooltipText) { shownText = string.IsNullOrEmpty(tooltipText) ? null : tooltipText; }
}

public class Localization : MonoBehaviour
{
	static Localization mInstance;
	public TextAsset[] languages;
	public string currentLanguage;

	public static Localization instance
	{
		get
		{
			if (!mInstance) mInstance = (Localization)FindObjectOfType(typeof(Localization));
			return mInstance;
		}
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
		foreach (Transform child in go.transform) SetActive(child.gameObject, state);
	}
}
