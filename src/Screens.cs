/// <summary>
/// Gives access to the game-over screen and the pause UI. Showing game over first hides the pause
/// button, then lets GameOverScreen switch panels.
/// </summary>
public class Screens : SingletonMonoBehaviour<Screens>
{
	public GameOverScreen GameOverScreen;
	public UILabel PauseScreenLabel;
    public UnityEngine.GameObject PauseBtn;
	
	public void ShowGameOverScreen()
	{
        PauseBtn.SetActive(false);
		GameOverScreen.Show();
	}
}
