/*
 * Forwards a tap to RateMe: punch-scales the button sprite, then calls YesRateIt, DontAskAgain or
 * MaybeLayer by buttonType, with any unlisted value treated as later.
 */
using UnityEngine;
using Prime31;
using Prime31.GoKitLite;

public class RateButton : MonoBehaviour {
	
	public RateMe rateMe;
	public Transform buttonSprite;
	public enum buttonTypeEnum {
		yes,
		no,
		later
	};
	public buttonTypeEnum buttonType;
	
	
	void Start () {
	}
	
		public void TouchButton() {
		GoKitLite.instance.scaleTo(buttonSprite, 1f, new Vector3(.2f, .2f, .2f), 0f, GoKitLiteEasing.Elastic.Punch, true);

		switch(buttonType) {
		case buttonTypeEnum.yes:
			rateMe.YesRateIt();
			break;
		case buttonTypeEnum.no:
			rateMe.DontAskAgain();
			break;
		case buttonTypeEnum.later:
		default:
			rateMe.MaybeLayer();
			break;
		}
		}
}
