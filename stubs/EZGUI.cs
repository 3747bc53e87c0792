// Stand-in for EZ GUI, the UI library of the EzForm dialogs: its interfaces, delegates and list row.
public interface IUIObject
{
}

public interface IEZDragDrop
{
	object Data { get; set; }
}

public delegate void EZValueChangedDelegate(IUIObject obj);

public delegate void EZReUseScrollDelegate(IUIObject obj, int index);

/// <summary>
/// One row of a list: its elements by index, and a data slot of its own.
/// </summary>
public class UIListItemContainer : IUIObject
{
	public object Data;

	public System.Collections.Generic.Dictionary<int, IUIObject> Elements = new System.Collections.Generic.Dictionary<int, IUIObject>();

	public IUIObject GetElement(int index)
	{
		IUIObject element;
		this.Elements.TryGetValue(index, out element);
		return element;
	}
}
