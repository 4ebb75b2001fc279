using UnityEngine;

/// <summary>
/// block item config
/// </summary>
public class BlockItemConfig {

	private string name=null;

	/// <summary>
	/// the score limit
	/// </summary>
	private int scoreLimit=0;

	/// <summary>
	/// the introduction text.
	/// </summary>
	private string introduction=null;
	
	public BlockItemConfig ()
	{

	
	}

	public string Name{
		set{ name=value;}
		get{ return name;}
	}

	/// <summary>
	/// The config JSON holds scoreLimit as a string, so it must be parsed before being assigned
	/// here.
	/// </summary>
	public int ScoreLimit{
		get{ return scoreLimit;}
		set{ scoreLimit=value;}
	}

	public string Introduction{
		get{return introduction;}
		set{ introduction=value;}
	}
}
