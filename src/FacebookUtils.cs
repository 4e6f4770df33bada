/// <summary>
/// Shares the player's score on their Facebook feed.
/// </summary>
public class FacebookUtils
{
	public static void Share(int score)
	{
		FB.Feed(linkName: "My run", linkDescription: "I just scored " + score + " points! Can you beat it?");
	}
}
