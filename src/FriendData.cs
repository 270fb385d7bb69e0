/// <summary>
/// Plain holder for one friend's progress: stars, level, score, position, name, fbid and photo,
/// plus is_player and an error text. ToString summarises some of these fields.
/// </summary>
public class FriendData
{

	public int stars = 0;
	public int level = 0;
	public int score = 0;
	public int position = 0;
	
	public string error = string.Empty;

	public string name = string.Empty;
	public string fbid = string.Empty;
	public string photo = string.Empty;

	public bool is_player = false;

	public FriendData ()
	{
		//Empty
	}
	
	public override string ToString()
	{
		return "Friend " + name + ", fbid=" + fbid + ", level=" + level + ", score=" + score + ", stars=" + stars + ", position=" + position + ".";
	}
	
	
}
