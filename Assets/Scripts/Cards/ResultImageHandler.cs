/*
 * Plays a short result banner. SetImage picks the atlas sprite named name+"Text" and resets the
 * timer. Update then grows the sprite over MaxTime seconds, fades it near the end, and hides it
 * afterwards.
 */
using UnityEngine;

using Services;
using Services.CardGame;
using Domain;
using Domain.CardGame;
using Services.Slugger;
using Common;

public class ResultImageHandler : BaseBehaviour
{
	public const float MaxTime = 0.6f;
	private float usedTime = 0;
	private bool showingImage = false;
	private UISprite _spriteCont;
	private float startWidth = 10;
	private float endWidth = ScreenInfo.width*1.2f;
	private float aspectRatio = 1f;

	private void Start()
	{
		UISprite sprite = GetSprite();
		if (sprite != null) {
			sprite.alpha = 0f;
		}
	}

	public UISprite GetSprite()
	{
		if (_spriteCont == null) {
			_spriteCont = GameObjectUtils.GetComponentNamed<UISprite>(GameObject.Find("UIRootCardQuestions"), UnityCardGameUIHandler.ResultsImage);
		}
		return _spriteCont;
	}

	private void Update()
	{
		UISprite sprite = GetSprite();
		if (sprite == null) {
			return;
		}
		if (showingImage) {
			usedTime+=Time.deltaTime;
			// At the end the sprite is hidden and its name cleared, so the next SetImage starts
			// fresh.
			if (usedTime > MaxTime) {
				usedTime = MaxTime;
				UITools.SetActive(gameObject, UnityCardGameUIHandler.ResultsImage, false);
				showingImage = false;
				sprite.spriteName = string.Empty;
			} else {
				float percentage = usedTime / MaxTime;
				float scalePercent = GetScalePercent(percentage);
				float alphaPercent = GetAlphaPercent(percentage);
				sprite.alpha = alphaPercent;
				// Size grows linearly from startWidth to endWidth; the height is size and the
				// width is size times the sprite's aspect ratio.
				float size = (endWidth-startWidth)*scalePercent + startWidth;
				float aspectRatioSize = size*aspectRatio;
				sprite.transform.localScale = new Vector3(aspectRatioSize, size, 1);
				sprite.transform.localPosition = new Vector3(0, 0, -400);
				sprite.MakePixelPerfect();
			}
		}
	}

	private float GetScalePercent(float pct)
	{
		return pct;
	}
	
	private float GetAlphaPercent(float pct)
	{
		// First it stays fully visible...
		float valZero = 0.75f;
		if (pct < valZero) {
			return 1.0f;
		}
		// Alpha stays at 1 for the first 75% of the time, then falls in a straight line to zero;
		// at pct 0.875 this gives 4 * 0.125 = 0.5.
		return (1.0f/(1.0f-valZero))*(1.0f-pct);
	}

	public void SetImage(string name)
	{
		if (gs.settings == null || string.IsNullOrEmpty(name)) {
			return;
		}
		UIAtlas atl = UITools.FindAtlas(gs, gs.settings.Find("UIAtlasName"));
		if (atl == null) {
			return;
		}
		UIAtlas.Sprite spr = atl.GetSprite(name+"Text");
		if (spr == null) {
			return;
		}
		// Sprites under 10 on either side of their outer rectangle are ignored.
		if (spr.outer.width < 10 || spr.outer.height < 10) {
			return;
		}
		// The final height is the shorter screen side times MaxTime, so a 480x800 screen gives
		// 288.
		endWidth = Mathf.Min((float)ScreenInfo.width, (float)ScreenInfo.height) * MaxTime;
		aspectRatio = spr.outer.width / spr.outer.height;
		
		UISprite uiSprite = GetSprite();
		if (uiSprite == null) {
			return;
		}
		uiSprite.spriteName = name+"Text";
		UITools.SetActive(gameObject, UnityCardGameUIHandler.ResultsImage, true);
		uiSprite.transform.localScale = new Vector3(startWidth*aspectRatio, startWidth, 1);
		showingImage = true;
		usedTime = 0;
	}
}
