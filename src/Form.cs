/// <summary>
/// Provides the dialog base class and the widgets the dialogs fill in. A Form keeps its controls by
/// name. GetControl returns a control cast to the requested type, or null when the name is missing
/// or the control is of another type. Layers are created under the form's object the first time
/// they are requested. UITextButton passes clicks to its Click handler only while it is enabled.
/// BindScrollView collects data through AddItem. On Repostiion it rebuilds Items: one LoopBaseItem
/// per datum, with controls made from the Row template, each handed to OnChange. LoopBaseItem then
/// looks up those per-row controls by name.
/// </summary>
public class FormContainer
{
	public int depth;

	public int formId;

	public int createId;
}

/// <summary>
/// An NGUI dialog. UIMgr loads its controls from its view and runs the On* steps.
/// </summary>
public class Form : UnityEngine.MonoBehaviour
{
	public FormContainer container = new FormContainer();

	public System.Collections.Generic.Dictionary<string, object> m_kControls = new System.Collections.Generic.Dictionary<string, object>();

	private System.Collections.Generic.Dictionary<int, UnityEngine.GameObject> m_kLayers = new System.Collections.Generic.Dictionary<int, UnityEngine.GameObject>();

	public T GetControl<T>(string name) where T : class
	{
		object control;
		this.m_kControls.TryGetValue(name, out control);
		// The `as` cast gives null, not an exception, when the control exists but is of another
		// type.
		return control as T;
	}

	public UnityEngine.GameObject GetLayer(int index)
	{
		// A layer is created on first request and parented to the form's object; later calls
		// return that same layer.
		if (!this.m_kLayers.ContainsKey(index))
		{
			this.m_kLayers[index] = new UnityEngine.GameObject();
			this.m_kLayers[index].parent = base.gameObject;
		}
		return this.m_kLayers[index];
	}

	public void SetShowLayer(int index, bool show)
	{
		// Because this goes through GetLayer, showing or hiding a missing layer creates it first.
		this.GetLayer(index).SetActive(show);
	}

	public void Close()
	{
		// Closes through UIMgr using formId cast to G_ID, so container.formId must hold the id the
		// form was opened with.
		MonoBehaviour_Singleton<UIMgr>.Instance.Close((G_ID)this.container.formId, string.Empty);
	}

	public virtual void OnInitComponent()
	{
	}

	public virtual void OnInitData()
	{
	}

	public virtual void OnShow()
	{
	}

	public virtual void OnHide()
	{
	}

	public virtual void OnEnter()
	{
	}

	public virtual void OnClose()
	{
	}

	public virtual void OnRefresh()
	{
	}
}

public class UITextButton : UnityEngine.MonoBehaviour
{
	public System.Action<UITextButton> Click;

	public object data;

	public bool isEnabled = true;

	public string text = string.Empty;

	public string bgSprite = string.Empty;

	public void Init_Label(string label, int index)
	{
		this.text = label;
	}

	public void Init_BgSprite(string sprite)
	{
		this.bgSprite = sprite;
	}

	/// <summary>
	/// A click from the player. A disabled button ignores it.
	/// </summary>
	public void OnClick()
	{
		// When the button is disabled or has no handler, the click does nothing.
		if (this.isEnabled && this.Click != null)
		{
			this.Click(this);
		}
	}
}

/// <summary>
/// A scroll list bound to data: Repostiion makes one row a datum from the view's row template and
/// hands each to OnChange to fill.
/// </summary>
public class BindScrollView : UnityEngine.MonoBehaviour
{
	public System.Collections.Generic.Dictionary<string, System.Type> Row = new System.Collections.Generic.Dictionary<string, System.Type>();

	public System.Collections.Generic.List<LoopBaseItem> Items = new System.Collections.Generic.List<LoopBaseItem>();

	private System.Collections.Generic.List<object> m_kData = new System.Collections.Generic.List<object>();

	public int depth;

	public UIScrollView.Movement scrollDirection;

	public bool isEnableSelect;

	public event System.Action<LoopBaseItem, object> OnChange;

	public void Init(int depth, int layer)
	{
		this.depth = depth;
		base.gameObject.layer = layer;
	}

	public void Clear()
	{
		this.m_kData.Clear();
		this.Items.Clear();
	}

	public void AddItem(object data)
	{
		this.m_kData.Add(data);
	}

	public void Repostiion()
	{
		// Items is cleared first, so calling this again rebuilds the rows instead of doubling
		// them. m_kData is kept, so two calls give the same row count; only Clear drops the data.
		this.Items.Clear();
		for (int i = 0; i < this.m_kData.Count; i++)
		{
			LoopBaseItem item = new LoopBaseItem();
			item.index = i;
			// Each row gets its own controls built from the Row template, so rows never share
			// widgets.
			item.m_kControls = UIBaseFileManager.Create(this.Row);
			this.Items.Add(item);
			if (this.OnChange != null)
			{
				// The row's index equals the datum's position; for example, the third datum added
				// fills the item whose index is 2.
				this.OnChange(item, this.m_kData[i]);
			}
		}
	}
}

public class LoopBaseItem
{
	public int index;

	public object clickData;

	public System.Action<LoopBaseItem> Click;

	public System.Collections.Generic.Dictionary<string, object> m_kControls;

	public T Get<T>(string name) where T : class
	{
		object control;
		this.m_kControls.TryGetValue(name, out control);
		return control as T;
	}

	public T Get<T>(string name, object data, System.Action<UITextButton> click) where T : UITextButton
	{
		T button = this.Get<T>(name);
		// If no control of that name and type exists, button is null and this line throws
		// NullReferenceException.
		button.data = data;
		button.Click = click;
		return button;
	}
}

public static class UnityDefine
{
	public enum TsLayer
	{
		GUI = 5,
		EFFECT_MIDDLE = 20
	}
}

public static class IS
{
	public static bool Null(object obj)
	{
		return obj == null;
	}

	/// <summary>
	/// As an extension method, this can be called on a null reference without throwing.
	/// </summary>
	public static bool IS_NULL(this object obj)
	{
		return obj == null;
	}
}
