/// <summary>
/// The interface pieces that the runner and the obstacles reach from anywhere.
/// </summary>
public class UISingleton : SingletonMonoBehaviour<UISingleton>
{
	public UILabel TapToPlayLabel;
	public SwitchPanel TapToPlayScreen;
	public bool PreventMaxToJump;
	public UIRoot Root;
}
