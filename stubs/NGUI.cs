// Stand-in for the NGUI UI toolkit: widgets, labels, sprites, buttons, grids, tweens and event
// delegates, with only the members the game calls. Nothing is drawn: the example prints widgets.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public Color color = Color.white;
	/// <summary>There is no atlas, so there is nothing to resize.</summary>
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIScrollView : MonoBehaviour
{
}

public class UICenterOnChild : MonoBehaviour
{
	public void Recenter() { }
}

public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size;
	public T this[int i] { get { return buffer[i]; } }
	public void Add(T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, Math.Max(4, size * 2));
		buffer[size++] = item;
	}
}

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (target) Player.Send(target, methodName, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

/// <summary>A click (the OnClick message) runs onClick while the button is enabled.</summary>
public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool _enabled = true;
	string _normalSprite;

	/// <summary>A disabled button also turns its collider off, so it takes no clicks.</summary>
	public bool isEnabled
	{
		get { return _enabled; }
		set { _enabled = value; if (collider != null) collider.enabled = value; }
	}

	/// <summary>The sprite of the tween target (or of this object) shows it.</summary>
	public string normalSprite
	{
		get { return _normalSprite; }
		set
		{
			_normalSprite = value;
			UISprite sprite = (tweenTarget ? tweenTarget : gameObject).GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>Lays its active children out in a row or a column, one cell apart.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement;
	public float cellWidth = 200, cellHeight = 200;
	public UIWidget.Pivot pivot;
	public bool repositionNow;

	public void AddChild(Transform t)
	{
		t.parent = transform;
		Reposition();
	}

	public BetterList<Transform> GetChildList()
	{
		BetterList<Transform> list = new BetterList<Transform>();
		for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
		return list;
	}

	public void Reposition()
	{
		int n = 0;
		BetterList<Transform> list = GetChildList();
		for (int i = 0; i < list.size; i++)
		{
			if (!list[i].gameObject.activeSelf) continue;
			list[i].localPosition = arrangement == Arrangement.Horizontal ? new Vector3(n * cellWidth, 0, 0) : new Vector3(0, -n * cellHeight, 0);
			n++;
		}
	}

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}
}

/// <summary>Moves a value from its start to its end over duration; Once stops there and runs onFinished.</summary>
public class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style;
	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	int direction = 1;

	public void PlayForward() { direction = 1; enabled = true; }
	public void PlayReverse() { direction = -1; enabled = true; }
	public void ResetToBeginning() { factor = direction > 0 ? 0 : 1; Sample(factor); }

	void Update()
	{
		factor += direction * Time.deltaTime / duration;
		if (style == Style.Once && (factor >= 1 || factor <= 0))
		{
			factor = Mathf.Clamp01(factor);
			Sample(factor);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		if (factor > 1 || factor < 0) factor = style == Style.Loop ? factor - (float)Math.Floor(factor) : Mathf.Clamp01(factor);
		if (style == Style.PingPong && (factor == 0 || factor == 1)) direction = -direction;
		Sample(factor);
	}

	protected virtual void Sample(float f) { }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void Sample(float f) { value = Vector3.Lerp(from, to, f); }
}
