/// <summary>
/// Shows the coin count by writing the given integer as text into the assigned label.
/// </summary>
public class CoinLabelSingleton : SingletonMonoBehaviour<CoinLabelSingleton>
{
	public UILabel Label;
	
	public void SetCoin(int coin)
	{
		Label.text = coin.ToString();
	}
}
