/*
 * Forwards a click message on this object to the character's jump.
 */
using UnityEngine;

public class MaxJumpOnClick : MonoBehaviour {

    private void OnClick() {
        Max.Instance.Jump();
    }
}
