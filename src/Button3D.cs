/*
 * A tappable 3D button that registers with UserInteractionHandler for taps in Awake and
 * unregisters in OnDestroy. A tap-down whose raycast hits this object's collider marks it tapped
 * and selected, then plays a press animation and sound. Its UIEvents fire on that tap-down when
 * isTriggerFunctionAtTapDown is set; otherwise they fire on the matching tap-up, which also plays
 * the release animation. Switch buttons share the static lastSelectedButton, so switching one on
 * deselects the previous one. refreshSprite chooses which of the normal, selected and disabled
 * objects is shown from isFunctional and isSelected.
 */
using UnityEngine;

public class Button3D : CC3Node, IProtocolOfUserInteraction
{ 
	/// <summary>
	/// Shared by all instances and holds the switch button currently on. It is set in Awake when a
	/// switch starts selected and in switchOn.
	/// </summary>
	public static Button3D lastSelectedButton = null;

	public eButtonAniType aniType = eButtonAniType.BoxButton;

	/// <summary>
	/// Rest pose captured in Awake that the release animations return to. oriLoc is re-captured in
	/// playHighLightAni when the button has been moved away.
	/// </summary>
	private Vector3 oriScale;
	private Vector3 oriLoc;
	private Vector3 oriAngle;
	/// <summary>
	/// Parameter read by several animations: a scale factor for ScaleAlittle, a position offset for
	/// MoveAlitte and a rotation delta for PianPian. Its length also sets the drift threshold for
	/// oriLoc.
	/// </summary>
	public Vector3 amount;

    [HideInInspector]
    public bool isTriggerFunctionAtTapDown = false;
    public bool willStillWorkWhenUnfunctional = false;
	public bool isSelected = false; 

	public GameObject nomalSprite;
	public GameObject selectSprite;
	public GameObject disableSprite;

	public string buttonDownSound = "3dbuttonpress";
	public string buttonUpSound = "3dbuttonup";

	public GameObject btnDes;

	public bool isSwitchButton = false;

    public int priority=0;

	public bool enableSound = true;

	/// <summary>
	/// Set by a tap-down that hits this button and cleared on tap-up, cancel or OnEnable. A tap-up
	/// does nothing unless it is set, so a release without a press on this button is ignored.
	/// </summary>
	private bool isTappedByUser = false;

	private string nameKey = string.Empty;
	private Color oriColor;

	private bool _isFunctional = true;

    public int delegateGetPriority()
    {
        return priority;
    }
	/// <summary>
	/// The setter ignores assignments of the current value, so funtional or unFuntional and the
	/// label color change run only on a real change.
	/// </summary>
	public bool isFunctional{
		get
		{
			return _isFunctional;
		}
		set
		{
			if(_isFunctional == value)
			{
				return;
			}
			_isFunctional = value;
			if(_isFunctional)
			{
				funtional();
			}
			else
			{
				unFuntional();
			}
		}
	}
	
	void Awake()
	{
	

		this.oriScale = new Vector3(this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);

		this.oriLoc = this.transform.localPosition;

		this.oriAngle = this.transform.localEulerAngles;

		if(this.btnDes != null)
		{
			this.oriColor = this.btnDes.GetComponent<UnityEngine.UI.Text>().color;
		}
		this.nameKey = "Button" + this.arc4random() + this.timeIntervalSince1970() + this.arc4random();



		if(UserInteractionHandler.getInstance() != null)
		{
            UserInteractionHandler.getInstance().addGestureDelegate(this, UserInteractionHandler.kTouchType_Tap);
		}

		// Only a switch button may start selected; any other has isSelected forced false. If
		// several switches start selected, the last one to run Awake becomes lastSelectedButton.
		if(isSelected && isSwitchButton)
		{
			Button3D.lastSelectedButton = this;
		}
		else
		{
			isSelected = false;
		}
	

		this.refreshSprite();
	}


	/// <summary>
	/// Does nothing for non-switch buttons. Otherwise it deselects and redraws the previous
	/// lastSelectedButton, unless that is this button, before taking its place.
	/// </summary>
	public void switchOn()
	{
		if(!isSwitchButton)
		{
			return;
		}
		this.isSelected = true;
		if(Button3D.lastSelectedButton != null && Button3D.lastSelectedButton != this)
		{
			Button3D.lastSelectedButton.isSelected = false;
			Button3D.lastSelectedButton.refreshSprite();
		}
		Button3D.lastSelectedButton = this;
		this.refreshSprite();
		
	}

	/// <summary>
	/// Resetting the scale keeps a button disabled mid-press from staying squashed or scaled when
	/// it is shown again.
	/// </summary>
	void OnDisable()
	{
		this.restoreScale();
	}
	public void restoreScale()
	{
		this.transform.localScale = this.oriScale;
	}

	#region IProtocolOfUserInteraction implementation
	
	/// <summary>
	/// These gesture types report false; this button acts only on taps.
	/// </summary>
	public bool delegate3dTouchTriggered() {
		return false;
	}
	
	public bool delegatePaned (Vector2 pos, Vector2 tran, Vector2 velocity, TouchPhase phase, RaycastHit[] o) {
		return false;
	}
	
	public void delegateTapCanceled() {
		if(this.isTappedByUser) {
			this.buttonChangeToUntapState();
			this.isTappedByUser = false;
		}
	}
	/// <summary>
	/// Non-switch buttons lose selection on release, while switch buttons stay selected until
	/// another button's switchOn.
	/// </summary>
	void buttonChangeToUntapState()
	{
		this.playNoHighlightAni();
		if(!isSwitchButton)
		{
			this.isSelected = false;
		}
		this.refreshSprite();
	}
	
	/// <summary>
	/// The raycast hits are not checked here. The method returns true only to end a press this
	/// button started, while it is active and functional or willStillWorkWhenUnfunctional is set.
	/// </summary>
	public bool delegateTappedUpWithHits (RaycastHit[] o) {
		
		if((!this.isFunctional) && (!this.willStillWorkWhenUnfunctional)){
			return false;
		}
        if (!this.gameObject.activeInHierarchy)
        {
            return false;
        }
		
		if(!this.isTappedByUser) {
			return false;
		}
		
        
		
		this.isTappedByUser = false;
		UIEvents uiEvent = this.GetComponent<UIEvents>();
		// Fires only when the event was not already fired at tap-down, so each press triggers
		// UIEvents once.
		if(uiEvent != null && !this.isTriggerFunctionAtTapDown) {
			uiEvent.triggerEvent();
		}
		
		this.buttonChangeToUntapState();
		
		
		
		return true;
	}
	#endregion

	/// <summary>
	/// Clearing the flag stops a press interrupted by deactivation from completing on a later
	/// tap-up.
	/// </summary>
	void OnEnable()
	{
		this.isTappedByUser = false;
	}


   /// <summary>
   /// When functional, the normal or selected object is shown according to isSelected and the
   /// disabled one is hidden. When not functional, only the disabled one is shown. Null references
   /// are skipped.
   /// </summary>
   void refreshSprite()
	{
		if(isFunctional)
		{
			if(this.nomalSprite != null)
			{
				this.nomalSprite.SetActive(!this.isSelected);
			}
		
			if(this.selectSprite != null)
			{
				this.selectSprite.SetActive(this.isSelected);
			}
			if(this.disableSprite != null)
			{
				this.disableSprite.SetActive(false);
			}
		}
		else
		{
			if(this.nomalSprite != null)
			{
				this.nomalSprite.SetActive(false);
			}
			
			if(this.selectSprite != null)
			{
				this.selectSprite.SetActive(false);
			}
			if(this.disableSprite != null)
			{
				this.disableSprite.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Scans the hits for this object's collider and returns true whenever it is hit, but only the
	/// first hit of a press changes state. An empty hit array returns false.
	/// </summary>
	public bool delegateTappedDownWithHits(RaycastHit[] o)
	{

        if (this.gameObject.name.isEqualToString("buyStarBtn (999)"))
        {
            Debug.Log("here");
        }
        if ((!this.isFunctional) && (!this.willStillWorkWhenUnfunctional))
        {
            return false;
        }
		foreach(RaycastHit r in o)
		{
			if(r.collider != null && r.collider.gameObject == this.gameObject)
			{
				if(!this.isTappedByUser)
				{
					this.isTappedByUser = true;
					// Every button becomes selected on press; switch buttons also deselect the
					// previous switch through switchOn.
					this.isSelected = true;
					if(this.isSwitchButton)
					{
						this.switchOn();
					}
					UIEvents uiEvent = this.GetComponent<UIEvents>();
					if(uiEvent != null && this.isTriggerFunctionAtTapDown)
					{
						uiEvent.triggerEvent();
					}
					this.refreshSprite();
					this.playHighLightAni();
				}


				return true;
			}
		}
		return false;
	}
	void playHighLightAni()
	{
		// A position further from oriLoc than 1.1 times the length of amount becomes the new rest
		// position. With amount (0,0.1,0), a button left at the pressed offset is 0.1 away, under
		// 0.11, so oriLoc is kept; one moved 0.5 away updates it.
		if(Vector3.Distance(this.transform.localPosition, this.oriLoc) > 1.100f*Vector3.Distance(this.amount,Vector3.zero))
		{
			this.oriLoc = this.transform.localPosition;
		}
		if(aniType == eButtonAniType.BoxButton)
		{
			// Squashes Y to 20% of the rest scale over 0.15: a rest scale of (1,1,1) becomes
			// (1,0.2,1).
			this.runAction(true, CC3ScaleTo.actionWithDuration_scaleTo(0.15f, new Vector3(this.oriScale.x, this.oriScale.y * 0.2f, this.oriScale.z)));
		}
		else if(aniType == eButtonAniType.BoradButton)
		{
			this.runAction(true, CCEaseOutBounce.act(new CC3RotateTo(0.15f, new Vector3(15, 0, 0))));
		}
		else if(aniType == eButtonAniType.ScaleAlittle)
		{
			this.runAction(true, CC3ScaleTo.actionWithDuration_scaleTo(0.15f, Vector3.Scale(this.amount,this.oriScale)));
		}
		else if(aniType == eButtonAniType.MoveAlitte)
		{
			this.runAction(true, CC3MoveTo.actionWithDuration_moveTo(0.100f, this.oriLoc + this.amount));
		}
		else if(aniType == eButtonAniType.PianPian)
		{
			// The angles are reset to oriAngle first, so repeated presses always rotate by amount
			// from the same start.
			this.gameObject.transform.localEulerAngles = this.oriAngle;	this.runAction(true, CCEaseOutElastic.act(CC3RotateBy.act(1f,this.amount)));
		}
		if(this.enableSound)
		{
			SoundManager_JW.getInstance().playButtonDownSound(this.buttonDownSound);
		}
	}
	/// <summary>
	/// Mirrors each press animation back to the rest pose. BoradButton returns to zero rotation
	/// rather than oriAngle, and PianPian starts from oriAngle+amount and springs back.
	/// </summary>
	void playNoHighlightAni()
	{
		if(aniType == eButtonAniType.BoxButton)
		{
			this.runAction(true, CC3ScaleTo.actionWithDuration_scaleTo(0.15f, this.oriScale));
		}
		else if(aniType == eButtonAniType.BoradButton)
		{
			this.runAction(true, CCEaseOutBounce.act(new CC3RotateTo(0.15f, new Vector3(0, 0, 0))));
		}
		else if(aniType == eButtonAniType.ScaleAlittle)
		{
			this.runAction(true, CC3ScaleTo.actionWithDuration_scaleTo(0.15f, this.oriScale));
		}
		else if(aniType == eButtonAniType.MoveAlitte)
		{
			this.runAction(true, CC3MoveTo.actionWithDuration_moveTo(0.100f, this.oriLoc));
		}
		else if(aniType == eButtonAniType.PianPian)
		{
			this.gameObject.transform.localEulerAngles = this.oriAngle + amount;
			this.runAction(true, CCEaseOutElastic.act(CC3RotateTo.act(1f,this.oriAngle)));
		}
		if(this.enableSound)
		{
			SoundManager_JW.getInstance().playButtonUpSound(this.buttonUpSound);
		}
	}


   /// <summary>
   /// Sprites are swapped only when a disabled object exists, so a button without one keeps its
   /// current sprite. The label is given a fixed color.
   /// </summary>
   void unFuntional()
	{
		if(this.disableSprite != null)
		{
			if(this.selectSprite != null)
			{
				this.selectSprite.SetActive(false);
			}
			if(this.nomalSprite != null)
			{
				this.nomalSprite.SetActive(false);
			}
			this.disableSprite.SetActive(true);
		}
		if(btnDes != null)
		{
			this.btnDes.GetComponent<UnityEngine.UI.Text>().color = new Color(212f/255,53f/255,53f/255);
		}
	}
    /// <summary>
    /// Shows the normal sprite and hides the selected one regardless of isSelected, then restores
    /// the label color saved in Awake.
    /// </summary>
    void funtional()
	{
		if(this.disableSprite != null)
		{
			if(this.selectSprite != null)
			{
				this.selectSprite.SetActive(false);
			}
			
			if(this.nomalSprite != null)
			{
				this.nomalSprite.SetActive(true);
			}
			this.disableSprite.SetActive(false);
		}
		if(this.btnDes != null)
		{
			this.btnDes.GetComponent<UnityEngine.UI.Text>().color = this.oriColor;
		}
	}
	/// <summary>
	/// Unregisters from the handler so it holds no reference to a destroyed button.
	/// </summary>
	void OnDestroy()
	{
		UserInteractionHandler uiObj = UserInteractionHandler.getInstance();
		if(uiObj != null)
			UserInteractionHandler.getInstance().removeDele(this);
	}
}
