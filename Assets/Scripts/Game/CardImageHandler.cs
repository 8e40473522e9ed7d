/*
 * Animates a downloaded card image spinning and growing into place, then scrolls the card mask's
 * texture every frame. StartShowImage records the texture and completion handler, resets the timer
 * and pre-rotates the image; Update unwinds that rotation and blends the scale until
 * MaxShowCardTime, then calls the handler once, freezes the pitcher animator and restores the
 * mask's alpha. Before any image is shown, CurrShowCardTime equals MaxShowCardTime, so Update
 * starts in the mask-scrolling branch.
 */
using UnityEngine;
using Domain;
using Services;
using Services.CardGame;
using Domain.CardGame;

public class CardImageHandler : BaseBehaviour {
    public object DownloadedObject;
    public OnDownloadHandler Handler;
    public string Url;
    public float MaxShowCardTime = 1.1f;
    public float CurrShowCardTime = 1.1f;
    public float EndScale = 1.0f;
    public float StartScale = 0.05f;
    public float RotationPerSecond = 1200.0f;

    public float width = 1f;
    public float height = 1f;
    public float FinalScale = 1f;
    private float maskDelta = 0.01f;

    public void StartShowImage(GameState _gs, string url, object obj, float finalScaleIn, OnDownloadHandler handler) {
        // The component's own gs must already be set; a null or empty url, object or handler
        // leaves the animation untouched.
        if (gs == null || string.IsNullOrEmpty(url) || obj == null || handler == null) {
            return;
        }

        var texture = obj as Texture2D;
        if (texture == null) {
            return;
        }

        width = texture.width;
        height = texture.height;

        DownloadedObject = obj;
    	CurrShowCardTime = 0;
    	Handler = handler;
        FinalScale = finalScaleIn;

        MaxShowCardTime = 0.7f;
        RotationPerSecond = 1600;

        Url = url;
        var cardImage = UnityCardGameUIHandler.GetCardImage();
        if (cardImage == null) {
            return;
        }
        // Pre-rotates by 1600 × 0.7 = 1120 degrees, the exact total Update turns back, so the
        // image ends in its starting orientation.
        cardImage.transform.Rotate(new Vector3(0, 0, 1), RotationPerSecond * MaxShowCardTime);
        
        var mask = UnityCardGameUIHandler.GetCardMask();
        if (mask != null) {
            // The mask is hidden while the card spins; Update sets its alpha again at the end.
            mask.alpha = 0;
            mask.MakePixelPerfect();
        }
    }
    
    // Update is called once per frame
    void Update() {
        // Mask scroll step per frame is 0.01, multiplied by CardMaskSpeed when that is positive,
        // e.g. 3 gives 0.03.
        var delta = maskDelta;
        var gameData = gs.data as CardGameData;
        if (gameData != null) {
            if (gameData.CardMaskSpeed > 0) {
                delta *= gameData.CardMaskSpeed;
            }
        }
        if (CurrShowCardTime >= MaxShowCardTime) {           
            var uiMask = UnityCardGameUIHandler.GetCardMask();
            if (uiMask != null && uiMask.material != null) {    
                var currOff = uiMask.material.GetTextureOffset("_MainTex");              
                uiMask.material.SetTextureOffset("_MainTex", new Vector2(currOff.x + delta, currOff.y));
            }
            return;
        }

        var orig = CurrShowCardTime;
        CurrShowCardTime += Time.deltaTime;
    	
        // Clamping the last frame keeps the total back-rotation equal to the pre-rotation.
        if (CurrShowCardTime > MaxShowCardTime) { 
            CurrShowCardTime = MaxShowCardTime;
        }
        var deltaTime = CurrShowCardTime - orig;
       
        var rot = deltaTime * RotationPerSecond;
        var img = UnityCardGameUIHandler.GetCardImage();
        if (img == null) {
            return;
        }

        img.transform.Rotate(new Vector3(0, 0, 1), -rot);

        double part = CurrShowCardTime / MaxShowCardTime;
        double rest = 1 - part;
        // Linear blend from StartScale to EndScale, e.g. halfway gives 0.5 + 0.025 = 0.525 before
        // FinalScale, floored at 0.03.
        double tmpFinal = (EndScale * part) + (StartScale * rest);
        var finalScale = (float)(tmpFinal) * FinalScale;
        if (finalScale < 0.03f) {
        	finalScale = 0.03f;
        }

        // Multiplying by the texture's pixel size keeps the image's aspect ratio.
        img.transform.localScale = new Vector3(finalScale * width, finalScale * height, 1);
         
        if (CurrShowCardTime >= MaxShowCardTime && Handler != null) {
            Handler(gs, Url, DownloadedObject);
            Handler = null;
        	
            var animPitcher = AnimUtils.GetAnimator("Pitcher", "Pitcher", string.Empty);
            if (animPitcher != null) {
                animPitcher.speed = 0f;
                animPitcher.ForceStateNormalizedTime(0);
            }
            var uiMask = UnityCardGameUIHandler.GetCardMask();
            if (uiMask != null) {
                uiMask.alpha = GameObjectUtils.GetCardMaskAlpha(gs);
            }
        }
        img.MakePixelPerfect();
    }
}
