/// <summary>
/// Writes the score into the in-game, game-over and pause labels together, so all three match after
/// each call.
/// </summary>
public class ScoreLabelSingleton : SingletonMonoBehaviour<ScoreLabelSingleton>
{
	public UILabel Label;
    public UILabel GameOverLabel;
    public UILabel PauseLabel;
	
	public void SetScore(int score)
	{
		Label.text = score.ToString();
        GameOverLabel.text = score.ToString();
        PauseLabel.text = score.ToString();
	}
}
