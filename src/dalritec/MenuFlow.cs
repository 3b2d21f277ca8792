/*
 * Switches between named menu screens and popups, each a CanvasGroup, by fading them. Awake stores
 * the single instance that other scripts call. Start shows every menu as hidden and then opens
 * firstScene, or the static override when one is set. AnimCg hides all menus and popups, shows the
 * chosen menu and fires viewChangeEvent, which lists and tints elsewhere use to refresh.
 */
using System.Collections.Generic;
using FullInspector;
using DG.Tweening;
using UnityEngine;
using UniRx;

namespace dalritec {
public class MenuFlow : BaseBehavior {
	private static MenuFlow instance;

		public Dictionary <string, CanvasGroup> menuStates;
	/// <summary>
	/// Being static, the override lasts across scene loads. It is read only in Start.
	/// </summary>
	public static string _menuOverride = string.Empty;
	public string firstScene;
	public float animDur = .50f;
	
		public Dictionary <string, CanvasGroup> popupStates;

	public Sprite lockedSprite;
	public Sprite unlockedSprite;
	
	/// <summary>
	/// Fires once after each AnimCg and completes when this object is destroyed.
	/// </summary>
	public Subject<Unit> viewChangeEvent = new Subject<Unit>();
	public static MenuFlow Instance {
		get {return instance;}
	}

	protected override void Awake() {
		base.Awake();
		instance = this;
	}
	// Use this for initialization
	void Start () {
		// Every menu is activated but made invisible and unclickable, so later changes only need
		// fades and flags.
		foreach (var item in menuStates) {
			item.Value.gameObject.SetActive(true);
			item.Value.alpha = 0f;
			item.Value.interactable = false;
			item.Value.blocksRaycasts = false;
		}
		if(!string.IsNullOrEmpty(_menuOverride)){
			firstScene = _menuOverride;
		}
		AnimCg(firstScene);
	}

	void OnDestroy(){
		viewChangeEvent.OnCompleted();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable(){}
	void OnDisable(){}

	/// <summary>
	/// Input is cut at once, while the visual fade takes animDur.
	/// </summary>
	void SetUnseen () {
		foreach (var item in menuStates) {
			item.Value.interactable = false;
			item.Value.blocksRaycasts = false;
			item.Value.DOFade(0, animDur);
		}

		SetUnseenPopups();
	}
	public void SetUnseenPopups () {
		if(popupStates == null)return;
		foreach (var item in popupStates) {
			item.Value.interactable = false;
			item.Value.blocksRaycasts = false;
			item.Value.DOFade(0, animDur);
		}
	}

	public void AnimCg(string mName){
		SetUnseen();
		
		// An unknown name makes the dictionary throw KeyNotFoundException after everything has
		// already begun fading out.
		var targ = menuStates[mName];
		

		targ.DOFade(1, animDur);
		targ.blocksRaycasts = true;
		targ.interactable = true;
		viewChangeEvent.OnNext(new Unit());
	}

	public void AnimCgPopup(string mName){
		SetUnseenPopups();

		var targ = popupStates[mName];
		

		targ.DOFade(1, animDur);
		targ.blocksRaycasts = true;
		targ.interactable = true;
		// Popups are activated here because Start activates only the menus.
		targ.gameObject.SetActive(true);
		print(name);
	}
}
}
