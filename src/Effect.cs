/// <summary>
/// Supplies the effect and asset helpers the dialogs call. BundleLoadManager gives a texture widget
/// a new Texture2D named after the path. BaseEffectManager's singleton creates BaseEffect units,
/// keeps each one in m_kUnits and removes instant effects by key. StoryModeEffectManager records
/// each effect type it is asked to load and runs the callback at once. NrEffectPFUnitManager looks
/// up effect keys in a table it reads when it is constructed.
/// </summary>
public static class BundleLoadManager
{
	/// <summary>
	/// Loads the texture of an asset bundle path into the widget.
	/// </summary>
	public static void Load(UITexture texture, string path, object owner, bool immediate)
	{
		texture.mainTexture = new UnityEngine.Texture2D();
		texture.mainTexture.name = path;
	}
}

public class BaseEffect
{
	public string m_strName;

	public UnityEngine.GameObject m_kEffect = new UnityEngine.GameObject();

	public UnityEngine.Vector3 m_kLocalScale;

	public UnityEngine.GameObject GetEffect()
	{
		return this.m_kEffect;
	}

	/// <summary>
	/// Runs once the effect has loaded; an effect of the stand-in engine is loaded when made.
	/// </summary>
	public System.Action LoadInstant
	{
		set
		{
			// The setter runs the action at once instead of storing it, and there is no getter.
			// Assigning a callback therefore runs it on the spot, and assigning null throws
			// NullReferenceException.
			value();
		}
	}

	public void SetLocalScale(float x, float y, float z)
	{
		this.m_kLocalScale.x = x;
		this.m_kLocalScale.y = y;
		this.m_kLocalScale.z = z;
	}
}

public class BaseEffectManager
{
	private static BaseEffectManager s_kInstance = new BaseEffectManager();

	public System.Collections.Generic.List<BaseEffect> m_kUnits = new System.Collections.Generic.List<BaseEffect>();

	public System.Collections.Generic.Dictionary<string, BaseEffect> m_kInstantEffects = new System.Collections.Generic.Dictionary<string, BaseEffect>();

	public static BaseEffectManager GetInstance()
	{
		return BaseEffectManager.s_kInstance;
	}

	public BaseEffect CreateUnit(UnityEngine.GameObject parent, UnityEngine.GameObject target, string name, float lifeTime, UnityEngine.Vector3 position)
	{
		BaseEffect effect = new BaseEffect();
		effect.m_strName = name;
		// The GameObject takes the effect's name and is parented under parent. The unit is then
		// kept in m_kUnits.
		effect.m_kEffect.name = name;
		effect.m_kEffect.parent = parent;
		this.m_kUnits.Add(effect);
		return effect;
	}

	public void RemoveInstantEffect(string key)
	{
		// Dictionary.Remove returns false for a key that is not present and does not throw.
		this.m_kInstantEffects.Remove(key);
	}
}

public class StoryModeEffectManager
{
	public enum eEffectType
	{
		HIT,
		BUFF_EFFECT,
		MAGIC_CUTSCENE
	}

	public FormContainer container;

	public System.Collections.Generic.List<StoryModeEffectManager.eEffectType> m_kLoaded = new System.Collections.Generic.List<StoryModeEffectManager.eEffectType>();

	public UIPanel m_kPanel;

	public void LoadEffects(UIPanel panel, StoryModeEffectManager.eEffectType type, System.Action onLoaded)
	{
		this.m_kPanel = panel;
		this.m_kLoaded.Add(type);
		if (onLoaded != null)
		{
			onLoaded();
		}
	}
}

public class NrEffectPFUnitManager
{
	/// <summary>
	/// The table is read once, when the instance is constructed, so every lookup uses the rows
	/// loaded at that moment.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, string[]> m_kEffects = TableReader.Load("Table/Effect");

	public string GetEffectKey(int index)
	{
		string[] row;
		// Rows are keyed by the index as text, so index 9 looks up "9". The result is that row's
		// second column, or an empty string when no such row exists.
		return this.m_kEffects.TryGetValue(index.ToString(), out row) ? row[1] : string.Empty;
	}
}
