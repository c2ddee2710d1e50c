// Replacement for NGUI (widgets: UILabel, UISprite, UISlider, UIInput, UIPanel, UIButton, UIImageButton):
// called members only, holding the state that the game's scripts set and read; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100, height = 100;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public bool isVisible = true;
	public void UpdateVisibility(bool visible) { isVisible = visible; }
}

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float position;
	// A new value runs onChange.
	public float value
	{
		get { return position; }
		set
		{
			if (position == value) return;
			position = value;
			EventDelegate.Execute(onChange);
		}
	}
	public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIInput : MonoBehaviour
{
	public string text = "";
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIButton : MonoBehaviour
{
	bool enabledState = true;
	// A disabled button takes no clicks: its collider is switched off with it.
	public bool isEnabled
	{
		get { return enabledState; }
		set
		{
			enabledState = value;
			Collider c = collider;
			if (c != null) c.enabled = value;
			Collider2D c2 = collider2D;
			if (c2 != null) c2.enabled = value;
		}
	}
}

public class UIImageButton : UIButton { }
