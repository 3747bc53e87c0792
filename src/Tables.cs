/// <summary>
/// Reads the tables shipped in Resources: tab-separated text, one row a line; # starts a comment.
/// </summary>
public static class TableReader
{
	public static System.Collections.Generic.List<string[]> Rows(string path)
	{
		System.Collections.Generic.List<string[]> rows = new System.Collections.Generic.List<string[]>();
		UnityEngine.TextAsset asset = UnityEngine.Resources.Load(path) as UnityEngine.TextAsset;
		// A missing path or a non-text asset gives an empty list.
		if (asset != null)
		{
			// Lines are split on \n and a trailing \r is removed, so LF and CRLF files read alike.
			// Empty lines and lines starting with # are skipped.
			foreach (string line in asset.text.Split('\n'))
			{
				string text = line.TrimEnd('\r');
				if (text.Length > 0 && text[0] != '#')
				{
					// Columns are split on tabs without trimming, and callers index the columns
					// directly.
					rows.Add(text.Split('\t'));
				}
			}
		}
		return rows;
	}

	/// <summary>
	/// The rows keyed by their first column.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, string[]> Load(string path)
	{
		System.Collections.Generic.Dictionary<string, string[]> table = new System.Collections.Generic.Dictionary<string, string[]>();
		foreach (string[] row in TableReader.Rows(path))
		{
			// A later row with the same first column replaces the earlier one.
			table[row[0]] = row;
		}
		return table;
	}

	/// <summary>
	/// A column of the row with the key, or an empty text when there is no such row.
	/// </summary>
	public static string Get(System.Collections.Generic.Dictionary<string, string[]> table, object key, int column)
	{
		string[] row;
		// The key becomes text through ToString, so the enum ePVP_DAILY_BATTLE_COUNT looks up that
		// name and the int 5 looks up 5. A column past the row's end throws
		// IndexOutOfRangeException.
		return table.TryGetValue(key.ToString(), out row) ? row[column] : string.Empty;
	}
}

public class TableText
{
	private System.Collections.Generic.Dictionary<string, string[]> m_kText = new System.Collections.Generic.Dictionary<string, string[]>();

	public TableText()
	{
		foreach (string[] row in TableReader.Rows("Table/Text"))
		{
			// Rows are keyed by category and key joined with a slash, so Interface and 12 give
			// Interface/12. GetText reads column 2 of the row.
			this.m_kText[row[0] + "/" + row[1]] = row;
		}
	}

	public string GetText(string category, string key)
	{
		return TableReader.Get(this.m_kText, category + "/" + key, 2);
	}

	public string GetTextByInterface(string key)
	{
		return this.GetText("Interface", key);
	}

	public string GetTextByNotify(string key)
	{
		return this.GetText("Notify", key);
	}

	public string GetTextByMessageBox(string key)
	{
		return this.GetText("MessageBox", key);
	}
}

public class CTextParser
{
	private System.Collections.Generic.Dictionary<string, string[]> m_kColor = TableReader.Load("Table/Color");

	/// <summary>
	/// The template (first argument) with each {name} replaced by the value after it.
	/// </summary>
	public void ReplaceParam(ref string target, params object[] args)
	{
		string text = args[0].ToString();
		// Arguments after the template are name/value pairs. A lone last argument is skipped,
		// because i + 1 must be in range.
		for (int i = 1; i + 1 < args.Length; i += 2)
		{
			// Floats are written with G7 and other values with string.Format, so ("Hit {n}", "n",
			// 12) gives Hit 12. Pairs are applied in order, so a value that contains a later
			// {name} is replaced as well.
			text = text.Replace("{" + args[i] + "}", args[i + 1] is float value ? value.ToString("G7") : string.Format("{0}", args[i + 1]));
		}
		target = text;
	}

	public string GetTextColor(string key)
	{
		return TableReader.Get(this.m_kColor, key, 1);
	}
}

namespace GAME
{
	public enum eCOMMON_CONSTANT
	{
		ePVP_MAX_PLAY_NUM,
		ePVP_DAILY_BATTLE_COUNT,
		ePVP_GUILD_MAX_POINT
	}
}

public class COMMON_CONSTANT_Manager
{
	private System.Collections.Generic.Dictionary<string, string[]> m_kConstant = TableReader.Load("Table/CommonConstant");

	public static COMMON_CONSTANT_Manager GetInstance()
	{
		return NrTSingleton<COMMON_CONSTANT_Manager>.Instance;
	}

	public int GetValue(GAME.eCOMMON_CONSTANT constant)
	{
		// A missing row gives an empty string, which int.Parse rejects with FormatException.
		return int.Parse(TableReader.Get(this.m_kConstant, constant, 1));
	}
}

/// <summary>
/// PvP rank grades: a RANK row holds ranks from its minimum to its maximum, a RATIO row the
/// percentages of the total ranking in that span.
/// </summary>
public class NrTablePvpRanking
{
	private System.Collections.Generic.Dictionary<string, string[]> m_kGrade = TableReader.Load("Table/PvpRanking");

	public bool IsRatioGrade(int rank)
	{
		// A rank inside any RANK row's span is a fixed-rank grade. Every other rank is a ratio
		// grade.
		foreach (string[] row in this.m_kGrade.Values)
		{
			if (row[1] == "RANK" && int.Parse(row[2]) <= rank && rank <= int.Parse(row[3]))
			{
				return false;
			}
		}
		return true;
	}

	public int GetRankGrade(int rank, int totalRanking)
	{
		foreach (string[] row in this.m_kGrade.Values)
		{
			// RANK rows compare the rank itself, and other rows compare its percentage of the
			// total, so rank 30 of 1000 gives 3. Bounds are inclusive and the first matching row
			// in enumeration order wins. A return of 0 means no row matched.
			float value = (row[1] == "RANK") ? rank : (100f * rank / totalRanking);
			if (float.Parse(row[2]) <= value && value <= float.Parse(row[3]))
			{
				return int.Parse(row[0]);
			}
		}
		return 0;
	}

	public string Get_RankMarkKey(int grade)
	{
		// Grades are row keys, so this reads column 4 of the row whose first column is the grade.
		return TableReader.Get(this.m_kGrade, grade, 4);
	}

	public string GetBG_ImageKey(int grade)
	{
		return TableReader.Get(this.m_kGrade, grade, 5);
	}
}

public class NrTablePvpUseCost
{
	private System.Collections.Generic.Dictionary<string, string[]> m_kCost = TableReader.Load("Table/PvpUseCost");

	/// <summary>
	/// The gold of the paid try; past the last row, the last row's gold.
	/// </summary>
	public int GetGoldCost(int paidTry)
	{
		// Steps down to the nearest try number that has a row. With rows 1, 2 and 5, try 4 costs
		// row 2's gold. A try of 0 or less returns 0.
		for (int i = paidTry; i > 0; i--)
		{
			if (this.m_kCost.ContainsKey(i.ToString()))
			{
				return int.Parse(TableReader.Get(this.m_kCost, i, 1));
			}
		}
		return 0;
	}
}

public class DataWorldHideout
{
	public int Grade;

	public long EnemyBossCharKind;

	public string Name;

	public long MaxHp;

	public int NeedAp;

	public string GetName()
	{
		return this.Name;
	}
}

public class TableWorldHideout
{
	private System.Collections.Generic.Dictionary<string, string[]> m_kHideout = TableReader.Load("Table/WorldHideout");

	public DataWorldHideout GetWorldHideout(int unique)
	{
		string[] row;
		// An unknown unique gives null. A known row needs columns 1 to 5 to parse, or Parse
		// throws.
		if (!this.m_kHideout.TryGetValue(unique.ToString(), out row))
		{
			return null;
		}
		DataWorldHideout data = new DataWorldHideout();
		data.Grade = int.Parse(row[1]);
		data.EnemyBossCharKind = long.Parse(row[2]);
		data.Name = row[3];
		data.MaxHp = long.Parse(row[4]);
		data.NeedAp = int.Parse(row[5]);
		return data;
	}
}

public enum eCHAR_IMG_TYPE
{
	IMG_47x47,
	eCHAR_IMG_1,
	eCHAR_IMG_3
}

public class NrCharKindInfoManager
{
	private System.Collections.Generic.Dictionary<string, string[]> m_kCharKind = TableReader.Load("Table/CharKind");

	public UnityEngine.Texture2D Get_Portrait(int kind, eCHAR_IMG_TYPE type)
	{
		string portrait = TableReader.Get(this.m_kCharKind, kind, 2);
		return Common_General.Portrait(portrait, type);
	}

	public string Get_Char_Name(int kind)
	{
		return TableReader.Get(this.m_kCharKind, kind, 1);
	}

	public void Set_Portrait(int formId, int createId, ref UITexture texture, int kind, eCHAR_IMG_TYPE type, int layer, bool immediate)
	{
		texture.mainTexture = this.Get_Portrait(kind, type);
	}
}

public static class Common_General
{
	private static System.Collections.Generic.Dictionary<string, string[]> s_kNationPortrait = TableReader.Load("Table/NationPortrait");

	public static UnityEngine.Texture2D GetNationGeneralPortrait(Protocol.Plugin.Define.eCOUNTRY country)
	{
		return Common_General.Portrait(TableReader.Get(Common_General.s_kNationPortrait, (int)country, 1), eCHAR_IMG_TYPE.IMG_47x47);
	}

	/// <summary>
	/// The portrait texture of that size, or null for no portrait.
	/// </summary>
	public static UnityEngine.Texture2D Portrait(string portrait, eCHAR_IMG_TYPE type)
	{
		// An empty name yields null. Otherwise the texture is named portrait_type, for example
		// hero_IMG_47x47.
		if (portrait.Length == 0)
		{
			return null;
		}
		UnityEngine.Texture2D texture = new UnityEngine.Texture2D();
		texture.name = portrait + "_" + type;
		return texture;
	}

	public static string GetGeneralStarKey(int index, int grade)
	{
		// The index counts from 0, so with grade 3, indices 0 to 2 get the filled star and the
		// rest get the background.
		return (index < grade) ? "Win_I_Star" : "Win_I_StarBG";
	}
}

public class Item_Total_Manager
{
	private System.Collections.Generic.Dictionary<string, string[]> m_kItem = TableReader.Load("Table/Item");

	public static Item_Total_Manager Get_Instance()
	{
		return NrTSingleton<Item_Total_Manager>.Instance;
	}

	public string GetItemNameByItemID(long itemID)
	{
		return TableReader.Get(this.m_kItem, itemID, 1);
	}
}

/// <summary>
/// The building table: unique, name, function type, soldiers a level.
/// </summary>
public class Territory_Total_Manager
{
	public System.Collections.Generic.Dictionary<string, string[]> m_kBuilding = TableReader.Load("Table/Building");

	public static Territory_Total_Manager Get_Instance()
	{
		return NrTSingleton<Territory_Total_Manager>.Instance;
	}

	public string Get_Building_Kind_Name(int unique)
	{
		return TableReader.Get(this.m_kBuilding, unique, 1);
	}

	public int Get_FunctionType(int unique)
	{
		string type = TableReader.Get(this.m_kBuilding, unique, 2);
		// An empty column, including one from an unknown unique, gives 0 rather than a parse
		// error.
		return (type.Length == 0) ? 0 : int.Parse(type);
	}
}

public class Base_Soldier_Manager
{
	private System.Collections.Generic.Dictionary<string, string[]> m_kSoldier = TableReader.Load("Table/Soldier");

	public static Base_Soldier_Manager Get_Instance()
	{
		return NrTSingleton<Base_Soldier_Manager>.Instance;
	}

	public string Get_SolName(int kind)
	{
		return TableReader.Get(this.m_kSoldier, kind, 1);
	}

	public int Get_Sol_Weapon_type(int kind)
	{
		string type = TableReader.Get(this.m_kSoldier, kind, 2);
		return (type.Length == 0) ? 0 : int.Parse(type);
	}
}

/// <summary>
/// The MG job table: job id, job name, colour, grade sprite.
/// </summary>
public class MGMGManager
{
	private System.Collections.Generic.Dictionary<string, string[]> m_kJob = TableReader.Load("Table/MGJob");

	public bool HasJob(short jobID, long cid)
	{
		// The cid is not used. Only the job ID's row decides.
		return this.m_kJob.ContainsKey(jobID.ToString());
	}

	public string GetJobAndCharNameWithColor(long cid, string charName, short jobID, bool b)
	{
		// Puts column 2 first, then column 1, then a space and the name. An unknown job gives only
		// a space and the name.
		return TableReader.Get(this.m_kJob, jobID, 2) + TableReader.Get(this.m_kJob, jobID, 1) + " " + charName;
	}

	public string GetJobGradeTextureNameByUnique(short jobID, long cid)
	{
		return TableReader.Get(this.m_kJob, jobID, 3);
	}
}
