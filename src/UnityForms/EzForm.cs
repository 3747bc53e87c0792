/*
 * Defines the base for EZ GUI dialogs, their controls, and the loader that builds controls from
 * view tables. UIBaseFileManager.LoadView turns each view line into a named control instance,
 * except that a list's elements go into its row template as types. NewListBox then creates fresh
 * element instances from that template for each row and fills them from the NewListItem column
 * whose index equals the element name read as an integer. UIMgr opens each EzForm and assigns its
 * id, which Close hands back to UIMgr. Buttons and drop-down lists call the delegates they were
 * given.
 */
namespace UnityForms
{
	/// <summary>
	/// An EZ GUI dialog. It loads its own view in InitializeComponent; UIMgr starts it.
	/// </summary>
	public class EzForm
	{
		/// <summary>
		/// Close hands this id to UIMgr, so it must match the id the form was opened under; until
		/// UIMgr sets it, it is G_ID.NONE.
		/// </summary>
		public G_ID m_eID;

		public System.Collections.Generic.Dictionary<string, object> m_kControls = new System.Collections.Generic.Dictionary<string, object>();

		public bool m_bScreenCenter;

		public bool m_bBlackBG;

		public virtual void InitializeComponent()
		{
		}

		public virtual void SetComponent()
		{
		}

		public virtual void Update()
		{
		}

		/// <summary>
		/// An unknown name gives null rather than an exception.
		/// </summary>
		public object GetControl(string name)
		{
			object control;
			this.m_kControls.TryGetValue(name, out control);
			return control;
		}

		public void SetScreenCenter()
		{
			this.m_bScreenCenter = true;
		}

		public void ShowBlackBG()
		{
			this.m_bBlackBG = true;
		}

		public void Close()
		{
			MonoBehaviour_Singleton<UIMgr>.Instance.Close(this.m_eID, string.Empty);
		}
	}

	public class FormsManager
	{
		public bool IsShow(G_ID id)
		{
			return MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(id);
		}
	}

	public class UIImageInfoManager
	{
		/// <summary>
		/// Read once when the manager is constructed; rows are looked up by image key.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, string[]> m_kImages = TableReader.Load("Table/UIImage");

		public UIBaseInfoLoder FindUIImageDictionary(string key)
		{
			string[] row;
			if (!this.m_kImages.TryGetValue(key, out row))
			{
				return null;
			}
			UIBaseInfoLoder info = new UIBaseInfoLoder();
			// Only column 1 is used; a row with fewer than two columns throws
			// IndexOutOfRangeException.
			info.Material = row[1];
			return info;
		}
	}

	public class Label : IUIObject, IEZDragDrop
	{
		public bool Visible = true;

		public string Text = string.Empty;

		public object Data { get; set; }
	}

	public class Button : Label
	{
		public EZValueChangedDelegate Click;

		public bool controlIsEnabled = true;

		public string Texture = string.Empty;

		public void SetEnabled(bool enabled)
		{
			this.controlIsEnabled = enabled;
		}

		public void SetTexture(string texture)
		{
			this.Texture = texture;
		}

		/// <summary>
		/// A click from the player. A disabled button ignores it.
		/// </summary>
		public void OnClick()
		{
			// A disabled button, or one with no handler, does nothing.
			if (this.controlIsEnabled && this.Click != null)
			{
				this.Click(this);
			}
		}
	}

	public class DrawTexture : Label
	{
		public object Image;

		public void SetTexture(UnityEngine.Texture2D texture)
		{
			this.Image = texture;
		}
	}

	public class Toolbar : Label
	{
		/// <summary>
		/// Starts with one tab; SelectIndex stays -1, meaning none, until FirstSetting picks tab 0.
		/// </summary>
		public Button[] Control_Tab = new Button[] { new Button() };

		public int SelectIndex = -1;

		public void FirstSetting()
		{
			this.SelectIndex = 0;
		}
	}

	public class ListItem
	{
		/// <summary>
		/// Holds one column, so SetColumnStr with any column other than 0 throws
		/// IndexOutOfRangeException.
		/// </summary>
		public string[] Columns = new string[1];

		public void SetColumnStr(int column, string text, string color)
		{
			// The colour string is put in front of the text: color "C" and text "T" give "CT".
			this.Columns[column] = color + text;
		}
	}

	/// <summary>
	/// A drop-down list. Picking an item sets SelectIndex and runs the value-changed delegates.
	/// </summary>
	public class DropDownList : Label
	{
		public System.Collections.Generic.List<ListItem> Items = new System.Collections.Generic.List<ListItem>();

		public int SelectIndex = -1;

		public int ViewArea;

		private EZValueChangedDelegate m_kValueChanged;

		public void AddValueChangedDelegate(EZValueChangedDelegate del)
		{
			// Delegates combine with +=, so a handler added twice runs twice per pick.
			this.m_kValueChanged += del;
		}

		public void SetViewArea(int count)
		{
			this.ViewArea = count;
		}

		public void Clear()
		{
			this.Items.Clear();
		}

		public void Add(ListItem item)
		{
			this.Items.Add(item);
		}

		public void SetFirstItem()
		{
			// Goes through Pick, so the delegates run as for a player choice of item 0, even when
			// Items is empty.
			this.Pick(0);
		}

		public void Pick(int index)
		{
			// The index is not checked against Items; it is set before the delegates run so that
			// they can read it.
			this.SelectIndex = index;
			if (this.m_kValueChanged != null)
			{
				this.m_kValueChanged(this);
			}
		}
	}

	/// <summary>
	/// A list row's content: element index to content (a text or an image), data and click.
	/// </summary>
	public class NewListItem
	{
		public object Data;

		public System.Collections.Generic.Dictionary<int, object[]> Columns = new System.Collections.Generic.Dictionary<int, object[]>();

		/// <summary>
		/// Both arguments are unused; columns are filled only through SetListItemData.
		/// </summary>
		public NewListItem(int columnNum, bool reuse)
		{
		}

		public void SetListItemData(int index, object content, object data, object clickDelegate)
		{
			// Stored as content, data, click in that order; Build reads the slots by position, and
			// a later call for the same index replaces them.
			this.Columns[index] = new object[] { content, data, clickDelegate };
		}

		public void SetListItemData(int index, object data, EZValueChangedDelegate clickDelegate)
		{
			// The content slot is null, so Build keeps the element's text as the template made it.
			this.Columns[index] = new object[] { null, data, clickDelegate };
		}
	}

	/// <summary>
	/// A list of rows built from the view's row template. With ReUse on, only ReUseCount rows
	/// exist; scrolling hands the index of the row coming into view to the reuse delegates.
	/// </summary>
	public class NewListBox : Label
	{
		public System.Collections.Generic.Dictionary<string, System.Type> Row = new System.Collections.Generic.Dictionary<string, System.Type>();

		public bool ReUse;

		public int ReUseCount = 6;

		public int ColumnNum = 12;

		private System.Collections.Generic.List<UIListItemContainer> m_kItems = new System.Collections.Generic.List<UIListItemContainer>();

		private EZReUseScrollDelegate m_kReUseScroll;

		public int Count
		{
			get
			{
				return this.m_kItems.Count;
			}
		}

		public void Clear()
		{
			this.m_kItems.Clear();
		}

		public void Add(NewListItem item)
		{
			this.m_kItems.Add(this.Build(item));
		}

		public object GetItem(int index)
		{
			return this.m_kItems[index];
		}

		public void UpdateContents(int index, NewListItem item)
		{
			// The index wraps by the current row count: with 6 rows, index 8 rebuilds row 2; with
			// no rows the modulo throws DivideByZeroException.
			this.m_kItems[index % this.m_kItems.Count] = this.Build(item);
		}

		public void RepositionItems()
		{
		}

		public void AddReUseScrollDelegate(EZReUseScrollDelegate del)
		{
			// Replaces rather than adds, so only the last delegate given is called by Scroll.
			this.m_kReUseScroll = del;
		}

		public bool IsReUseListItemsExcced()
		{
			// True once ReUse is on and at least ReUseCount rows exist, e.g. 6 rows at the default
			// count; always false with ReUse off.
			return this.ReUse && this.ReUseCount <= this.m_kItems.Count;
		}

		/// <summary>
		/// The player scrolled the row of this index into view.
		/// </summary>
		public void Scroll(int index)
		{
			if (this.m_kReUseScroll != null)
			{
				this.m_kReUseScroll(this, index);
			}
		}

		private UIListItemContainer Build(NewListItem item)
		{
			UIListItemContainer container = new UIListItemContainer();
			container.Data = item.Data;
			// Fresh element instances for every row; template keys are element indexes written as
			// text and are parsed with int.Parse.
			foreach (System.Collections.Generic.KeyValuePair<string, object> element in UIBaseFileManager.Create(this.Row))
			{
				Label label = (Label)element.Value;
				object[] column;
				// An element with no matching column keeps its template defaults but is still
				// added to the row.
				if (item.Columns.TryGetValue(int.Parse(element.Key), out column))
				{
					// Text changes only when the content is a string; other content, such as an
					// image, leaves it unchanged.
					label.Text = column[0] as string ?? label.Text;
					if (label is DrawTexture)
					{
						((DrawTexture)label).Image = column[0];
					}
					// Copied even when the column's data is null.
					label.Data = column[1];
					if (label is Button)
					{
						((Button)label).Click = column[2] as EZValueChangedDelegate;
					}
				}
				container.Elements[int.Parse(element.Key)] = label;
			}
			return container;
		}
	}
}

public class UIBaseInfoLoder
{
	public string Material;
}

public enum eUIOsType
{
	TABLET,
	PHONE
}

/// <summary>
/// Reads views: one control a line, "name TAB type"; "list/element TAB type" adds an element to a
/// list's row template.
/// </summary>
public class UIBaseFileManager
{
	public static System.Collections.Generic.Dictionary<string, object> LoadView(string path)
	{
		System.Collections.Generic.Dictionary<string, object> controls = new System.Collections.Generic.Dictionary<string, object>();
		foreach (string[] row in TableReader.Rows(path))
		{
			// Passing true makes GetType throw when the type name in column 1 cannot be found.
			System.Type type = System.Type.GetType(row[1], true);
			// A slash marks a list element; the part before it must name a control from an earlier
			// line, or the dictionary lookup throws KeyNotFoundException.
			string[] names = row[0].Split('/');
			if (names.Length == 1)
			{
				// A repeated name replaces the earlier control.
				controls[row[0]] = System.Activator.CreateInstance(type);
			}
			else
			{
				// The list's template is reached by reflection on a public field named Row; the
				// element type is stored rather than instantiated, so Create can make new
				// instances for each row.
				object list = controls[names[0]];
				((System.Collections.Generic.Dictionary<string, System.Type>)list.GetType().GetField("Row").GetValue(list)).Add(names[1], type);
			}
		}
		return controls;
	}

	public static System.Collections.Generic.Dictionary<string, object> Create(System.Collections.Generic.Dictionary<string, System.Type> row)
	{
		System.Collections.Generic.Dictionary<string, object> controls = new System.Collections.Generic.Dictionary<string, object>();
		foreach (System.Collections.Generic.KeyValuePair<string, System.Type> control in row)
		{
			// A new instance on every call, made with the parameterless constructor, so rows never
			// share element objects.
			controls[control.Key] = System.Activator.CreateInstance(control.Value);
		}
		return controls;
	}

	public void LoadFileAll(eUIOsType osType, ref UnityForms.EzForm form, string path, G_ID id, bool b)
	{
		// Only path affects the result; the loaded controls replace whatever the form held.
		form.m_kControls = UIBaseFileManager.LoadView("UI/" + path);
	}
}
