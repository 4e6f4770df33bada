/*
 * Drives a collectible bonus through its life. When it is caught, it fades, shrinks and flies
 * toward the score label. After BonusTime it fades out and resets before going back to the "Pool".
 * NGUI tween finish messages, sent by method name to eventReceiver, chain the steps: the position
 * tween calls Disappear, and Disappear's coroutine starts a fade that calls Despawn. Loose takes a
 * separate path: it flies the bonus up from Max's position and then restores and pools it through
 * EnableBackCollider. Despawn and EnableBackCollider undo the changes the catch made, so a reused
 * instance starts reset.
 */
using UnityEngine;
using System.Collections;

public class Bonus : MonoBehaviour {
	public SingleScrollable scrollable;
	public float ScaleEnd = 0.5f;
	public float YOffset = 120f;
	public float BonusTime;
	public string BonusType;
	public Transform Shadow;
	public bool DontAutoDestruct;
	public float XOffset = 50f;
	
	void OnEnable(){
		// Puts the sprite back at full opacity each time the pooled object is activated again. A
		// zero-length tween applies its value at once.
		UISprite sprite = GetComponent<SingleScrollable>().Sprite;
		
		TweenAlpha.Begin(sprite.gameObject, 0f, 1f);
	}
	
	
	public void Catched(){
		// The collider goes off first, so the bonus cannot be caught again while it animates.
		collider2D.enabled = false;
		scrollable.Active = false;
		UISprite sprite = GetComponent<SingleScrollable>().Sprite;
		
		// Alpha snaps to 1 before the fade to 0.4 over 0.6 s, so the fade always starts from full
		// opacity.
		TweenAlpha.Begin(sprite.gameObject, 0f, 1f);
		
		TweenAlpha tweenAlpha = TweenAlpha.Begin(sprite.gameObject, 0.6f, 0.4f);
		tweenAlpha.method  = UITweener.Method.EaseOut;
		
		TweenScale tweenScale = TweenScale.Begin(this.gameObject, 0.4f, Vector3.one * ScaleEnd);
		tweenScale.method = UITweener.Method.EaseInOut;
        
        // The target is the score label's position converted to local coordinates through
        // NGUIMath, then shifted by XOffset and YOffset. With the defaults 50 and 120 it ends 50
        // units left of and 120 below that point.
        Vector3 pos = NGUIMath.WorldToLocalPoint(ScoreLabelSingleton.Instance.Label.transform.position, UICamera.currentCamera, UICamera.currentCamera, transform);
        pos.x -= XOffset;
        pos.y -= YOffset;
		TweenPosition tweenPos = TweenPosition.Begin(this.gameObject, 0.6f, pos);
		tweenPos.method = UITweener.Method.EaseOut;
		// Only auto-destructing bonuses chain to Disappear. Otherwise the receiver is cleared, so
		// no finish message is sent and the bonus stays where it lands.
		if(!DontAutoDestruct){
			tweenPos.callWhenFinished = "Disappear";
			tweenPos.eventReceiver = this.gameObject;
		}else{
			tweenPos.eventReceiver = null;
		}
		
		if(Shadow){
			Shadow.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Does the same flight as the end of Catched, but with x as the horizontal offset in place of
    /// XOffset. It leaves the fade, scale, collider and shadow alone.
    /// </summary>
    public void GoToX(float x)
    {
        Vector3 pos = NGUIMath.WorldToLocalPoint(ScoreLabelSingleton.Instance.Label.transform.position, UICamera.currentCamera, UICamera.currentCamera, transform);
        pos.x -= x;
        pos.y -= YOffset;
        TweenPosition tweenPos = TweenPosition.Begin(this.gameObject, 0.6f, pos);
        tweenPos.method = UITweener.Method.EaseOut;
        if (!DontAutoDestruct)
        {
            tweenPos.callWhenFinished = "Disappear";
            tweenPos.eventReceiver = this.gameObject;
        }
        else
        {
            tweenPos.eventReceiver = null;
        }
    }
	
	public void DespawnObjectAndShadow(){
		JMHelper.Despawn("Pool", this.transform);
	}
	
	/// <summary>
	/// Sets the shadow's local x and z to 0 and its y to height minus this bonus's local y. For
	/// example, a bonus at y 300 with height 80 puts the shadow at y -220. Marking HasShadow stops
	/// CoinShadowCheck from moving the shadow again.
	/// </summary>
	public void PositionShadow(float height){
		
		Shadow.transform.localPosition = new Vector3(0f, height - transform.localPosition.y);
		
		CoinShadowCheck shadow =  transform.GetComponent<CoinShadowCheck>();
		if(shadow){
			shadow.HasShadow = true;
		}
	}
	
	/// <summary>
	/// Runs as the position tween's finish message; a coroutine is needed to wait out BonusTime.
	/// </summary>
	void Disappear(){
		StartCoroutine(DisappearRoutine());
	}
	
	/// <summary>
	/// Waits BonusTime seconds, tells Max the bonus is leaving, then fades out over 0.2 s. The
	/// fade's finish message calls Despawn.
	/// </summary>
	IEnumerator DisappearRoutine(){
		yield return new WaitForSeconds(BonusTime);
		
		Max.Instance.BonusDespaned(this);
		
		TweenAlpha tween = TweenAlpha.Begin(this.gameObject, 0.2f, 0f);
		tween.method = UITweener.Method.EaseOut;
		tween.callWhenFinished = "Despawn";
		tween.eventReceiver = this.gameObject;
	}
	
	/// <summary>
	/// Uses the same fade-then-Despawn ending as DisappearRoutine, but with no BonusTime wait and
	/// no notice to Max.
	/// </summary>
	public void ForceDespawn(){
		TweenAlpha tween = TweenAlpha.Begin(this.gameObject, 0.2f, 0f);
		tween.method = UITweener.Method.EaseOut;
		tween.callWhenFinished = "Despawn";
		tween.eventReceiver = this.gameObject;
	}
	
	/// <summary>
	/// Undoes what Catched changed: it turns the collider on, resets alpha and scale to 1 at once,
	/// reactivates scrolling, and shows the shadow at 0.3 alpha.
	/// </summary>
	public void Despawn(){
		
		collider2D.enabled = true;
		
		TweenAlpha.Begin(this.gameObject, 0f, 1f);
		
		TweenScale.Begin(this.gameObject, 0f, Vector3.one);
		
		scrollable.Active = true;
		
		if(Shadow){
			Shadow.gameObject.SetActive(true);
			TweenAlpha.Begin(Shadow.gameObject, 0f, 0.3f);
		}
        
        // Deactivating here means the next activation runs OnEnable, which resets the sprite
        // alpha.
        this.gameObject.SetActive(false);
        
        JMHelper.Despawn("Pool", this.transform);
	}
	
	/// <summary>
	/// Runs as the finish message of Loose's scale tween. It does the same reset as Despawn and
	/// also forces localScale to one, but returns the object to the pool without deactivating it.
	/// </summary>
	void EnableBackCollider(){
		collider2D.enabled = true;
		this.transform.localScale = Vector3.one;
		TweenAlpha.Begin(this.gameObject, 0f, 1f);
		
		TweenScale.Begin(this.gameObject, 0f, Vector3.one);
		
		scrollable.Active = true;
		
		if(Shadow){
			Shadow.gameObject.SetActive(true);
			TweenAlpha.Begin(Shadow.gameObject, 0f, 0.3f);
		}

        JMHelper.Despawn("Pool", this.transform);
	}
	
	
	/// <summary>
	/// Moves the bonus to Max's position and raises its sprite depth to 200. Over 0.5 s it then
	/// fades it out, grows it to 1.5 and lifts it 250 units, ending in EnableBackCollider.
	/// </summary>
	public void Loose(){
		scrollable.Active = false;
		UISprite sprite = GetComponent<SingleScrollable>().Sprite;
		sprite.depth = 200;
		this.transform.position = Max.Instance.gameObject.transform.position;
		collider2D.enabled = false;
		
		TweenAlpha.Begin(sprite.gameObject, 0f, 1f);
		
		TweenAlpha tweenAlpha = TweenAlpha.Begin(sprite.gameObject, 0.5f, 0f);
		tweenAlpha.method  = UITweener.Method.EaseIn;
		
		// Scale snaps to zero so the growth to 1.5 always starts from nothing.
		TweenScale.Begin(this.gameObject, 0f, Vector3.zero);

		TweenScale tweenScale = TweenScale.Begin(this.gameObject, 0.5f, Vector3.one * 1.5f);
		tweenScale.method = UITweener.Method.EaseIn;
		tweenScale.callWhenFinished = "EnableBackCollider";
		tweenScale.eventReceiver = this.gameObject;
		
		Vector3 pos = transform.localPosition;
		// The lift is measured from the local position after the move to Max, so y 40 becomes 290.
		pos.y += 250;
		TweenPosition tweenPos = TweenPosition.Begin(this.gameObject, 0.5f, pos);
		tweenPos.method = UITweener.Method.EaseIn;
		
		if(Shadow){
			Shadow.gameObject.SetActive(false);
		}
	}
}
