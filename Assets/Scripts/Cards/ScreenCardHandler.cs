/*
 * Places card planes on a fixed path of screen slots and slides them along it. ShowCard creates a
 * plane at a starting slot and starts its art download. MoveCardTo raises a card's target slot.
 * Update moves each card one slot at a time toward its target once its texture has arrived, and
 * fades it out after it reaches GetMaxPos. OnRemoveCard is the final step: it drops the card from
 * Cards and destroys its objects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Domain;
using Services;
using Services.CardGame;
using Services.Slugger;
using Domain.CardGame;
using Common;

public class ScreenCardHandler : BaseBehaviour
{
	private float moveTime = 1.2f;

	/// <summary>
	/// Returns GetMaxPos()+1 points as offsets from the screen centre, in the range -1..1 of half
	/// the width and height. Slot 4 repeats slot 0, and slot 3 mirrors slot 1. For slot 1 on a
	/// narrow screen: y becomes 0.38 + 0.2 = 0.58, then x = (0.9 - 0.5) * 2 = 0.8 and y = (0.58 -
	/// 0.5) * 2 = 0.16.
	/// </summary>
	public virtual Vector2[] GetPositionScreenPercents()
	{
		Vector2[] arr = new Vector2[GetMaxPos()+1];
		arr[0] = new Vector2(0.5f, 0.25f);
		arr[4] = arr[0];
		arr[1] = new Vector2(0.90f, 0.38f);
		arr[3] = new Vector2(1.0f-arr[1].x, arr[1].y);
		arr[2] = new Vector2(0.5f, 0.42f);
		
		float offscreen = 0.2f;
		float scale = UITools.SC(gs);
		// A UI scale above 1, or a screen at least 400 wide, uses a smaller vertical offset and
		// pushes the side slots 0.02 further out.
		if (scale > 1 || ScreenInfo.width >= 400) {
			offscreen = 0.13f;
			arr[1].x+=0.02f;
			arr[3].x-=0.02f;
		}
		for(int i=0;i<arr.Length;i++) {
			arr[i].y += offscreen;
			arr[i].x -= 0.5f;
			arr[i].y -= 0.5f;
			arr[i].x *= 2.0f;
			arr[i].y *= 2.0f;
		}
		
		return arr;
	}

	public virtual int GetMaxPos()
	{
		return 4;
	}

	public IList<CardGameObject> Cards {
		get;
		set;
	}

	private void Awake()
	{
		Cards = new List<CardGameObject>();
	}
	
	public void RemoveAllCardObjects(GameState gs, bool instant=false)
	{
		if (Cards == null) {
			return;
		}
		// Iterates over a copy because OnRemoveCard removes entries from Cards.
		List<CardGameObject> cards = new List<CardGameObject>(Cards);
		foreach(CardGameObject cgo in cards) {
			if (cgo.go != null) {
				if (!instant) {
					RemoveCardObject(cgo);
				} else {
					OnRemoveCard(cgo.go);
				}
			}
		}
	}
	
	public void RemoveCardObject(CardGameObject cgo)
	{
		if (cgo == null || cgo.go == null ) {
			return;
		}
		cgo.Deleting = true;
		RenderUtils.FadeOut(cgo.go, 0.5f, OnRemoveCard);
	}
	
	public void OnRemoveCard(object obj)
	{
		GameObject go = obj as GameObject;
		if (go == null) {
			return;
		}
		if (Cards == null) {
			return;
		}
		string cardId = string.Empty;
		if (!string.IsNullOrEmpty(go.name)) {
			// Card objects are named "Card"+Id, so removing that prefix recovers the Id for
			// matching. Only the first match is destroyed, together with its texture.
			cardId = go.name.Replace("Card", string.Empty);
		}
		List<CardGameObject> cards = new List<CardGameObject>(Cards);
		foreach(CardGameObject cgo in cards) {
			if (cgo.go == go || (cgo.card != null && cardId == cgo.card.Id)) {
				if (Cards.Contains(cgo)) {
					Cards.Remove(cgo);
				}
				cgo.Deleting = true;
				cgo.go.transform.parent = null;
				GameObject.Destroy(cgo.go);
				if (cgo.mainTexture != null) {
					GameObject.Destroy(cgo.mainTexture);
				}
				cgo.go = null;
				cgo.card = null;
				cgo.mainTexture = null;
				break;
			}
		}
	}
	
	public void ShowCard(GameState gs, SportsCardGame game, Card card, int pos)
	{
		int maxPos = GetMaxPos();
		Vector2[] positions = GetPositionScreenPercents();
		if (positions == null) {
			return;
		}
		// Starting slots run from 0 to GetMaxPos()-1, and the array needs the extra end slot that
		// Update moves toward.
		if (card == null || pos < 0 || pos >= maxPos) {
			return;
		}
		if (positions.Length < maxPos+1) {
			return;
		}
		
		if (Cards == null) {
			return;
		}
		// If a tracked object holds a different Card instance with the same Id, the call repeats
		// with that instance.
		foreach(CardGameObject ccgo in Cards) {
			if (ccgo.card != null && ccgo.card.Id == card.Id && ccgo.card != card) {
				ShowCard(gs, game, ccgo.card, pos);
				return;
			}
		}

		CardGameObject cgo = new CardGameObject();
		cgo.card = card;
		
		cgo.pos = pos;
		cgo.nextPos = pos;
		
		cgo.go = GameObject.CreatePrimitive(PrimitiveType.Plane);
		cgo.go.layer = LayerMask.NameToLayer("ScoreboardLayer");
		cgo.go.name = "Card" + card.Id;
		
		ICardGameService cgs = gs.fact.GetInstance<ICardGameService>();
		cgo.DownloadArt(gs, cgs.GetCardURL(gs, game, card, "s", 3));
		
		Cards.Add(cgo);
		
		Vector2 screenPct = positions[pos];
		// Offsets are scaled by half the screen, so 0.8 on a 320-wide screen gives x = 128.
		Vector3 newPos = new Vector3(screenPct.x * ScreenInfo.width/2,
		                             screenPct.y * ScreenInfo.height/2,
		                             cgo.go.transform.localPosition.z);
		cgo.go.transform.localPosition = newPos;
	}
	
	public void MoveCardTo(string cardId, int endPos)
	{
		if (Cards == null) {
			return;
		}
		foreach(CardGameObject cgo in Cards) {
			if (cgo.card != null && cgo.card.Id == cardId) {
				cgo.nextPos = endPos;
			}
		}
	}

	public void MoveCardTo(Card card, int endPos)
	{
		if (card == null) {
			return;
		}
		MoveCardTo(card.Id, endPos);
	}
	
	public void Update()
	{
		Vector2[] positions = GetPositionScreenPercents();
		if (positions == null) {
			return;
		}
		float elapsed = Time.deltaTime;
		if (Cards != null) {
			List<CardGameObject> cards = new List<CardGameObject>(Cards);
			foreach(CardGameObject cgo in cards) {
				// Only cards behind their target slot and with a loaded texture move; all others
				// stay where they are.
				if (cgo.go == null || cgo.card == null || cgo.pos < 0 || cgo.pos >= (positions.Length) || cgo.pos >= cgo.nextPos) {
					continue;
				}
				if (cgo.go.renderer == null || cgo.go.renderer.material == null || cgo.go.renderer.material.mainTexture == null) {
					continue;
				}
				
				int nextPos = cgo.pos+1;
				if (nextPos >= positions.Length) {
					continue;
				}
				
				Vector2 screenPos = positions[cgo.pos];
				Vector2 nextScreenPos = positions[nextPos];

				Vector3 newPos = new Vector3(screenPos.x * ScreenInfo.width/2,
				                             screenPos.y * ScreenInfo.height/2,
				                             cgo.go.transform.localPosition.z);
				Vector3 nextPosition = new Vector3(nextScreenPos.x * ScreenInfo.width/2,
				                                   nextScreenPos.y * ScreenInfo.height/2,
				                                   cgo.go.transform.localPosition.z);
				
				// Each card moves from its slot to the next over 1.2 seconds, then steps pos and
				// restarts its timer, so a card three slots behind takes 3.6 seconds to arrive.
				cgo.moveTime += elapsed;
				float percent = 1.0f*cgo.moveTime/moveTime;
				if (percent > 1.0f) {
					percent = 1.0f;
				}
				
				Vector3 curPos = new Vector3( newPos.x*(1.0f-percent) + nextPosition.x*percent,
				                             newPos.y*(1.0f-percent) + nextPosition.y*percent,
				                             newPos.z*(1.0f-percent) + nextPosition.z*percent);
				cgo.go.transform.localPosition = curPos;
				
				if (percent >= 1.0f) {
					cgo.pos++;
					cgo.moveTime = 0;
				}
				
				if (cgo.pos >= GetMaxPos()) {
					RemoveCardObject(cgo);
				}
			}
		}
	}
}
