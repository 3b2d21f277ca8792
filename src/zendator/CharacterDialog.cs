/*
 * Shows this character's lines from the cutscene's intro and outro dialogs through its
 * ShowCharacterDialog component. Each line is shown, then the next is queued after the box's
 * lifetime; a request from the dialog box can also advance early. Line and death events are
 * grouped in preOutro and stop once the victory outro starts. When the outro text runs out,
 * levelComplete is raised after endWait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine.UI;
using UniRx;
using System;

namespace zendator
{
	public class CharacterDialog : MonoBehaviour 
	{
		ShowCharacterDialog dialog;
		IEnumerator text;

		public CutsceneDialougeCharacters whatIAm;
		public float startWait = 1f;
		public float endWait = 1f;

		bool isOuttro;

		CompositeDisposable garbage = new CompositeDisposable();
		CompositeDisposable preOutro = new CompositeDisposable();

		void Start () 
		{
			Invoke("Init",0f);
		}

		void Init()
		{
			dialog = GetComponent<ShowCharacterDialog>();
			// More than 5 seconds of level time counts as already played; at time 12, for example,
			// no intro is queued.
			bool played = Singleton<InLevelResourceManager>.Instance.tResources.time > 5f;
			if (Singleton<CutsceneManager>.Instance.hasIntroDialog && played == false) 
			{
				dialog.requestMoreDialog = () => {
					SendMore();	
				};

				text = Singleton<CutsceneManager>.Instance.introDialouge.NextText();

				Invoke("SendMore",startWait);
			}

			Singleton<StrangeEventManager>.Instance.playVictoryAnimation.Subscribe(_ => 
			{
				// With no outro dialog, the victory event neither starts text nor disposes
				// preOutro.
				if (Singleton<CutsceneManager>.Instance.hasOutroDialog == false)
				{
					return;
				}
				text = Singleton<CutsceneManager>.Instance.winDialouge.NextText();
				isOuttro = true;
				SendMore();
				// After this, lineSaid and playerDied are ignored, so a death cannot clear the
				// outro text.
				preOutro.Dispose();
			});


			Singleton<StrangeEventManager>.Instance.lineSaid.Subscribe(dia => 
			{
				string line = String.Empty;
				if (dia.characterSpeaking == whatIAm)
				{
					line = dia.line;
				}
				// A line spoken by another character passes an empty string, which replaces this
				// character's box.
				dialog.ShowDialogPress(line);
			}).AddTo(preOutro);

			Singleton<StrangeEventManager>.Instance.playerDied.Subscribe(u => {
				dialog.ClearDialog();
				text = null;
			}).AddTo(preOutro);
			
			Singleton<HudForDialogManager>.Instance.dialogOpen.lenseChanged.Subscribe(b => 
			{
			}).AddTo(garbage);
		}

		void SendMore()
		{
			// text is null after a death, so this stops the intro; an outro always has text set
			// first.
			if (!isOuttro && text == null) {
				return;
			}
			// Cancels any pending SendMore, so an early request from the box does not also let the
			// old timer advance a second line.
			CancelInvoke();
			if (text.MoveNext()) {
				dialog.ShowDialog(text.Current.ToString());
				Invoke("SendMore",dialog.lifeOfDialougeBox + 0.1f);
			} else if (isOuttro) {
				// Only the outro ends the level; an exhausted intro just stops.
				Invoke("Complete",endWait);
				garbage.Dispose();
			}
		}

		void Complete()
		{
			Singleton<StrangeEventManager>.Instance.levelComplete.OnNext(new Unit());
		}
	}
}
