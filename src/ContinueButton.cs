/*
 * Offers a continue option on the game-over screen only when AdCore reports a video is available
 * and no continue has been used yet. When it is offered, the restart and share buttons move out to
 * x = ±450 to make room, and this button's collider and children turn on. Otherwise the buttons
 * sit at ±200 and this button is hidden and cannot be clicked. Clicking asks AdCore to show the
 * video.
 */
using UnityEngine;

public class ContinueButton : MonoBehaviour
{
	public GameObject[] Children;
    public GameObject RestartButton;
    public GameObject ShareButton;

    void OnEnable()
    {
        if (AdCore.Instance.IsVideoAvailable() && GameManager.Instance.NumberOfContinue < 1)
        {
            RestartButton.transform.localPosition = new Vector3(-450, RestartButton.transform.localPosition.y);
            ShareButton.transform.localPosition = new Vector3(450, RestartButton.transform.localPosition.y);
            collider.enabled = true;
            for (int child = 0; child < Children.Length; child++)
            {
                Children[child].SetActive(true);
            }
        }
        else
        {
            RestartButton.transform.localPosition = new Vector3(-200, RestartButton.transform.localPosition.y);
            ShareButton.transform.localPosition = new Vector3(200, RestartButton.transform.localPosition.y);
            collider.enabled = false;
            for (int child = 0; child < Children.Length; child++)
            {
                Children[child].SetActive(false);
            }
        }
    }

	void OnClick()
	{
		AdCore.Instance.ShowVideo();
	}
}
