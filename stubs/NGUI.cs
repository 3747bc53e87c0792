// Stand-in for NGUI, the UI library of the dialogs: the widgets hold what they would draw.
public class UIWidget : UnityEngine.MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UITexture : UIWidget
{
	public UnityEngine.Texture2D mainTexture;
}

public class UIPanel : UIWidget
{
}

public class UIScrollView : UIWidget
{
	public enum Movement
	{
		Horizontal,
		Vertical
	}
}

/// <summary>
/// Typing sets value; the character limit and the validation apply to it as they do to keys.
/// </summary>
public class UIInput : UIWidget
{
	public enum Validation
	{
		None,
		Filename
	}

	public int characterLimit;

	public UIInput.Validation validation;

	private string m_value = string.Empty;

	public string value
	{
		get
		{
			return this.m_value;
		}
		set
		{
			string text = value ?? string.Empty;
			if (this.validation == UIInput.Validation.Filename)
			{
				text = string.Concat(System.Linq.Enumerable.Where(text, c => System.Array.IndexOf(System.IO.Path.GetInvalidFileNameChars(), c) < 0 && "\\:*?\"<>|".IndexOf(c) < 0));
			}
			if (0 < this.characterLimit && this.characterLimit < text.Length)
			{
				text = text.Substring(0, this.characterLimit);
			}
			this.m_value = text;
		}
	}
}

public static class NGUITools
{
	public static T AddChild<T>(UnityEngine.GameObject parent) where T : UnityEngine.Component, new()
	{
		T child = new T();
		child.gameObject.parent = parent;
		child.gameObject.layer = parent.layer;
		return child;
	}
}
