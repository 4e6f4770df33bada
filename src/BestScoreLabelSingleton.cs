/// <summary>
/// Shows the best score by writing the given integer as text into the assigned label.
/// </summary>
public class BestScoreLabelSingleton : SingletonMonoBehaviour<BestScoreLabelSingleton>
{
	public UILabel Label;
	
	public void SetScore(int score)
	{
		Label.text = score.ToString();
	}
}
