/*
 * Shows the card image for each pitch and cleans it up afterwards, using NGUI widgets in the
 * "UIRootCardQuestions" and "UIRootScoreboard" roots. StartDownloadCardArt records the card id and
 * two URLs, starts a timeout coroutine and requests the full-size image; OnDownloadFullCard keeps
 * that texture and requests the masked image, whose callback OnDownload scales it and hands it to
 * a CardImageHandler or to OnDownloadCardArt. ClientShowScore sets the result image and sound and
 * calls ShowBaseRunners, which moves runner cards and starts FadeOutCard. FadeOutCard swaps in the
 * full-size texture and later fades the card, but stops at its next check once OnPitch sets
 * AfterPitch. Clearing the stored ids and URLs makes late callbacks and timers for an old card do
 * nothing, and ShowDownloadError uses this to abandon a card.
 */
using UnityEngine;
using System.Collections;
using Common;
using Domain;
using Domain.CardGame;
using System;
using System.Collections.Generic;
using Services;
using Services.CardGame;

/// <summary>
/// Works alongside state on CardGameUIHandler (CurrentCard, AfterPitch, GettingCardData, the id and
/// URL fields), which several methods here read and reset.
/// </summary>
public class UnityCardGameUIHandler : CardGameUIHandler
{
	// Singleton card image
	private Texture2D _fullCardImage = null;
	/// <summary>
	/// Card whose masked URL OnDownloadFullCard requests once the full-size image arrives; set to
	/// null once that request is made.
	/// </summary>
	private Card _downloadCard = null;

	// Constants listing UI element prefixes or names.
    public static string AnswerPrefix = "AnswerButton";
    /// <summary>
    /// This prefix, AnswerPrefix and the other Results prefixes get an answer index appended to
    /// form widget names, so CorrectPrefix with index 1 names "CorrectAnswer1".
    /// </summary>
    public static string CorrectPrefix = "CorrectAnswer";
    public static string IncorrectPrefix = "IncorrectAnswer";
    public static string ResultsPrefix = "AnswerResults";
    public static string ResultsLabelPrefix = "AnswerResultsLabel";
    public static string ResultsBGPrefix = "AnswerResultsBG";
    public static string PitchButton = "PitchButton";
    public static string CategoryBG = "CategoryBG";
    public static string CategoryText = "CategoryText";
    public static string ResultsImage = "ResultsImage";
    public static string PlayAgainButton = "PlayAgainButton";
    public static string ChallengeFriendButton = "ChallengeFriendButton";
    public static string MainMenuButton = "MainMenuButton";
    public static string SoundButton = "SoundButton";
    public static string FacebookButton = "FacebookButton";
    public static string GoogleButton = "GoogleButton";
    public static string TwitterButton = "TwitterButton";
    public static string HelpButton = "HelpButton";
    public static string LogoutButton = "LogoutButton";
    public static string SecondaryMenuButton = "SecondaryMenuButton";
    public static string DelayText = "DelayText";

    // Configuration settings
    public float CardFadeDelay = 4f;
    /// <summary>
    /// Seconds the final fade in FadeOutCard takes from full alpha: each frame subtracts deltaTime
    /// / CardFadeTime, and a value of zero or less skips the fade loop entirely.
    /// </summary>
    public float CardFadeTime = 0.5f;

    // Mutable, well-defined state
    static UITexture _cardImage = null;
    /// <summary>
    /// Both texture caches are static, so every instance shares the widgets found by the first
    /// lookup.
    /// </summary>
    static UITexture _cardMask = null;
    /// <summary>
    /// Set when FadeOutCard starts and cleared by OnDownload; if it is cleared during the delay,
    /// FadeOutCard exits without fading unless it swapped in the full-size card.
    /// </summary>
    public bool waitingToFadeCard = false;
    /// <summary>
    /// True while FadeOutCard is lowering alpha; OnDownload clears it so a fade left over from the
    /// previous card stops at its next frame.
    /// </summary>
    public bool fadingCard = false;
    /// <summary>
    /// Lets the first ShowClientUI call initialise AnswerSecondsLeft once.
    /// </summary>
    private bool everShownUI = false;
    /// <summary>
    /// Lets the first ShowClientUI call with a game draw runners instantly; ResetScreenData clears
    /// it so the next call redraws them.
    /// </summary>
    private bool everShownRunners = false;
    /// <summary>
    /// Cached scoreboard root, filled by GetHandler or ShowClientUI; OnPitch, OnDownload,
    /// FadeOutCard and ResetScreenData use their own local lookups instead.
    /// </summary>
    private GameObject scoreboard = null;

    
    /// <summary>
    /// Finds the CardImage texture under the card-questions root on the first call and caches it;
    /// Unity's null comparison also treats a destroyed widget as null, so a destroyed cache gets
    /// looked up again.
    /// </summary>
    public static UITexture GetCardImage()
    {
        if (_cardImage == null)
        {
            GameObject cardUI = GameObject.Find("UIRootCardQuestions");
            _cardImage = cardUI.GetComponentNamed<UITexture>("CardImage");
        }

        return _cardImage;
    }

    /// <summary>
    /// Same lazy lookup and static cache as GetCardImage, for the CardMask texture drawn over the
    /// card image.
    /// </summary>
    public static UITexture GetCardMask()
    {
        if (_cardMask == null)
        {
            GameObject cardUI = GameObject.Find("UIRootCardQuestions");
            _cardMask = cardUI.GetComponentNamed<UITexture>("CardMask");
        }

        return _cardMask;
    }

    // Send the card down to the client, to view while the pitch happens.
    // Then, when the pitch animation is done, a screen fade will hide the card,
    // then load the results.
    public override void StartDownloadCardArt(GameState gs, SportsCardGame game, Card card)
    {
        // EverShownCard is set before the null check, so even a call that returns early marks a
        // card as shown.
        string fullCardUrl = string.Empty;
        this.EverShownCard = true;
        if (gs == null || gs.fact == null)
        {
            return;
        }

        ICardGameService cgs = gs.fact.GetInstance<ICardGameService>();

        // Drops any full-size texture from the previous card so FadeOutCard cannot swap in an old
        // image.
        _fullCardImage = null;

        IArtService artService = gs.fact.GetInstance<IArtService>();
        this.DownloadCardId = card.Id;
        // DownloadTimeout compares against TimeoutCardId every tick, so starting a new card here
        // ends the timer of any previous card.
        this.TimeoutCardId = card.Id;

        ClientGameState clientGameState = gs as ClientGameState;
        // Coroutines need a MonoBehaviour host, so a timeout only runs when the state is a
        // ClientGameState with an initComponent; otherwise the download has no timeout.
        if (clientGameState != null && clientGameState.initComponent != null)
        {
            // Kick off timeout timer
            clientGameState.initComponent.StartCoroutine(DownloadTimeout(gs, this.TimeoutCardId));
        }

        // Download (and cache) the full-sized card to show first
        fullCardUrl = cgs.GetCardURL(gs, game, card, UITools.CardImageSize(gs), 2); // fullsize
        // OnDownloadFullCard accepts only a callback for this exact URL; the last GetCardURL
        // argument is 2 for the full-size image and 1 for the masked one.
        this.HolsterCardUrl = fullCardUrl;

        // Recorded before any download starts so OnDownload can reject callbacks that belong to an
        // earlier card.
        this.MaskedCardUrl = cgs.GetCardURL(gs, game, card, UITools.CardImageSize(gs), 1);
        artService.DownloadArt(gs, fullCardUrl, new OnDownloadHandler(OnDownloadFullCard));
        _downloadCard = card;
        // OnDownload subtracts this start time from its end time to get DownloadCardTime.
        this.StartDownloadCard = DateTime.UtcNow;
    }

    // Prevent card download hangs
    IEnumerator DownloadTimeout(GameState gs, string cardId)
    {
        // Polls every 0.1 s and reports a download error once 30 s pass since it started; the
        // 20000-iteration bound is far past that, so it normally exits on the time check or when
        // the card changes.
        if (string.IsNullOrEmpty(cardId) || gs == null)
        {
            yield break;
        }
        DateTime startTime = DateTime.UtcNow;
        for (int i = 1; i < 20000; ++i)
        {
            TimeSpan diff = DateTime.UtcNow - startTime;
            double diffTime = diff.TotalSeconds;
            // TimeoutCardId changes when a new download starts and is set to empty on success or
            // error, so either case ends this timer quietly.
            if (cardId != this.TimeoutCardId)
            {
                // Someone else's timeout
                yield break;
            }
            if (diffTime >= 30)
            {
                // Timeout
                ShowDownloadError(gs, "Download card image timeout " + cardId);
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    // Full sized card download...
    // This is separate from OnDownload, which handles our custom "masked" e.g., white
    // card overlayed with an image.
    void OnDownloadFullCard(GameState gs, string url, object obj)
    {
        // Ignores callbacks whose URL no longer matches HolsterCardUrl, which ShowDownloadError
        // empties and each new StartDownloadCardArt call replaces.
        if (string.IsNullOrEmpty(this.HolsterCardUrl) || url != this.HolsterCardUrl)
        {
            // Either not downloading this card anymore,
            // or else these are out of sync for some reason...
            // Either way do nothing
            Debug.Log("Holster Card Image Not Valid Anymore " + url);
            return;
        }

        // The as-cast gives null for a failed download and for any object that is not a Texture2D;
        // both are treated as errors.
        _fullCardImage = obj as Texture2D;
        if (_fullCardImage == null)
        {
            // Failure - the image couldn't download OR it wasn't a
            // texture...
            ShowDownloadError(gs, "Full Card Image Failed To Download " + url);
            return;
        }

        if (gs == null || gs.fact == null)
        {
            return;
        }

        SportsCardGame game = gs.game;

        // The masked image is requested into a square area of maxCardSize pixels on the
        // "CardQuestions" layer, and OnDownload is its completion callback.
        int maxCardSize = GetMaxCardSize();

        this.EverShownCard = true;

        ICardGameService cgs = gs.fact.GetInstance<ICardGameService>();
        // "Masked" meaning with whiteout overlay... adds white translucent whitish
        // area that is transparent around the edges
        String maskedUrl = cgs.GetCardURL(gs, game, _downloadCard, UITools.CardImageSize(gs), 1); // masked

        // Card download, load into CardImage object in query array
        UIDownloadTexture uiDownloadTexture =
            new UIDownloadTexture(gs, "CardQuestions", "CardImage",
                        new Rect(0, 0, maxCardSize, maxCardSize),
                        maskedUrl, OnDownload);
        if (uiDownloadTexture == null)
        {
            return;
        }

        // Cleared once the masked request is made so a repeated full-size callback cannot reuse
        // the card.
        _downloadCard = null;
    }

    // Usable width and height for card.  Not enough room around the edges for
    // larger sizes.
    public int GetMaxCardSize()
    {
        // Takes the smaller of a third of the screen height and 80% of the width, rounded down to
        // a multiple of 10; wide screens use 40% of the height. At 640x1136: min(378, 512) gives
        // 370, and 640 < 1022.4, so 370. At 1920x1080: width >= 972, so 1080 * 0.4 = 432 rounds
        // down to 430.
        int maxCardSize = (int)(Math.Min((int)(ScreenInfo.height / 3), (ScreenInfo.width * 0.8)) / 10) * 10;
        if (ScreenInfo.width >= ScreenInfo.height * 0.9f)
        {
            maxCardSize = (int)(ScreenInfo.height * 0.4 / 10) * 10;
        }
        return maxCardSize;
    }

    // When the pitch begins, shrink the card image, it will fade out after a few seconds
    public override IEnumerator OnPitch(GameState gs)
    {
        // AfterPitch makes any running FadeOutCard exit at its next check, so the fade cannot act
        // on the card hidden here.
        this.AfterPitch = true;
        UITexture mask = GetCardMask();
        if (mask != null)
        {
            mask.alpha = 0;
            // The mask is hidden and reset to pixel size; OnPitch only hides it and leaves its
            // texture in place.
            mask.MakePixelPerfect();
        }

        UITexture uit = GetCardImage();
        if (uit != null)
        {
            if (uit.mainTexture != null)
            {
                uit.alpha = 0;
                Texture tex = uit.mainTexture;
                // The widget is detached from the texture before it is destroyed, so it never
                // draws a destroyed texture.
                uit.mainTexture = null;
                if (tex != null)
                {
                    UnityEngine.Object.Destroy(tex);
                }
            }

            // The scoreboard shifts down only when the card image widget was found; this is the
            // counterpart to ShiftUp in OnDownload.
            GameObject scoreboard = GameObject.Find("UIRootScoreboard");
            if (scoreboard != null)
            {
                ScoreboardHandler schandler = scoreboard.GetComponentInChildren<ScoreboardHandler>();
                if (schandler != null)
                {
                    schandler.ShiftDown();
                }
            }
        }

        // The coroutine does all its work on its first step and never waits.
        yield break;
    }

    public void OnDownload(GameState gs, string url, object obj)
    {
        // Drops callbacks for a masked URL that has since changed or been emptied by
        // ShowDownloadError.
        if (string.IsNullOrEmpty(this.MaskedCardUrl) || url != this.MaskedCardUrl)
        {
            Debug.Log("Masked Card Image Changed " + url);
            return;
        }

        if (gs == null)
        {
            ClearOnError(gs);
            return;
        }

        this.EndDownloadCard = DateTime.UtcNow;
        TimeSpan diff = this.EndDownloadCard - this.StartDownloadCard;
        this.DownloadCardTime = diff.TotalSeconds;
        // Truncates the download time to one decimal place: 2.37 s becomes 23.7, then 23, then
        // 2.3.
        this.DownloadCardTime = 
            ((int) (this.DownloadCardTime * 10)) / 10.0;

        Texture2D tex = obj as Texture2D;
        GameObject cardUI = GameObject.Find("UIRootCardQuestions");
        CardImageHandler cihandler = null;
        if (cardUI != null)
        {
            cihandler = cardUI.GetComponentInChildren<CardImageHandler>();
        }

        if (tex == null)
        {
            ShowDownloadError(gs, "Masked Image Failed To Download " + url);
            return;
        }

        // Emptying both ids marks the download as finished and makes DownloadTimeout stop on its
        // next tick.
        DownloadCardId = string.Empty;
        TimeoutCardId = string.Empty;

        float scale = 1;
        this.GettingCardData = false;
        fadingCard = false;
        // Clearing both fade flags stops a FadeOutCard still running for the previous card, as the
        // flag comments describe.
        waitingToFadeCard = false;
        // Scaling runs before the image is shown, because the returned scale is passed on to
        // CardImageHandler.StartShowImage.
        scale = ScaleCardImage(gs, tex, cihandler);

        if (cihandler == null)
        {
            // Without a CardImageHandler in the scene, the image is shown at once through the base
            // class handler rather than animated.
            OnDownloadCardArt(gs, url, obj);
        }
        else
        {
            cihandler.StartShowImage(gs, url, obj, scale, OnDownloadCardArt);
        }

        // Shift scoreboard, show points, and start timers
        if (obj != null)
        {
            // Raises the scoreboard while the card is shown; OnPitch and FadeOutCard lower it
            // again.
            GameObject scoreboard = GameObject.Find("UIRootScoreboard");
            if (scoreboard != null)
            {
                ScoreboardHandler schandler = scoreboard.GetComponentInChildren<ScoreboardHandler>();
                if (schandler != null)
                {
                    schandler.ShiftUp();
                }
            }
        }
    }

    // Primarily a timeout error here, as 100 downloads don't get from api to
    // player without images somehow being deleted or something else is wrong.
    public void ShowDownloadError(GameState gs, string reason = "")
    {
        // Empties all four tracking values so late callbacks fail their URL checks and
        // DownloadTimeout ends.
        DownloadCardId = string.Empty;
        TimeoutCardId = string.Empty;
        MaskedCardUrl = string.Empty;
        HolsterCardUrl = string.Empty;

        string cardinfo = string.Empty;
        if (this.CurrentCard != null)
        {
            cardinfo =
                "CardId: " + this.CurrentCard.Id + " -- " + this.CurrentCard.Name
                + " -- " + this.CurrentCard.Year;

        }

        // Card image hasn't loaded in time?
        IScreenService screenService = gs.fact.GetInstance<IScreenService>();
        // Shows the "Message" screen with the card's id, name and year, when a current card
        // exists.
        screenService.ShowScreen(gs, "Message", true,
            "Connection timeout\n" + cardinfo);

        ICardGameService cgs = gs.fact.GetInstance<ICardGameService>();
        ClientCommandService ccs = gs.fact.GetInstance<ClientCommandService>();

        // Sends the commands in one GetData call: ClientError every time, RemoveBadCard only with
        // a game and a current card, and LoadGame whenever a game exists.
        List<Command> cmds = new List<Command>();

        CardGameUser user = gs.user;
        Command cmd = new Command();
        cmd.Name = CommandList.ClientError;
        cmd.SetVar("message", "Connection timeout");
        if (user != null)
        {
            cmd.SetVar("userid", user.Id);
        }
        cmd.SetVar("reason", reason);
        cmd.SetVar("reason2", cardinfo);
        cmds.Add(cmd);

        if (gs != null && gs.game != null)
        {
            if (this.CurrentCard != null)
            {
                cmd = new Command();
                cmd.Name = CommandList.RemoveBadCard;
                cmd.SetVar("gameid", gs.game.Id);
                cmd.SetVar("cardid", this.CurrentCard.Id);
                cmd.SetVar("reason", reason);
                cmds.Add(cmd);
                // The bad card is also removed locally, alongside sending the RemoveBadCard
                // command.
                cgs.RemoveBadCard(gs, gs.game, this.CurrentCard.Id);
            }

            Debug.Log("Clear game");
            cmd = new Command();
            cmd.Name = CommandList.LoadGame;
            cmds.Add(cmd);
        }

        ccs.GetData(gs, cmds);

        // Hides the card image and destroys its texture the same way OnPitch does, and also hides
        // the mask.
        UITexture uit = GetCardImage();
        if (uit != null)
        {
            uit.alpha = 0;
            Texture tex = uit.mainTexture;
            uit.mainTexture = null;
            if (tex != null)
            {
                UnityEngine.Object.Destroy(tex);
            }
        }

        UITexture mask = GetCardMask();
        if (mask != null)
        {
            mask.alpha = 0;
        }

        this.GettingCardData = false;
        // Resets the card data and then rebuilds the buttons so the player can continue after the
        // error.
        ResetData(gs, gs.game, this.CurrentCard);
        ShowClientUI(gs);
    }

    // Alter the card image to zoom down to its final size, and enlarging -- should be done
    // when the image is downloaded, so the other functions don't need to know how to alter
    // the size of an image.
    float ScaleCardImage(GameState gs, Texture2D tex, CardImageHandler cihandler)
    {

        // Returns a factor that shrinks the texture so its longer side fits GetMaxCardSize; it
        // never enlarges, so small images keep a scale of 1. An 800x600 texture with a maximum of
        // 370 gives 370 / 800 = 0.4625, or about 370x277.
        if (tex == null || gs == null)
        {
            return 1;
        }

        int maxCardSize = GetMaxCardSize();

        int width = tex.width;
        int height = tex.height;
        float scale = 1f;
        if (width > maxCardSize || height > maxCardSize)
        {
            if (width > height)
            {
                scale = (1f * maxCardSize) / width;
            }
            else
            {
                scale = (1f * maxCardSize) / height;
            }

        }

        // It needs to fly in, so resize here or it will look odd
        UITexture uit = GetCardImage();
        if (uit != null)
        {
            Vector3 pos2 = uit.transform.localPosition;
            // The image is set to z -300 and the mask to z -310, placing the mask 10 units further
            // along negative z than the card.
            uit.transform.localPosition = new Vector3(pos2.x, pos2.y, -300);
            uit.alpha = 1;
            // With a CardImageHandler the image starts at a scale of 5, which that handler's
            // animation shrinks; without one it is set straight to its scaled pixel size.
            if (cihandler != null)
            {
                // Eh, make it bigger than we need, the instant show just renders
                // it smaller... for when it zooms in from a small image
                uit.transform.localScale = new Vector3(5, 5, 0.1f);
            }
            else
            {
                uit.transform.localScale = new Vector3(width * scale, height * scale, 1);
            }
        }

        UITexture mask = GetCardMask();
        if (mask != null)
        {
            Vector3 pos2 = mask.transform.localPosition;
            // The mask's alpha comes from GameObjectUtils.GetCardMaskAlpha, and its size is always
            // the scaled texture size, even while the card image uses the scale of 5.
            float maskAlpha = GameObjectUtils.GetCardMaskAlpha(gs);
            mask.transform.localPosition = new Vector3(pos2.x, pos2.y, -310);
            mask.alpha = maskAlpha;
            mask.transform.localScale = new Vector3(width * scale, height * scale, 1);

        }

        return scale;
    }

    public void SetText(GameState gs, string fname, string text)
    {
        // Every text set through this helper goes to the "CardQuestions" screen layer.
        IScreenService screenService = gs.fact.GetInstance<IScreenService>();
        string screenLayer = "CardQuestions";
        screenService.SetText(gs, screenLayer, fname, text);
    }

    public override void ClientShowScore(GameState gs, SportsCardGame game)
    {
        // With no last card or no result yet, the card is only faded, and only if a
        // ScreenCardHandler exists to host the coroutine.
        if (gs.fact == null)
        {
            return;
        }

        ICardGameService cgs = gs.fact.GetInstance<ICardGameService>();

        Card card = cgs.GetLastCard(gs.game);
        if (card == null || string.IsNullOrEmpty(card.Result))
        {
            ScreenCardHandler sch = GetHandler();
            if (sch != null)
            {
                sch.StartCoroutine(FadeOutCard(gs, true));
            }
            return;
        }

        // Result image shows at the top of the card image
        string resultType = card.Result;
        // "BaseHit" is shown and heard as "Single"; ShowBaseRunners still reads the card's own
        // Result, where "BaseHit" counts as one base.
        if (resultType == "BaseHit")
        {
            resultType = "Single";
        }

        GameObject cardQuestionsRoot = GameObject.Find("UIRootCardQuestions");
        if (cardQuestionsRoot != null)
        {
            ResultImageHandler rih = cardQuestionsRoot.GetComponentNamed<ResultImageHandler>(string.Empty);
            if (rih != null)
            {
                rih.SetImage(resultType);
            }
        }

        // Play a sound for the result
        if (!string.IsNullOrEmpty(resultType))
        {
            IAudioService audioService = gs.fact.GetInstance<IAudioService>();
            // "Out" plays Failure, "HomeRun" plays BigCheer and "Single" plays CheerSolo; any
            // other result, such as "Double", plays SmallCheer.
            if (resultType == "Out")
            {
                audioService.PlaySound(gs, "Failure");
            }
            else if (resultType == "HomeRun")
            {
                audioService.PlaySound(gs, "BigCheer");
            }
            else if (resultType == "Single")
            {
                audioService.PlaySound(gs, "CheerSolo");
            }
            else
            {
                audioService.PlaySound(gs, "SmallCheer");
            }
        }

        // Add the base runners image or animation
        // when it flips to the scoreboard
        ShowBaseRunners(gs, game);
    }



    // Buh-bye
    public override IEnumerator FadeOutCard(GameState gs, bool delayFadeout = true)
    {
        // Nearly every yield below is followed by an AfterPitch check, so OnPitch can end this
        // coroutine at any stage.
        if (this.AfterPitch)
        {
            yield break;
        }

        waitingToFadeCard = true;

        float delta = 0.1f;
        UITexture uit = GetCardImage();
        UITexture mask = GetCardMask();
        if (mask != null)
        {
            mask.alpha = 0;
        }

        // Changing alpha by 0.1 per frame fades the image out or in over about 10 frames.
        float quickAlpha = 0.1f;

        bool showingFullCard = false;

        // When a full-size texture is waiting, the masked image is faded out, destroyed and
        // replaced by that full-size texture before the usual delay and fade.
        if (!this.AfterPitch && delayFadeout && _fullCardImage != null)
        {
            showingFullCard = true;
            // Trade out the unmasked image for the masked image
            Texture2D nextImage = _fullCardImage;
            // The field is cleared at once so no other call can swap in or reuse the same texture.
            _fullCardImage = null;

            // Fade out existing
            while (uit.alpha > 0)
            {
                if (this.AfterPitch)
                {
                    yield break;
                }
                uit.alpha -= quickAlpha;
                // Yielding a plain value such as 1 waits one frame.
                yield return 1;
            }

            if (this.AfterPitch)
            {
                yield break;
            }

            if (uit.mainTexture != null)
            {
                Texture.Destroy(uit.mainTexture);
            }
            uit.mainTexture = null;
            // Six waits of 0.1 s leave the card empty for about 0.6 s before the full-size texture
            // appears.
            int tt = 6;
            for (int t = 0; t < tt; t++)
            {
                yield return new WaitForSeconds(0.1f);
                if (this.AfterPitch)
                {
                    yield break;
                }
            }
            // Destroys any texture assigned to the widget during the pause before the new one is
            // set.
            if (uit.mainTexture != null)
            {
                Texture.Destroy(uit.mainTexture);
                uit.mainTexture = null;
            }

            if (this.AfterPitch)
            {
                yield break;
            }

            // With a null handler, ScaleCardImage sets the widget to the texture's pixel size, but
            // it also sets the mask's alpha and the card alpha to 1, so both are set back to 0
            // below before the fade in.
            ScaleCardImage(gs, nextImage, null);

            uit.mainTexture = nextImage;
            _fullCardImage = null;
            nextImage = null;
            if (mask != null)
            {
                mask.alpha = 0;
            }
            uit.alpha = 0;

            // Fade in masked card
            while (uit.alpha < 1)
            {
                if (this.AfterPitch)
                {
                    yield break;
                }
                uit.alpha += quickAlpha;
                yield return 1;
            }
            // Alpha is set to exactly 1 after the loop, since repeated steps of 0.1 can stop just
            // short of or past 1.
            uit.alpha = 1;
        }

        // Pause to let the results sink in?
        if (delayFadeout)
        {
            // A CardFadeDelay of 4 gives about 40 waits of 0.1 s, checking AfterPitch after each
            // one.
            int tt = (int)(this.CardFadeDelay / 0.1f);
            for (int t = 0; t < tt; t++)
            {
                yield return new WaitForSeconds(0.1f);
                if (this.AfterPitch)
                {
                    yield break;
                }
            }
        }

        if (this.AfterPitch)
        {
            yield break;
        }

        // If OnDownload cleared waitingToFadeCard during the delay, a new card is on screen, so
        // this coroutine leaves it alone unless it swapped in the full-size card.
        if (!waitingToFadeCard && !showingFullCard)
        {
            yield break;
        }

        waitingToFadeCard = false;
        {
            fadingCard = true;

            uit = GetCardImage();
            // Requiring CardFadeTime > 0 keeps the per-frame step from dividing by zero.
            if (uit != null && this.CardFadeTime > 0)
            {
                while (uit.alpha > 0)
                {
                    if (this.AfterPitch)
                    {
                        yield break;
                    }
                    // OnDownload clears fadingCard, which stops the loop and leaves the current
                    // alpha and texture as they are.
                    if (!fadingCard)
                    {
                        break;
                    }

                    delta = Time.deltaTime;
                    // With deltaTime at 1/60 and a CardFadeTime of 0.5, each frame subtracts about
                    // 0.033, so a full fade takes about 30 frames.
                    uit.alpha -= (delta / this.CardFadeTime);
                    if (mask != null)
                    {
                        mask.alpha = 0;
                    }

                    // The texture is destroyed as soon as alpha reaches zero, so a fully faded
                    // card holds no texture.
                    if (uit.alpha <= 0)
                    {
                        if (uit.mainTexture != null)
                        {
                            Texture.Destroy(uit.mainTexture);
                            uit.mainTexture = null;
                        }
                        break;
                    }

                    yield return 1;
                }
            }

            if (this.AfterPitch)
            {
                yield break;
            }

            fadingCard = false;

            if (!this.AfterPitch)
            {
                // Shift scoreboard, show points, and start timers
                GameObject scoreboard = GameObject.Find("UIRootScoreboard");
                // Lowers the scoreboard, the counterpart to ShiftUp in OnDownload.
                if (scoreboard != null)
                {
                    ScoreboardHandler schandler = scoreboard.GetComponentInChildren<ScoreboardHandler>();
                    if (schandler != null)
                    {
                        schandler.ShiftDown();
                    }
                }

                // Show minimized buttons if the game is over
                if (gs.finishedGame != null && !this.ShowingResultsCountdown)
                {
                    // Show certain things only on game over, such as challenge button
                    
                    GameObject cardUI = GameObject.Find("UIRootCardQuestions");
                    // After a finished game the challenge and play-again buttons appear here,
                    // because ShowClientUI skips them while a fade is pending.
                    UITools.SetActive(cardUI,
                        UnityCardGameUIHandler.ChallengeFriendButton, true);
                    UITools.SetActive(cardUI,
                        UnityCardGameUIHandler.PlayAgainButton, true);
                }
            }
        }

        yield break;
    }

    public void ShowBaseRunners(GameState gs,
        SportsCardGame game, bool instantShow = false)
    {
        if (gs == null || gs.fact == null || game == null)
        {
            return;
        }

        ScreenCardHandler sch = GetHandler();
        // The animated path also fades the card; the instant path, used by ShowClientUI and for
        // redraws, leaves the card as it is.
        if (!instantShow && sch != null)
        {
            // Scoreboard will be open again...
            // Fade / close the card to its old position?
            sch.StartCoroutine(FadeOutCard(gs));
        }


        // Runners are only handled by SluggerCardGameService; with any other ICardGameService this
        // method only starts the fade.
        Services.Slugger.SluggerCardGameService scgs =
            gs.fact.GetInstance<ICardGameService>() as Services.Slugger.SluggerCardGameService;
        if (scgs == null)
        {
            return;
        }

        Card card = null;
        Card prev = null;
        if (game.Cards == null || game.Cards.Count < 1)
        {
            return;
        }

        // The last card is the current at-bat, and status is read for the card before it; with
        // only one card there is no previous card, and the runner array starts from
        // CreateRunnerArray.
        card = game.Cards[game.Cards.Count - 1];
        if (game.Cards.Count > 1)
        {
            prev = game.Cards[game.Cards.Count - 2];
        }

        Services.Slugger.SluggerGameStatus status = scgs.ReadStatusData(gs, game, prev);
        if (status == null)
        {
            status = new Services.Slugger.SluggerGameStatus();
        }

        if (prev == null)
        {
            status.Runners = scgs.CreateRunnerArray();
        }

        // The number of bases the batter gains: BaseHit 1, Double 2, Triple 3 and HomeRun 4; any
        // other result, including "Out", counts as 0.
        int baseHits = 0;
        string result = card.Result;
        if (result == "BaseHit") { baseHits = 1; }
        else if (result == "Double") { baseHits = 2; }
        else if (result == "Triple") { baseHits = 3; }
        else if (result == "HomeRun") { baseHits = 4; }

        // With two outs in the status read for the previous card and no hit, the inning ends, so
        // the bases are cleared instead of shifted.
        if (status.Outs == 2 && baseHits < 1)
        {
            // Clear bases - previous inning ended
            ClearBases(gs);
            return;
        }

        if (sch == null) { return; }
        string[] newRunners = scgs.GetShiftedRunners(status.Runners, baseHits, card.Id);
        // The shifted array must have at least GetMaxPos entries; otherwise nothing is drawn.
        if (newRunners == null || newRunners.Length < sch.GetMaxPos())
        {
            return;
        }

        Card runnerCard = null;
        // The instant path creates card objects at positions 1 through GetMaxPos and skips ids
        // that no card matches.
        if (instantShow)
        {
            // Add card objects
            for (int i = 0; i < sch.GetMaxPos(); i++)
            {
                runnerCard = game.GetCardById(newRunners[i]);
                if (runnerCard == null)
                {
                    continue;
                }
                sch.ShowCard(gs, game, runnerCard, i + 1);
            }
        }
        else
        {
            for (int i = 0; i < newRunners.Length; i++)
            {
                runnerCard = game.GetCardById(newRunners[i]);
                if (runnerCard == null)
                {
                    continue;
                }
                // The animated path clamps positions to GetMaxPos, so with a maximum of 4, index 5
                // moves to position 4; the batter's own card is created at position 0 and moved to
                // i + 1 without clamping.
                int pos = Math.Min(i + 1, sch.GetMaxPos());
                if (runnerCard.Id == card.Id)
                {
                    sch.ShowCard(gs, game, runnerCard, 0); // At batter's box
                    sch.MoveCardTo(runnerCard, i + 1); // away from batter's box
                }
                else
                {
                    sch.MoveCardTo(runnerCard, pos);
                }
            }
        }
    }

    // Clear the bases from the scoreboard
    void ClearBases(GameState gs, bool instant = false)
    {
        // Clearing does nothing when no ScreenCardHandler is found.
        ScreenCardHandler sch = GetHandler();
        
        if (sch == null)
        {
            return;
        }
        
        sch.RemoveAllCardObjects(gs, instant);
    }

    /// <summary>
    /// The scoreboard root is cached in the field, but the ScreenCardHandler component is looked up
    /// again on every call.
    /// </summary>
    ScreenCardHandler GetHandler()
    {
        if (scoreboard == null)
        {
            scoreboard = GameObject.Find("UIRootScoreboard");
        }
        if (scoreboard == null)
        {
            return null;
        }
        ScreenCardHandler sch = scoreboard.GetComponentNamed<ScreenCardHandler>(string.Empty);
        return sch;
    }

    IList<GameObject> GetRunners(GameState gs)
    {
        IList<GameObject> runners = new List<GameObject>();
        if (gs == null || gs.fact == null)
        {
            return runners;
        }

        return runners;
    }

    public override void ResetScreenData(GameState gs)
    {
        // Bases are cleared instantly, and resetting everShownRunners makes the next ShowClientUI
        // redraw runners without animation.
        ClearBases(gs, true);
        this.everShownRunners = false;
        UITexture uit = GetCardImage();
        if (uit != null)
        {
            if (uit.mainTexture != null)
            {
                Texture.Destroy(uit.mainTexture);
            }
            uit.mainTexture = null;
            // The texture and material are cleared and the widget is reset to pixel size, ready
            // for the next card.
            uit.material = null;
            uit.MakePixelPerfect();
        }

        UITexture mask = GetCardMask();
        if (mask != null)
        {
            mask.alpha = 0;
        }

        AnswerSecondsLeft = GetAnswerSecondsLeft(gs);

        GameObject scoreboard = GameObject.Find("UIRootScoreboard");
        if (scoreboard != null)
        {
            ScoreboardHandler schandler = scoreboard.GetComponentNamed<ScoreboardHandler>(string.Empty);
            if (schandler != null)
            {
                schandler.ShowData(null); // Hide pitch points display, until reset
            }
        }

        this.CurrentCard = null;
        this.ShowingAnswerCountdown = false;
        this.ShowingResultsCountdown = false;

        // The pitcher animation is stopped at its first frame until the next pitch.
        Animator anim = AnimUtils.GetAnimator("Pitcher", "Pitcher", string.Empty);
        if (anim != null)
        {
            anim.speed = 0;
            anim.ForceStateNormalizedTime(0);
        }
    }

    // Shows & hides GUI elements
    public override void ShowClientUI(GameState gs)
    {
        // Whenever gs, its factory, card data, user or card screen is missing, the method calls
        // ClearOnError and returns without changing any widgets.
        if (gs == null || gs.fact == null)
        {
            ClearOnError(gs);
            return;
        }

        IScreenService screenService = gs.fact.GetInstance<IScreenService>();
        int screenCount = 0;
        // Hack for menu due to non-functioning back button
        IList<object> screens = screenService.GetShownScreens(gs);
        if (screens != null)
        {
            screenCount = screens.Count;
        }

        // Any shown screen counts as an overlay, which hides the scoreboard elements and the
        // gameplay buttons below.
        bool overlay = screenCount > 0;
        if (scoreboard == null)
        {
            scoreboard = GameObject.Find("UIRootScoreboard");
        }
        if (scoreboard != null)
        {
            SetScoreboardElementsActive(gs, !overlay);
        }

        CardGameData cgd = gs.data as CardGameData;
        if (cgd == null)
        {
            ClearOnError(gs);
            return;
        }

        if (gs.user == null)
        {
            ClearOnError(gs);
            return;
        }

        SportsCardGame game = gs.game;

        IScreenService ss = gs.fact.GetInstance<IScreenService>();

        GameObject cardUI = ss.GetScreen(gs, "CardQuestions") as GameObject;
        if (cardUI == null)
        {
            ClearOnError(gs);
            return;
        }

        if (game != null)
        {
            gs.settings.Add("CurrentGameType", game.GameTypeId.ToString());
        }

        // Top
        SetText(gs, CategoryText, string.Empty);

        // Show hide stuff for gameplay, start screen, show results, GUI
        bool showPitchButton = false;
        bool showQuestions = false;
        bool showAnswerResult = false;
        bool showStartGame = false;

        // The pitch button shows when there is no card or the card is complete, and only while no
        // card data is being fetched.
        if (this.CurrentCard == null || this.CardIsComplete)
        {
            // Buttons toggle
            if (!this.GettingCardData)
            {
                // Show "Pitch!" button
                showPitchButton = true;
            }

            showQuestions = false; // No question
            showAnswerResult = false; // No results to show

        }
        else if (CurrentQuestionSet != null)
        {
            showPitchButton = false;

            // A CurrentAnswer below zero means the question is still open; otherwise the result
            // markers show as well.
            if (this.CurrentAnswer < 0)
            {
                // Gameplay elements
                showQuestions = true;
                showAnswerResult = false;
            }
            else
            {
                // After answering one of N potential questions
                showQuestions = true;
                showAnswerResult = true;
            }
        }

        // Without a game only the start screen shows, and a game that is over replaces the pitch
        // button with the start screen.
        if (game == null)
        {
            showPitchButton = false;
            showQuestions = false;
            showAnswerResult = false;
            showStartGame = true;
        }
        else if (game.GameIsOver)
        {
            showPitchButton = false;
            showStartGame = true;
        }

        // An overlay screen overrides every choice made above.
        if (overlay)
        {
            // Replace everything
            showPitchButton = false;
            showQuestions = false;
            showAnswerResult = false;
            showStartGame = false;
        }

        // The social buttons hide under an overlay; the menu, sound, help and logout buttons
        // always show.
        UITools.SetActive(cardUI,
            UnityCardGameUIHandler.FacebookButton, !overlay);
        UITools.SetActive(cardUI,
            UnityCardGameUIHandler.GoogleButton, !overlay);
        UITools.SetActive(cardUI,
            UnityCardGameUIHandler.TwitterButton, !overlay);

        UITools.SetActive(cardUI,
            UnityCardGameUIHandler.SoundButton, true);
        UITools.SetActive(cardUI,
            UnityCardGameUIHandler.MainMenuButton, true);
        UITools.SetActive(cardUI,
            UnityCardGameUIHandler.SecondaryMenuButton, true);
        UITools.SetActive(cardUI,
            UnityCardGameUIHandler.HelpButton, true);
        UITools.SetActive(cardUI,
            UnityCardGameUIHandler.LogoutButton, true);

        // The challenge and play-again buttons are hidden by default and turned back on below, or
        // at the end of FadeOutCard, only after a finished game.
        UITools.SetActive(cardUI,
            UnityCardGameUIHandler.ChallengeFriendButton, false);
        UITools.SetActive(cardUI,
            UnityCardGameUIHandler.PlayAgainButton, false);

        // This holds the current three choices, or null after an answer
        CardQuestionSet questions = this.CurrentQuestionSet;

        // Show/hide stuff on UI
        UITools.SetActive(cardUI, UnityCardGameUIHandler.PitchButton, showPitchButton);
        UITools.SetActive(cardUI, UnityCardGameUIHandler.CategoryBG, showQuestions);
        UITools.SetActive(cardUI, UnityCardGameUIHandler.CategoryText, showQuestions);
        // All per-answer widgets up to AnswersPerQuestion are switched off first, and only those
        // needed are turned back on below.
        for (int i = 0; i < cgd.AnswersPerQuestion; ++i)
        {
            UITools.SetActive(cardUI, UnityCardGameUIHandler.AnswerPrefix + i, false);
            UITools.SetActive(cardUI, UnityCardGameUIHandler.CorrectPrefix + i, false);
            UITools.SetActive(cardUI, UnityCardGameUIHandler.IncorrectPrefix + i, false);
            UITools.SetActive(cardUI, UnityCardGameUIHandler.ResultsPrefix + i, false);
            UITools.SetActive(cardUI, UnityCardGameUIHandler.ResultsLabelPrefix + i, false);
            UITools.SetActive(cardUI, UnityCardGameUIHandler.ResultsBGPrefix + i, false);
        }

        if (gs.finishedGame != null && !this.fadingCard && !this.waitingToFadeCard
            && !this.ShowingResultsCountdown)
        {
            // Show certain things only on game over, such as challenge button
            GameObject cardRoot = GameObject.Find("UIRootCardQuestions");
            UITools.SetActive(cardRoot,
                UnityCardGameUIHandler.ChallengeFriendButton, true);
            UITools.SetActive(cardRoot,
                UnityCardGameUIHandler.PlayAgainButton, true);
        }

        // Shows for live gameplay, if we have a card
        SetText(gs, CategoryText, string.Empty);

        if (questions != null && showQuestions)
        {
            // A null answer list becomes empty, so the loop below runs zero times and the category
            // stays blank.
            if (questions.Answers == null)
            {
                questions.Answers = new List<string>();
            }

            // Show all the questions
            if (questions.Answers != null && questions.Answers.Count > 0)
            {
                SetText(gs, CategoryText, questions.Category + "?");
            }

            for (int i = 0; i < questions.Answers.Count; i++)
            {
                UITools.SetActive(cardUI,
                    UnityCardGameUIHandler.AnswerPrefix + i, true);

                string ans = questions.Answers[i];
                // When the "Env" setting is "Dev", the correct answer's text is prefixed with "(C)
                // ".
                if (i == questions.CorrectAnswerId
                    && gs.settings != null && gs.settings.Find("Env") == "Dev")
                {
                    ans = "(C) " + ans;
                }
                SetText(gs, UnityCardGameUIHandler.AnswerPrefix + i, ans);
            }
        }

        // Answer results
        if (questions != null && showAnswerResult)
        {
            // The correct answer is always marked; the player's pick is marked incorrect only when
            // both ids are valid and they differ.
            UITools.SetActive(cardUI,
                UnityCardGameUIHandler.CorrectPrefix + questions.CorrectAnswerId, true);

            if (questions.CorrectAnswerId >= 0 && CurrentAnswer >= 0
                && questions.CorrectAnswerId != CurrentAnswer)
            {
                UITools.SetActive(cardUI,
                    UnityCardGameUIHandler.IncorrectPrefix + CurrentAnswer, true);
            }
        }

        if (!everShownUI)
        {
            AnswerSecondsLeft = GetAnswerSecondsLeft(gs);
            everShownUI = true;
        }

        if (!everShownRunners && game != null)
        {
            everShownRunners = true;
            ShowBaseRunners(gs, game, true);
        }

        // Show card & all answers if completed
        if (!overlay)
        {
            // The summary of correct answers shows after a completed card, while the pitch or
            // start button is visible and no overlay is open.
            if (showPitchButton || showStartGame)
            {
                if (!showAnswerResult && !this.GettingCardData && this.CurrentCard != null
                    && this.CardIsComplete)
                {
                    ShowCorrectAnswers(gs, game, this.CurrentCard);
                }
            }
        }

        UIPanel panel = cardUI.GetComponentInChildren<UIPanel>();
        if (panel != null)
        {
            // Refreshing the panel applies all the visibility and text changes made above.
            panel.Refresh();
        }
    }

    // Show correct answers in the card
    public override void ShowCorrectAnswers(GameState gs,
        SportsCardGame game, Card card)
    {
        // The card must have a result and questions; gs.fact is read without its own null check.
        if (gs == null || game == null || card == null ||
            string.IsNullOrEmpty(card.Result) || card.Questions == null)
        {
            return;
        }

        IScreenService ss = gs.fact.GetInstance<IScreenService>();

        GameObject cardUI = ss.GetScreen(gs, "CardQuestions") as GameObject;
        // Row i shows question set i, and sets without a category, without answers or with an
        // out-of-range correct id are skipped, so their rows keep their current state.
        for (int i = 0; i < card.Questions.Count; ++i)
        {
            CardQuestionSet questionSet = card.Questions[i];
            if (string.IsNullOrEmpty(questionSet.Category)
                || questionSet.Answers == null)
            {
                continue;
            }

            string category = questionSet.Category;
            if (questionSet.CorrectAnswerId < 0 ||
                questionSet.CorrectAnswerId >= questionSet.Answers.Count)
            {
                continue;
            }

            string correctAnswer = questionSet.Answers[questionSet.CorrectAnswerId];

            // Dots are removed before the colon is added, so a category of "Team." shows as
            // "Team:".
            category = category.Replace(".", string.Empty);

            UITools.SetActive(cardUI, ResultsLabelPrefix + i, true);
            UITools.SetActive(cardUI, ResultsPrefix + i, true);
            UITools.SetActive(cardUI, ResultsBGPrefix + i, true);
            SetText(gs, ResultsLabelPrefix + i, category + ":");
            SetText(gs, ResultsPrefix + i, correctAnswer);
        }
    }

    /// <summary>
    /// Uses the cached scoreboard field, so it does nothing until GetHandler or ShowClientUI has
    /// found the root; it toggles these six named children.
    /// </summary>
    void SetScoreboardElementsActive(GameState gs, bool vis)
    {
        if (scoreboard == null)
        {
            return;
        }

        string[] scoreElements = new string[] {
            "Background", "InningText", "OutsText", "PointsText",
            "RunsText", "TimeText" };

        for (int i = 0; i < scoreElements.Length; i++)
        {
            UITools.SetActive(scoreboard, scoreElements[i], vis);
        }
    }
}
