/*
 * Shows one tutorial element chosen by type: text, swiping hand, tapping hand, tap-and-drag hand
 * or dark backing. Start makes sprites and, unless startSolid, text invisible, and picks mouse or
 * touch sprites and the end position from BreakoutGame.SP settings. Update waits for
 * puzzles.startText, then starts the type's animation once. The animations are chains of iTween
 * fades and moves whose onComplete callbacks call the next step, with OpacityChange applying each
 * fade value. FadeOutKill, reached by timer, slider or outside calls, makes Update lower alpha per
 * frame and deactivate the object.
 */
using UnityEngine;

public class TutorialText : MonoBehaviour {

	private tk2dTextMesh textSprite;
	public float stayTime;
    private float customTimer;
	private bool startedFade;
	public bool twoSwipe;
	public bool useInvertedEndPos;
	public Vector3 invertedEndPos;
    public string pcText;
    public bool usePcText;
	public bool startPunch;
	
	private tk2dSprite handSprite;
	private bool startedAnim;
	
	public int swipes;
	private float fadeOpac;

	private bool startOnceTriggered;
	
	public tutType type;
	private Color initialColour;

	public enum tutType{
		text = 0,
		hand = 1,
		handtap = 2,
		backing = 3,
		handTouchDrag = 4
	}
	
	private Vector3 startPos;
	public Vector3 startPos2;
	public Vector3 endPos2;
	public Vector3 endPos;
	
	public bool killFade;
	public bool hintText;
	private float initialOpacity;
	public bool handStatic;

	public bool stayForever;

	public bool startSolid;
	
	// Use this for initialization
	void Start () {
		fadeOpac = 0.2f;

		// With inverted aim the hand moves toward invertedEndPos instead of the configured endPos.
		if(!BreakoutGame.SP.aimNormal){
			useInvertedEndPos = true;
		}
		else{
			useInvertedEndPos = false;
		}

		if(useInvertedEndPos){
			endPos = invertedEndPos;
		}

		startOnceTriggered = false;

		// Hints are switched off when puzzles.hintShow is false; the rest of Start still runs on
		// the inactive object.
		if(hintText && !BreakoutGame.SP.puzzles.hintShow){
			this.gameObject.SetActive(false);
		}

		initialOpacity = 1f;
		killFade = false;
		startedFade = false;

		if(stayTime == 0){
			stayTime = 4;
		}

		// Hint text ignores the configured stayTime and lasts 10 seconds once startText is set.
		if(hintText){
			stayTime = 10;
		}

		if(type == tutType.text){
			textSprite = this.transform.GetComponent<tk2dTextMesh>();
            if (usePcText && BreakoutGame.SP.UsingMouseInsteadOfTouch) {
                textSprite.text = pcText;
            }
			// The original colour is kept so OpacityChange can scale alpha against it; unless
			// startSolid, the text starts fully transparent.
			initialColour = textSprite.color;
			if (!startSolid) {
				initialOpacity = textSprite.color.a;
				textSprite.color = new Color(initialColour.r, initialColour.g, initialColour.b, 0);
			}
			textSprite.Commit();
		}
		if(type == tutType.handtap){
			handSprite = this.transform.GetComponent<tk2dSprite>();
			
			if(BreakoutGame.SP.UsingMouseInsteadOfTouch){
				handSprite.spriteId = 17;
			}
			
			renderer.material.renderQueue = 10002;
			handSprite.color = new Color(1,1,1,0);
		}
		if(type == tutType.hand || type == tutType.handTouchDrag){
			handSprite = this.transform.GetComponent<tk2dSprite>();
            startPos = transform.position;
			
			if(BreakoutGame.SP.UsingMouseInsteadOfTouch){
				handSprite.spriteId = 16;
			}
			
			renderer.material.renderQueue = 10000;
			handSprite.color = new Color(1,1,1,0);
		}	
	}
	
	// Update is called once per frame
	void Update () {

		// Static hands are removed as soon as the slider is moved.
		if(BreakoutGame.SP.sliderMoved && handStatic){
			Debug.Log ("fadingout kill because the slider is moved");
			FadeOutKill();
		}

		// startOnceTriggered makes each animation start once even though startText stays true.
		if(BreakoutGame.SP.puzzles.startText && !startOnceTriggered){
			startOnceTriggered = true;

			if(type == tutType.text){
				FadeInInitial();
			}
			
			if(type == tutType.hand){
				FadeIn();
			}
			
			if(type == tutType.handtap){
				// Tapping hands swap sprites every 0.7 s from here on, while the 0.7 s fade-in
				// runs.
				InvokeRepeating("HandTapChange", 0.7f, 0.7f);
				FadeInInitial();
			}

			if(type == tutType.handTouchDrag){
				FadeInHandTapDrag();
			}

			

		}

		// Moving hands (type hand without handStatic) have no timer; they end through
		// ReduceSwipes. The backing has none either and fades only when killed from outside.
		if(type == tutType.text || type == tutType.handtap || type == tutType.handTouchDrag || handStatic){
			if(BreakoutGame.SP.puzzles.startText){ //only start the custom timer then to enable text to change at right time
				customTimer += Time.deltaTime;
				if(customTimer >= stayTime){
					FadeOutKill();
				}
			}
		}
		
		if(killFade){
			if(type == tutType.hand || type == tutType.handtap || type == tutType.handTouchDrag){
				// At 0.03 per frame a fully opaque sprite fades out in about 34 frames.
				handSprite.color = new Color(1,1,1,handSprite.color.a - 0.03f);
				if(handSprite.color.a <= 0){
					this.gameObject.SetActive(false);
				}
			}
			
			if(type == tutType.text){
					// This fade writes white RGB rather than initialColour.
					textSprite.color = new Color(1,1,1,textSprite.color.a - 0.03f);
					textSprite.Commit();

					if(textSprite.color.a <= 0){
						this.gameObject.SetActive(false);
					}
			}
			
			if(type == tutType.backing){
				// The backing's tint alpha starts at 0.2 and loses 0.01 per frame, so it
				// disappears after about 20 frames.
				renderer.material.SetColor ("_TintColor",new Color(.2f, .2f, .2f, fadeOpac));
				fadeOpac -= 0.01f;
				if(fadeOpac <= 0){
					this.gameObject.SetActive(false);
				}
			}


		}
	}
	
	/// <summary>
	/// Fades from 0 to 1 over 0.7 s, then PunchIt scales the object only when startPunch is set.
	/// </summary>
	void FadeInInitial(){
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f,"onupdate", "OpacityChange", "time", 0.7f, "easetype", "easeInQuad", "onComplete", "PunchIt"));
	}
	
	void PunchIt(){
		if(startPunch){
			iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(1,1,1), "time",1f, "ignoretimescale", true));
		}
	}
	
	/// <summary>
	/// One tap-and-drag cycle: fade-in ends at 0.7 s, press at 1.3 s, 2 s drag to endPos, release
	/// at 4.3 s, fade-out from 4.8 s, and this method runs again at 5.5 s when that fade ends.
	/// </summary>
	void FadeInHandTapDrag(){
		transform.position = startPos;
		if(BreakoutGame.SP.UsingMouseInsteadOfTouch){
			handSprite.spriteId = 17;
		}else{
			handSprite.spriteId = 3; //touch tap
		}
		
		renderer.material.renderQueue = 10000;

		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f,"onupdate", "OpacityChange", "time", 0.7f, "easetype", "easeInQuad", "onComplete", "tapOnce"));
		Debug.Log ("fading in hadtapndrag");
	}
	
	void tapOnce(){
		if(BreakoutGame.SP.UsingMouseInsteadOfTouch){
			handSprite.spriteId = 16;
		}else{
			handSprite.spriteId = 6; //hand 
		}
		
		renderer.material.renderQueue = 10000;
		Invoke ("tapNDrag",0.6f);
		
	}
	void tapNDrag(){
		if(BreakoutGame.SP.UsingMouseInsteadOfTouch){
			handSprite.spriteId = 18;
		}else{
			handSprite.spriteId = 5; //touch tap hold finger pressed down
		}
		
		renderer.material.renderQueue = 10000;
		
		iTween.MoveTo(gameObject, iTween.Hash("position", endPos, "time", 2f,"easetype", "easeInOutQuart"));
		Invoke ("endTap",3f);
	}
	
	void endTap(){
		if(BreakoutGame.SP.UsingMouseInsteadOfTouch){
			handSprite.spriteId = 17;
		}else{
			handSprite.spriteId = 3; //touch cursor normal
		}
		
		renderer.material.renderQueue = 10000;
		Invoke ("fadeOutTap", 0.5f);
	}
	
	void fadeOutTap(){
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f,"onupdate", "OpacityChange", "time", 0.7f, "easetype", "easeInQuad", "onComplete", "FadeInHandTapDrag"));
		
	}
	
	void FadeOut(){
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f,"onupdate", "OpacityChange", "time", 0.7f, "easetype", "easeInQuad", "onComplete", "ReduceSwipes"));
		
	}
	
	void FadeIn(){
		transform.position = startPos;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f,"onupdate", "OpacityChange", "time", 0.7f, "easetype", "easeInQuad", "onComplete", "moveAlongLine"));
	}
	
	void FadeIn2(){
		transform.position = startPos2;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f,"onupdate", "OpacityChange", "time", 0.7f, "easetype", "easeInQuad", "onComplete", "moveAlongLine2"));
	}
	

	/// <summary>
	/// Static hands stop here and stay visible at startPos until the timer or slider removes them.
	/// </summary>
	void moveAlongLine(){
		if(!handStatic){
			// A speed of 6 makes the duration depend on distance: 12 units take 2 s.
			iTween.MoveTo(gameObject, iTween.Hash("position", endPos, "speed", 6f,"easetype", "easeInOutQuart", "onComplete", "FadeOut"));
		}
	}
	
	void moveAlongLine2(){
		iTween.MoveTo(gameObject, iTween.Hash("position", endPos2, "speed", 6f,"easetype", "easeInOutQuart", "onComplete", "FadeOut"));
	}
	
	/// <summary>
	/// Example with twoSwipe and swipes 4: after the first swipe 3 is odd so FadeIn2 uses the
	/// second path, 2 uses the first, 1 the second, and 0 deactivates; without twoSwipe a count of
	/// 0 or 1 ends after one swipe.
	/// </summary>
	void ReduceSwipes(){
		swipes--;

		if(swipes <= 0){
			this.gameObject.SetActive(false);
		}else{

			if (!twoSwipe){
				FadeIn();
			}	
			
			if(twoSwipe && swipes % 2 == 0){
				FadeIn();
			}
				
			if(twoSwipe && swipes % 2 != 0){
				FadeIn2();	
			}		
		}
		
	}
	
	void FadeOutText(){
		// startedFade keeps repeat calls from restarting the fade.
		if(!startedFade){
			iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f,"onupdate", "OpacityChange", "time", 0.7f, "easetype", "easeInQuad", "onComplete", "FadeOutKill"));
			startedFade = true;
		}
	}
	
	public void OpacityChange(float newOpacity){
		if(type == tutType.hand || type == tutType.handtap || type == tutType.handTouchDrag){
			handSprite.color = new Color(1,1,1,newOpacity);
			renderer.material.renderQueue = 10000;
		}
		
		if(type == tutType.text){
			// Alpha is scaled by the original alpha, so text stored at 0.8 peaks at 0.8 when
			// newOpacity reaches 1.
			textSprite.color = new Color(initialColour.r, initialColour.g, initialColour.b, newOpacity * initialColour.a);
			textSprite.Commit ();
		}

	}

	public void FadeOutKill(){
		// stayForever elements ignore every kill request, including the stayTime timer.
		if(!stayForever){
			// Stopping this object's tweens keeps a running fade from overwriting the per-frame
			// fade-out in Update through OpacityChange.
			iTween.Stop(this.gameObject);
			killFade = true;
		}
	}

	void HandTapChange(){

		Debug.Log ("toggling hand tap");
		if(!BreakoutGame.SP.UsingMouseInsteadOfTouch){
			// Swaps between sprite IDs 6 and 3 for touch or 16 and 17 for mouse; any other current
			// ID becomes 6 or 16.
			if(handSprite.spriteId == 6){
				handSprite.spriteId = 3;
			}else{
				handSprite.spriteId = 6;
			}
		}else{
			if(handSprite.spriteId == 16){
				handSprite.spriteId = 17;
			}else{
				handSprite.spriteId = 16;
			}
		}
		
		renderer.material.renderQueue = 10002;
	}

	/// <summary>
	/// Removes tapping hands only; other types ignore this call.
	/// </summary>
	public void KillHands(){
		if(type == tutType.handtap){
			FadeOutKill();
		}
	}
}
