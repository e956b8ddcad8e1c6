namespace AnimationOrTween
{
	/// <summary>
	/// What action should cause this animation to play:
	/// 1) OnClick  - plays on left click
	/// 2) OnHover  - plays on hover
	/// 3) OnPress  - plays when pressed down
	/// 4) OnHoverTrue - played when hover state is true
	/// 5) OnHoverFalse - played when hover state is false
	/// 6) OnPressTrue - played when pressed state is true
	/// 7) OnPressFalse - played when press state is false
	/// 8) OnActivate    - called by other game object scripts
	/// 9) OnActivateTrue - called by other game object scripts
	/// 10) OnActivateFalse - called by other game object scripts
	/// 11) OnDoubleClick - plays on double click
	/// 12) OnSelect - on OnPress with the UICamera.controller
	/// 13) OnSelectTrue - on OnPress with the UICamera.controller
	/// 14) OnSelectFalse - on OnPress with the UICamera.controller
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// These values follow the order in the summary minus one: OnClick is 0 and OnSelectFalse
		/// is 13. Inserting a member would shift the values stored for every member after it.
		/// </summary>
		OnClick         = 0,
		OnHover         = 1,
		OnPress         = 2,
		/// <summary>
		/// The True/False variants fire for only one state of a hover, press, activate or select
		/// change. The plain forms fire on both.
		/// </summary>
		OnHoverTrue     = 3,
		OnHoverFalse    = 4,
		OnPressTrue     = 5,
		OnPressFalse    = 6,
		OnActivate      = 7,
		OnActivateTrue  = 8,
		OnActivateFalse = 9,
		OnDoubleClick   = 10,
		/// <summary>
		/// The three Select triggers come from OnPress with the UICamera.controller.
		/// </summary>
		OnSelect	    = 11,
		OnSelectTrue    = 12,
		OnSelectFalse   = 13,
	}
}
